/*
 * Abstract base for reward rows in a recycled scroll list. Awake builds one LeagueRewardItem child
 * view, Update hides the row once it scrolls outside the visible band, and subclasses implement
 * SetRewardItem to fill the view. LeagueRewardBase flattens a LeagueRewardInfo into plain fields.
 */
using System;
using UnityEngine;

public abstract class InfiniteScrollLeagueRewardListItemBase : InfiniteScrollItemBase
{
	public GameObject leagueRewardItemPrefab;

	protected LeagueRewardItem leagueRewardItem;

	public override void Awake()
	{
		base.Awake();
		// -1 marks the row as not yet bound to any record number.
		this.listNo = -1;
		// The child view is created once per row under its own transform.
		this.leagueRewardItem = this.leagueRewardItemPrefab.Instantiate<LeagueRewardItem>(base.transform);
	}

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
		Vector3 v = this.mParentTrans.localPosition + this.mTrans.localPosition;
		// The visible band is cellHeight * 2 above down to cellHeight * viewCount below. With
		// cellHeight 100 and viewCount 4, a y above 200 or below -400 hides the row.
		if (v.y > this.scroller.cellHeight * 2f || v.y < this.scroller.cellHeight * -this.scroller.viewCount)
		{
			base.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Called by the owning list after it assigns the row's reward data.
	/// </summary>
	public abstract void SetRewardItem();

	[Serializable]
	public class LeagueRewardBase
	{
		public int listNo;

		public string name;

		public int jewel;

		public int coin;

		public int fp;

		public int gemNormal;

		public int gemRare;

		public int gemSpecial;

		public RewardCommon.Unit[] units;

		public uint g_ticket_id;

		public uint g_ticket_num;

		public uint frame_id;

		public uint lottery_id;

		public uint lottery_num;

		public LeagueRewardBase(int listNo, ExternalData.LeagueRewardInfo leagueRewardInfo)
		{
			this.listNo = listNo;
			this.name = leagueRewardInfo.rewardName;
			this.jewel = leagueRewardInfo.reward.jewel;
			this.coin = leagueRewardInfo.reward.coin;
			this.fp = leagueRewardInfo.reward.fp;
			this.gemNormal = leagueRewardInfo.reward.gemNormal;
			this.gemRare = leagueRewardInfo.reward.gemRare;
			this.gemSpecial = leagueRewardInfo.reward.gemSpecial;
			// units always has exactly four entries, whatever length the source has.
			this.units = new RewardCommon.Unit[4];
			for (int i = 0; i < 4; i++)
			{
				// Source units are cloned in order, and empty slots are filled with new units. For
				// example, 2 source units give two clones plus two new units, and source entries
				// past the fourth are dropped.
				this.units[i] = ((i >= leagueRewardInfo.reward.units.Length) ? new RewardCommon.Unit() : leagueRewardInfo.reward.units[i].Clone());
			}
			this.g_ticket_id = leagueRewardInfo.reward.g_ticket_id;
			this.g_ticket_num = leagueRewardInfo.reward.g_ticket_num;
			// frame_id comes from the info itself, not from its reward.
			this.frame_id = leagueRewardInfo.frameId;
			this.lottery_id = leagueRewardInfo.reward.lottery_id;
			this.lottery_num = leagueRewardInfo.reward.lottery_num;
		}
	}
}
