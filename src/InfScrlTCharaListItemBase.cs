/*
 * Abstract pooled row for InfScrlTCharaListBase. Subclasses supply SetItem to fill the
 * TCharaListItem from itemData, while this class resets listNo on Awake, hides the row out of the
 * visible band and toggles its collider.
 */
using UnityEngine;
using System;

/// <summary>
/// 無限スクロールリスト
/// キャラ、化身一覧アイテム表示基底リスト
/// </summary>
public abstract class InfScrlTCharaListItemBase : InfiniteScrollItemBase {

    /** リストアイテムのプレハブ */
    public GameObject listItemPrefab;
    /** キャラ・化身一覧アイテムのスクリプト */
    protected TCharaListItem listItem;

    [NonSerialized] public InfScrlTCharaListBase scrollList;

    [NonSerialized] public TCharaListItemDataBase itemData;

    /** アイテムのコライダー */
    public BoxCollider collider;
    /** ボタン拡縮スクリプト */
    public UIButtonScale uiButtonScale;

    /// <summary>
    /// アイテムデータをセット
    /// </summary>
    public abstract void SetItem();

    /// <summary>
    /// Awake this instance.
    /// </summary>
    public override void Awake() {
        base.Awake();
        // -1 keeps a new row from matching any data listNo, all of which are 0 or more.
        this.listNo = -1;
    }

    /// <summary>
    /// Raises the GUI update event.
    /// </summary>
    public override void Update() {

        if(this.mParentTrans == null) {
            return;
        }

        if(this.scroller == null) {
            this.scroller = this.mParentTrans.GetComponent<EndlessScroller>();
        }

        // アクティブorNGUI表示状態を更新する
        Vector3 pos = this.mParentTrans.localPosition + this.mTrans.localPosition;
        // Above 2 × cellHeight or below -viewCount × cellHeight in table space the row
        // deactivates; InfScrlTCharaListBase.UpdateList reactivates it.
        if(pos.y > scroller.cellHeight * 2 || pos.y < scroller.cellHeight * -scroller.viewCount) {
            this.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// アイテムの触り判定のオンオフ
    /// </summary>
    /// <param name="isActive">判定フラグ</param>
    public void SetItemsCollider(bool isActive) {
        // Needs collider assigned on the row prefab.
        this.collider.enabled = isActive;
    }

    [Serializable]
    public class TCharaListItemDataBase {
        public TCharaListItemDataBase(int listNo) {
            this.listNo = listNo;
        }

        /** アイテムリスト番号 */
        public int listNo;
    }
}
