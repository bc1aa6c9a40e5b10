using System;

/// <summary>
/// A row of the league (rank class) reward list.
/// </summary>
public class InfiniteScrollLeagueLeagueRewardListItem : InfiniteScrollLeagueRewardListItemBase
{
	[NonSerialized]
	public LeagueLeagueReward reward;

	public override void SetRewardItem()
	{
		if (reward == null)
		{
			return;
		}
		leagueRewardItem.SetLeagueRewardItem(reward);
	}

	[Serializable]
	public class LeagueLeagueReward : LeagueRewardBase
	{
		public LeagueLeagueReward(int listNo, ExternalData.LeagueRewardInfo leagueRewardInfo) : base(listNo, leagueRewardInfo)
		{
		}
	}
}
