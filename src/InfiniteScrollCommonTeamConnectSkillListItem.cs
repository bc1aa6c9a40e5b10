/*
 * Pooled row for the connect skill list. It holds that row's skill and unit data and creates its
 * content component when it wakes. Its per-frame visibility check matches the base row's.
 */
using UnityEngine;

/// <summary>
/// 汎用リストのインフィニットスクロールコネクトスキルリストアイテム
/// </summary>
public class InfiniteScrollCommonTeamConnectSkillListItem : InfiniteScrollCommonListItemBase
{

    [System.Serializable]
    public class CommonTeamConnectSkillListItemData : InfiniteScrollCommonListItemBase.CommonListItemDataBase
    {
        /// <summary>
        /// The lists are stored by reference, so later changes to the caller's lists show up in
        /// this row data.
        /// </summary>
        public int connectSkillNo;
        public uint connectSkillId;
        public System.Collections.Generic.List<int> unitIndices;
        public System.Collections.Generic.List<Unit> units;
        public System.Collections.Generic.List<Net.CharaData> charas;

        public CommonTeamConnectSkillListItemData(int listNo, int connectSkillNo, uint connectSkillId, System.Collections.Generic.List<int> unitIndices, System.Collections.Generic.List<Unit> units, System.Collections.Generic.List<Net.CharaData> charas)
                                                : base(listNo)
        {
            this.connectSkillNo = connectSkillNo;
            this.connectSkillId = connectSkillId;
            this.unitIndices = unitIndices;
            this.units = units;
            this.charas = charas;
        }
    }

    /// <summary>
    /// 生成
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        // Runs after base.Awake, so listNo is already -1. The content is created from
        // commonListItemPrefab and parented under this row.
        this.commonListItem = this.commonListItemPrefab.Instantiate<CommonTeamConnectSkillListItem>(this.transform);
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
        // Uses the same band as the base row: the row hides when it is more than two cells above
        // the table or beyond viewCount cells below it.
        if (fixPos.y > this.scroller.cellHeight * 2 || fixPos.y < this.scroller.cellHeight * -this.scroller.viewCount)
        {
            this.gameObject.SetActive(false);
        }
    }
}
