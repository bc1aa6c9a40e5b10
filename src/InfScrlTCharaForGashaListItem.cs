/*
 * Pooled row for InfScrlTCharaForGashaList. It wraps a GashaTCharaListItem cloned from its own
 * prefab, shows the TokkouCharaWithStage bound by the list, and switches itself off once scrolled
 * out of view.
 */
using UnityEngine;
using System;

/// <summary>
/// 無限スクロールリスト
/// 特効キャラ一覧アイテム表示リスト
/// </summary>
public class InfScrlTCharaForGashaListItem : InfiniteScrollItemBase {

    /** リストアイテムのプレハブ */
    public GameObject listItemPrefab;
    /** リストアイテムのスクリプト */
    protected GashaTCharaListItem listItem;

    [NonSerialized] public InfScrlTCharaForGashaList scrollList;

    [NonSerialized] public TCharaForGashaListItemData itemData;

    /// <summary>
    /// Awake this instance.
    /// </summary>
    public override void Awake() {
        base.Awake();
        // -1 matches no item data listNo, since those start at 0, so a new row is always bound
        // through SetItem.
        this.listNo = -1;

        this.listItem = GameObjectExtension.Instantiate<GashaTCharaListItem>(this.listItemPrefab, this.transform);
    }

    /// <summary>
    /// Raises the GUI update event.
    /// </summary>
    public override void Update() {

        // Does nothing until the list's SetItem assigns the parent; the EndlessScroller is then
        // fetched once from it.
        if(this.mParentTrans == null) {
            return;
        }

        if(this.scroller == null) {
            this.scroller = this.mParentTrans.GetComponent<EndlessScroller>();
        }

        // アクティブorNGUI表示状態を更新する
        Vector3 pos = this.mParentTrans.localPosition + this.mTrans.localPosition;
        // The row hides when its table-space y is above two row heights or below -viewCount row
        // heights; cellHeight 100 and viewCount 6 keep it between -600 and 200. Only the list
        // turns it back on.
        if(pos.y > scroller.cellHeight * 2 || pos.y < scroller.cellHeight * -scroller.viewCount) {
            this.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// アイテムデータをセット
    /// </summary>
    public void SetItem() {

        if(this.itemData != null) {
            this.listItem.SetItem(this.itemData.tokkouStage.unit, this.itemData.tokkouStage.validTokkou, this.itemData.tokkouStage.stages);
        }
    }

    /// <summary>
    /// リスト内アイテムのクリックイベント
    /// </summary>
    public void OnClickItem() {
    }

    [Serializable]
    public class TCharaForGashaListItemData {
        public TCharaForGashaListItemData(int listNo, ExternalData.TokkouCharaWithStage _tokkouStage) {
            this.listNo = listNo;
            this.tokkouStage = _tokkouStage;
        }

        /** アイテムリスト番号 */
        public int listNo;
        /** 特効キャラクター情報 */
        public ExternalData.TokkouCharaWithStage tokkouStage;
    }
}
