/*
 * Character list on InfScrlTCharaListBase for ExternalData.TokkouCharaWithStage entries. CastData
 * sorts the passed list in place with LatestLimitSorter, then re-sorts each run of equal
 * GetLatestLimitTokkokuTime by character id. It numbers the entries as
 * TCharaWithStageListItemData, and CreateItem clones rows carrying InfScrlTCharaWithStageListItem.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 無限スクロールリスト
/// キャラ、化身一覧表示リスト
/// </summary>
public class InfScrlTCharaWithStageList : InfScrlTCharaListBase {

    public override List<InfScrlTCharaListItemBase.TCharaListItemDataBase> CreateItemDatas(params object[] values) {

        List<ExternalData.TokkouCharaWithStage> tokkouStages = new List<ExternalData.TokkouCharaWithStage>();
        var args = values.Length;
        for (var i = 0; i < args; ++i)
        {
            // Each argument is cast separately; one that is not a TokkouCharaWithStage becomes
            // null and is dropped below.
            tokkouStages.Add(values [i] as ExternalData.TokkouCharaWithStage);
        }

        // listNo advances only for kept entries, so arguments (a, 5, b) give listNo 0 for a and 1
        // for b.
        int itemCount = 0;
        List<InfScrlTCharaListItemBase.TCharaListItemDataBase> datas = new List<InfScrlTCharaListItemBase.TCharaListItemDataBase>();

        if (tokkouStages != null) {
            foreach(ExternalData.TokkouCharaWithStage tokkouChara in tokkouStages) {
                if(tokkouChara == null) {
                    continue;
                }

                InfScrlTCharaWithStageListItem.TCharaWithStageListItemData charaData = new InfScrlTCharaWithStageListItem.TCharaWithStageListItemData(itemCount++, tokkouChara);
                datas.Add(charaData);
            }
        }
        return datas;
    }

    /// <summary>
    /// 渡されたデータをキャストする
    /// </summary>
    /// <param name="data">キャストするデータ</param>
    /// <returns>キャスト成功の可否</returns>
    public override bool CastData(params object[] data) {
        if(data == null || data.Length == 0) {
            return false;
        }

        List<ExternalData.TokkouCharaWithStage> tokkouDatas = data == null ? new List<ExternalData.TokkouCharaWithStage>() : data[0] as List<ExternalData.TokkouCharaWithStage>;
        this.SortData(tokkouDatas);

        // Unlike CreateItemDatas, null entries are kept and numbered, so max equals the list
        // count.
        this.max = tokkouDatas.Count;
        this.itemDatas = new List<InfScrlTCharaListItemBase.TCharaListItemDataBase>();
        int itemCount = 0;

        foreach(ExternalData.TokkouCharaWithStage tokkouChara in tokkouDatas) {
            InfScrlTCharaWithStageListItem.TCharaWithStageListItemData charaData = new InfScrlTCharaWithStageListItem.TCharaWithStageListItemData(itemCount++, tokkouChara);
            this.itemDatas.Add(charaData);
        }

        return true;
    }

    /// <summary>
    /// データをソートする
    /// </summary>
    /// <param name="tokkouDatas">特効キャラ情報リスト</param>
    public void SortData(List<ExternalData.TokkouCharaWithStage> tokkouDatas) {

        tokkouDatas.Sort(new ExternalData.TokkouCharaWithStage.LatestLimitSorter());

        List<DateTime> seriesTimes = new List<DateTime>();
        List<int> seriesIndexs = new List<int>();
        int count = tokkouDatas.Count;

        // Run starts are the first index of each time not yet seen, which marks runs correctly
        // only when LatestLimitSorter leaves equal times adjacent.
        for(int i = 0; i < count; i++) {
            if(seriesTimes.Contains(tokkouDatas[i].GetLatestLimitTokkokuTime())) {
                continue;
            }

            seriesTimes.Add(tokkouDatas[i].GetLatestLimitTokkokuTime());
            seriesIndexs.Add(i);
        }

        int seriesCount = seriesIndexs.Count;
        for(int i = 0; i < seriesCount; i++) {
            int s;
            if(i != seriesCount - 1) {
                s = seriesIndexs[i + 1];
            } else {
                s = count;
            }

            // A run of one needs no tie-break: starts 0 and 3 with count 4 sort range (0,3) and
            // skip the last single entry.
            int c = s - seriesIndexs[i];
            if(c <= 1) {
                continue;
            }
            tokkouDatas.Sort(seriesIndexs[i], c, new ExternalData.TokkouCharaWithStage.CharaIDSorter());
        }
    }

    /// <summary>
    /// キャラ一覧アイテム生成処理
    /// </summary>
    /// <param name="listNo">アイテム番号</param>
    /// <returns>キャラ一覧アイテム</returns>
    protected override InfScrlTCharaListItemBase CreateItem(int listNo) {
        GameObject itemObj = NGUITools.AddChild(this.table.gameObject, listItemPrefab);
        Vector3 vec = new Vector3(0f, listNo * -(this.cellHeight + this.cellPadiding), 0f);
        itemObj.transform.localPosition = vec;
        itemObj.name = listNo.ToString();
        itemObj.SetActive(true);
        // Without the row component the clone is destroyed and null returned, shrinking the pool.
        InfScrlTCharaWithStageListItem item = itemObj.GetComponent<InfScrlTCharaWithStageListItem>();
        if(item == null) {
            GameObject.DestroyObject(itemObj);
            return null;
        }

        return item;
    }
}
