/*
 * Pooled row for the unit list. It holds one unit with its character record and creates its
 * content component when it wakes.
 */
using UnityEngine;

/// <summary>
/// 汎用リストのインフィニットスクロールユニットリストアイテム
/// </summary>
public class InfiniteScrollCommonUnitListItem : InfiniteScrollCommonListItemBase
{

    [System.Serializable]
    public class CommonUnitListItemData : InfiniteScrollCommonListItemBase.CommonListItemDataBase
    {
        public Unit unit;
        public Net.CharaData chara;

        public CommonUnitListItemData(int listNo, Unit unit, Net.CharaData chara) : base(listNo)
        {
            this.unit = unit;
            this.chara = chara;
        }
    }

    /// <summary>
    /// 生成
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        // Created after base.Awake from commonListItemPrefab and parented under this row; SetItem
        // later passes the row data to it.
        this.commonListItem = this.commonListItemPrefab.Instantiate<CommonUnitListItem>(this.transform);
    }

    /// <summary>
    /// 更新
    /// </summary>
    public override void Update()
    {
        if (this.mParentTrans == null)
        {
            return;
        }

        if (this.scroller == null)
        {
            this.scroller = this.mParentTrans.GetComponent<EndlessScroller>();
        }

        Vector3 fixPos = this.mParentTrans.localPosition + this.mTrans.localPosition;
        // Hides the row when it leaves the band that runs from two cells above the table to
        // viewCount cells below it.
        if (fixPos.y > this.scroller.cellHeight * 2 || fixPos.y < this.scroller.cellHeight * -this.scroller.viewCount)
        {
            this.gameObject.SetActive(false);
        }
    }
}
