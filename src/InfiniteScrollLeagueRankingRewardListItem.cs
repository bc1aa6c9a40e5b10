/*
 * A reward row of the ranking reward list. The base class builds the child view and hides the row
 * when it scrolls away, and this class passes its LeagueRankingReward to SetRankingRewardItem.
 * LeagueRankingReward adds the reward type and a ranking id to the shared reward fields.
 */
using System;
using UnityEngine;

public class InfiniteScrollLeagueRankingRewardListItem : InfiniteScrollLeagueRewardListItemBase
{
	[NonSerialized]
	public InfiniteScrollLeagueRankingRewardList scrollList;
	[NonSerialized]
	public InfiniteScrollLeagueRankingRewardListItem.LeagueRankingReward reward;

	public override void SetRewardItem()
	{
		if (this.reward == null)
		{
			return;
		}
		this.leagueRewardItem.SetRankingRewardItem(this.reward);
	}

	[Serializable]
	public class LeagueRankingReward : InfiniteScrollLeagueRewardListItemBase.LeagueRewardBase
	{
		public uint rankingId;

		public ExternalData.LeagueRewardInfo.RewardType rewardType;

		public LeagueRankingReward(int listNo, ExternalData.LeagueRewardInfo leagueRewardInfo) : base(listNo, leagueRewardInfo)
		{
			this.rewardType = leagueRewardInfo.rewardType;
		}

		/// <summary>
		/// Only this overload sets rankingId, and the other leaves it at 0. The ranking reward list
		/// uses this overload and passes the dictionary key.
		/// </summary>
		public LeagueRankingReward(int listNo, ExternalData.LeagueRewardInfo leagueRewardInfo, uint rankingId) : base(listNo, leagueRewardInfo)
		{
			this.rewardType = leagueRewardInfo.rewardType;
			this.rankingId = rankingId;
		}
	}
}
