/*
 * Base for one pooled row of a common list. It carries the row's data and passes it to a content
 * component that subclasses create. Each frame it hides itself once it scrolls outside the visible
 * band, and the list later reactivates or rebinds it.
 */
using UnityEngine;

/// <summary>
/// 汎用リストのインフィニットスクロールアイテムベース
/// </summary>
public class InfiniteScrollCommonListItemBase : InfiniteScrollItemBase
{
    public GameObject commonListItemPrefab;

    protected CommonListItemBase commonListItem;

    [System.NonSerialized]
    public InfiniteScrollCommonListBase scrollList;


    [System.Serializable]
    public class CommonListItemDataBase
    {
        public int listNo;

        public CommonListItemDataBase(int listNo)
        {
            this.listNo = listNo;
        }
    }

    [System.NonSerialized]
    public CommonListItemDataBase itemData = null;

    /// <summary>
    /// 生成
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        // The value -1 matches none of the row data built by the shown lists, whose listNo starts
        // at 0, so a fresh row is bound through SetItem before it is reused.
        listNo = -1;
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
        // The row hides when its offset from the table is more than two cells above or more than
        // viewCount cells below. With cellHeight 100 and viewCount 8, it stays active between -800
        // and 200.
        if (fixPos.y > scroller.cellHeight * 2 || fixPos.y < scroller.cellHeight * -this.scroller.viewCount)
        {
            this.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// アイテム状態セット
    /// </summary>
    public void SetItem()
    {
        if (this.itemData != null)
        {
            this.commonListItem.SetItem(this.itemData);
        }
    }
}
