/*
 * Tokkou character list on InfScrlTCharaListBase for ExternalData.TokkouInfoWithDate entries.
 * CastData sorts the passed list in place by end date, then by character id within equal dates. It
 * wraps each entry as TCharaWithDetailListItemData, numbered in that order, and CreateItem clones
 * rows carrying InfScrlTCharaWithDetailListItem.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 無限スクロールリスト
/// 特効キャラ一覧表示リスト
/// </summary>
public class InfScrlTCharaWithDetailList : InfScrlTCharaListBase {

    /// <summary>
    /// Returns an empty list whatever is passed; the base Initialize fills itemDatas through
    /// CastData instead.
    /// </summary>
    public override List<InfScrlTCharaListItemBase.TCharaListItemDataBase> CreateItemDatas(params object[] values) {
        return new List<InfScrlTCharaListItemBase.TCharaListItemDataBase>();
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

        // max and each listNo come from the sorted order, so itemDatas index i holds listNo i.
        List<ExternalData.TokkouInfoWithDate> tokkouDatas = data[0] as List<ExternalData.TokkouInfoWithDate>;
        this.SortData(tokkouDatas);

        this.max = tokkouDatas.Count;
        itemDatas = new List<InfScrlTCharaListItemBase.TCharaListItemDataBase>();
        int itemCount = 0;
        foreach(ExternalData.TokkouInfoWithDate tokkouData in tokkouDatas) {
            InfScrlTCharaWithDetailListItem.TCharaWithDetailListItemData tcharaData = new InfScrlTCharaWithDetailListItem.TCharaWithDetailListItemData(itemCount++, tokkouData);
            itemDatas.Add(tcharaData);
        }
        return true;
    }

    /// <summary>
    /// データをソートする
    /// </summary>
    /// <param name="tokkouDatas">特効キャラ情報リスト</param>
    public void SortData(List<ExternalData.TokkouInfoWithDate> tokkouDatas) {

        tokkouDatas.Sort((ExternalData.TokkouInfoWithDate a, ExternalData.TokkouInfoWithDate b) => {
            // 開催終了日がはやい順
            return a.endDate.CompareTo(b.endDate);
        });

        // endDate is the primary key, so equal dates are adjacent and each first-seen date starts
        // a run. End dates D1,D1,D2 give starts 0 and 2, and only range (0,2) is re-sorted by
        // character id.
        List<DateTime> seriesTimes = new List<DateTime>();
        List<int> seriesIndexs = new List<int>();
        int count = tokkouDatas.Count;

        for(int i = 0; i < count; i++) {
            if(seriesTimes.Contains(tokkouDatas[i].endDate)) {
                continue;
            }

            seriesTimes.Add(tokkouDatas[i].endDate);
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

            int c = s - seriesIndexs[i];
            if(c <= 1) {
                continue;
            }
            tokkouDatas.Sort(seriesIndexs[i], c, new ExternalData.TokkouInfoWithDate.CharaIdSorter());
        }
    }

    /// <summary>
    /// キャラ一覧アイテム生成処理
    /// </summary>
    /// <param name="listNo">アイテム番号</param>
    /// <returns>キャラ一覧アイテム</returns>
    protected override InfScrlTCharaListItemBase CreateItem(int listNo) {
        // A prefab missing InfScrlTCharaWithDetailListItem is destroyed and yields null, which
        // Initialize leaves out of the pool.
        GameObject itemObj = NGUITools.AddChild(this.table.gameObject, listItemPrefab);
        Vector3 vec = new Vector3(0f, listNo * -(this.cellHeight + this.cellPadiding), 0f);
        itemObj.transform.localPosition = vec;
        itemObj.name = listNo.ToString();
        itemObj.SetActive(true);
        InfScrlTCharaWithDetailListItem item = itemObj.GetComponent<InfScrlTCharaWithDetailListItem>();
        if(item == null) {
            GameObject.DestroyObject(itemObj);
            return null;
        }
        return item;
    }
}
