/*
 * Shows a gasha's tokkou characters in a scrolling list built from a pool of rows, repeating the
 * base list logic with types for ExternalData.TokkouCharaWithStage. Initialize sorts the caller's
 * list in place, numbers it into item data, creates up to table.viewCount rows and stores the
 * selected gasha type and id. Each frame, Update first asks ExternalData whether tokkou for that
 * gasha has changed. If it has, Update opens a single confirm dialog that returns to the home
 * scene, then binds rows as the base list does.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 無限スクロールリスト
/// 特効キャラ一覧表示リスト
/// </summary>
public class InfScrlTCharaForGashaList : InfiniteScrollBase {

    /** スクロールバー配置X位置 */
    public float scrollBarPositionX;
    /** スクロールバーサイズX位置 */
    public float scrollBarScaleX;

    /// <summary>
    /// Row pool, at most table.viewCount long, assigned in Initialize.
    /// </summary>
    private List<InfScrlTCharaForGashaListItem> items = null;
    /// <summary>
    /// Item data in sorted order; index i holds listNo i because entries are numbered
    /// consecutively.
    /// </summary>
    private List<InfScrlTCharaForGashaListItem.TCharaForGashaListItemData> itemDatas = null;
    /** 選択中のガシャタイプ */
    private SelectGashaData.GashaType selectGashaType = SelectGashaData.GashaType.None;
    /** 選択中のガシャID */
    private uint selectGashaId = 0;
    /** コンテンツ */
    public Transform contents;

    /// <summary>
    /// 渡されたデータをキャストする
    /// </summary>
    /// <param name="data">キャストするデータ</param>
    /// <returns>キャスト成功の可否</returns>
    public bool CastData(params object[] data) {
        // Rejects a missing argument, a first argument that is not a TokkouCharaWithStage list,
        // and an empty list. On success every entry, null or not, becomes numbered item data.
        if(data == null || data.Length == 0) {
            return false;
        }
        List<ExternalData.TokkouCharaWithStage> tokkouStages = data[0] as List<ExternalData.TokkouCharaWithStage>;
        if(tokkouStages == null || tokkouStages.Count == 0) {
            return false;
        }

        this.SortData(tokkouStages);

        this.max = tokkouStages.Count;
        itemDatas = new List<InfScrlTCharaForGashaListItem.TCharaForGashaListItemData>();
        int itemCount = 0;
        foreach(ExternalData.TokkouCharaWithStage tokkouStage in tokkouStages) {
            InfScrlTCharaForGashaListItem.TCharaForGashaListItemData tcharaData = new InfScrlTCharaForGashaListItem.TCharaForGashaListItemData(itemCount++, tokkouStage);
            itemDatas.Add(tcharaData);
        }
        return true;
    }

    /// <summary>
    /// データをソートする
    /// </summary>
    /// <param name="tokkouDatas">特効キャラ情報リスト</param>
    public void SortData(List<ExternalData.TokkouCharaWithStage> tokkouDatas) {

        // Sorts in place, so the caller's list order changes too. seriesIndexs records the first
        // index of each time not seen before. These mark run starts only when equal times end up
        // adjacent after this first sort.
        tokkouDatas.Sort(new ExternalData.TokkouCharaWithStage.PreviousLimitSorter());

        List<DateTime> seriesTimes = new List<DateTime>();
        List<int> seriesIndexs = new List<int>();
        int count = tokkouDatas.Count;

        for(int i = 0; i < count; i++) {
            if(seriesTimes.Contains(tokkouDatas[i].GetPreviousLimitTokkokuTime())) {
                continue;
            }

            seriesTimes.Add(tokkouDatas[i].GetPreviousLimitTokkokuTime());
            seriesIndexs.Add(i);
        }

        // Each run ends at the next start, or at count for the last run, and is re-sorted by
        // character id when it holds two or more entries. Times A,A,B,C,C,C give starts 0,2,3, so
        // ranges (0,2) and (3,3) are sorted and B is left alone.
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
            tokkouDatas.Sort(seriesIndexs[i], c, new ExternalData.TokkouCharaWithStage.CharaIDSorter());
        }
    }

    /// <summary>
    /// 特効キャラ一覧アイテム生成処理
    /// </summary>
    /// <param name="listNo">アイテム番号</param>
    /// <returns>特効キャラ一覧アイテム</returns>
    protected InfScrlTCharaForGashaListItem CreateItem(int listNo) {
        // A prefab without InfScrlTCharaForGashaListItem is destroyed and null returned, which
        // Initialize leaves out of the pool.
        GameObject itemObj = NGUITools.AddChild(this.table.gameObject, listItemPrefab);
        Vector3 vec = new Vector3(0f, listNo * -(this.cellHeight + this.cellPadiding), 0f);
        itemObj.transform.localPosition = vec;
        itemObj.name = listNo.ToString();
        itemObj.SetActive(true);
        InfScrlTCharaForGashaListItem item = itemObj.GetComponent<InfScrlTCharaForGashaListItem>();
        if(item == null) {
            GameObject.DestroyObject(itemObj);
            return null;
        }
        return item;
    }

    /// <summary>
    /// リスト初期化
    /// </summary>
    /// <param name="tokkouStages">特効キャラ情報リスト</param>
    /// <param name="gashaType">選択中のガシャタイプ</param>
    /// <param name="gashaId">選択中のガシャID</param>
    public void Initialize(List<ExternalData.TokkouCharaWithStage> tokkouStages, SelectGashaData.GashaType gashaType, uint gashaId) {
        try {
            // Set before anything reads it, since the contents position below depends on it.
            this.offsetHeight = 20;
            this.ResetListItems(false);
            table.MovePosition(0);
            // CreateItemDatas drops null entries, so max counts only non-null entries.
            SortData(tokkouStages);
            this.itemDatas = this.CreateItemDatas(tokkouStages);
            this.max = itemDatas.Count;
            this.items = new List<InfScrlTCharaForGashaListItem>();

            for (int i = 0; i < this.max; i++) {
                if (i >= this.table.viewCount)
                    break;
                InfScrlTCharaForGashaListItem item = this.CreateItem(i);
                if (item != null) {
                    this.items.Add(item);
                }
            }

            // Places the first row half a row plus half the offset below the panel's top: panel
            // height 600, cellHeight 100 and offset 20 give y = 300 - 50 - 10 = 240.
            contents.localPosition = new Vector2(contents.localPosition.x, (scrollPanel.height * 0.5f) - (this.cellHeight * 0.5f) - (offsetHeight * 0.5f));

            this.UpdateList();
            table.mDeltaScrollY = 0f;
            this.SetItemSizeParameter(this.max);

            // check tokkou info
            this.selectGashaType = gashaType;
            // If a UnityException ends setup early, the type and id keep their previous values for
            // the per-frame check.
            this.selectGashaId = gashaId;

        } catch (UnityException) {
        }
    }

    /// <summary>
    /// Raises the update event.
    /// </summary>
    public override void Update() {
        base.Update();

        // Runs before the empty-list check, so the tokkou check happens every frame even with no
        // rows.
        this.CheckEmmisionTokkouInfo();

        if(this.max < 1) {
            return;
        }

        this.UpdateList();
    }

    /// <summary>
    /// 特効キャラ一覧アイテムのデータを書き換えてアイテムも書き換える.
    /// </summary>
    /// <param name="listNo">アイテム番号</param>
    /// <param name="itemData">特効キャラ情報</param>
    private void SetItem(int listNo, InfScrlTCharaForGashaListItem.TCharaForGashaListItemData itemData) {
        if(itemData == null) {
            return;
        }

        // Same row reuse and placement as InfScrlTCharaListBase.SetItem, but without the
        // button-scale reset.
        int itemNo = NTMath.RotateClamp(listNo, 0, table.viewCount - 1);
        InfScrlTCharaForGashaListItem item = this.items[itemNo];

        Vector3 vec = new Vector3(0f, listNo * -(this.cellHeight + this.cellPadiding), 0f);
        item.gameObject.transform.localPosition = vec;
        item.gameObject.name = listNo.ToString();
        item.listNo = listNo;
        item.itemData = itemData;
        item.mParentTrans = table.transform;
        item.manager = this.gameObject;
        item.scrollList = this;
        item.SetItem();

        item.gameObject.SetActive(true);
    }

    /// <summary>
    /// 表示中のindexを更新
    /// </summary>
    public override void UpdateList() {

        // Skips when the first visible index is unchanged; otherwise reactivates rows already
        // bound to a visible listNo and binds the rest through SetItem.
        int pos = GetIdPos();
        if(this.beforeIdPos == pos) {
            return;
        }
        beforeIdPos = pos;

        int updateLen = (this.table.viewCount >= this.items.Count) ? this.items.Count : this.table.viewCount;

        for(int i = pos; i < pos + updateLen; i++) {

            if(i < 0) {
                continue;
            }

            if(i >= max) {
                continue;
            }

            InfScrlTCharaForGashaListItem.TCharaForGashaListItemData itemData = itemDatas[i];

            bool isCreate = false;
            InfScrlTCharaForGashaListItem item = null;
            foreach(InfScrlTCharaForGashaListItem tempItem in items) {
                if(tempItem.listNo == itemData.listNo) {
                    item = tempItem;
                    isCreate = true;
                    break;
                }
            }
            if(isCreate) {
                if(!item.gameObject.activeSelf) {
                    item.gameObject.SetActive(true);
                }
                continue;
            }
            this.SetItem(i, itemData);
        }

        base.UpdateList();
    }

    public override void CreateScrollBar() {
        base.CreateScrollBar();
        if(this.scrollBarObj == null) {
            return;
        }

        Vector3 vec = this.scrollBarObj.transform.localPosition;
        Vector3 scale = this.scrollBarObj.transform.localScale;
        vec.x = this.scrollBarPositionX;
        scale.x = this.scrollBarScaleX;
        this.scrollBarObj.transform.localPosition = vec;
        this.scrollBarObj.transform.localScale = scale;
    }

    /// <summary>
    /// item情報を作成します.
    /// </summary>
    /// <returns>The item datas.</returns>
    public List<InfScrlTCharaForGashaListItem.TCharaForGashaListItemData> CreateItemDatas(List<ExternalData.TokkouCharaWithStage> tokkouStages) {

        List<InfScrlTCharaForGashaListItem.TCharaForGashaListItemData> datas = new List<InfScrlTCharaForGashaListItem.TCharaForGashaListItemData>();

        // SetStageItem appends to this new list.
        this.SetStageItem(tokkouStages, datas);

        return datas;
    }

    public void SetStageItem(List<ExternalData.TokkouCharaWithStage> tokkouStages, List<InfScrlTCharaForGashaListItem.TCharaForGashaListItemData> itemDatas) {

        // Numbering starts at 0 and advances only for non-null entries, so [a, null, b] yields
        // listNo 0 and 1. It starts at 0 even if the passed list already has entries.
        int itemCount = 0;
        foreach(ExternalData.TokkouCharaWithStage tokkouStage in tokkouStages) {

            if(tokkouStage == null) {
                continue;
            }

            InfScrlTCharaForGashaListItem.TCharaForGashaListItemData tcharaData = new InfScrlTCharaForGashaListItem.TCharaForGashaListItemData(itemCount++, tokkouStage);
            itemDatas.Add(tcharaData);
        }
    }

    private void CheckEmmisionTokkouInfo() {

        // While the dialog flag is set the check is skipped, so only one dialog is opened.
        if(this.ed.isViewTokkouTermDialog) {
            return;
        }

        if(this.ed.IsChangeTokkou(this.selectGashaType, this.selectGashaId)) {
            // During a connection or scene-transition mask the dialog is held back and the check
            // repeats next frame.
            if(this.sm.isConnectOpen || this.sm.isTransitMaskCollider) {
                return;
            }

            // The flag is cleared only inside the dialog callback, after the home scene load is
            // requested.
            this.ed.SetTokkouTermDialogFlag(true);
            SingleObject<CommonManager>.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.EndTokkouTerm, (callback) => {
                callback();
                sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
                ed.SetTokkouTermDialogFlag(false);
            });
        }
    }
}
