/*
 * The list sets reward and then calls SetRewardItem, which draws it on the shared reward item as a
 * title reward and does nothing while reward is null.
 */
using System;

/// <summary>
/// A row of the title reward list.
/// </summary>
public class InfiniteScrollLeagueTitleRewardListItem : InfiniteScrollLeagueRewardListItemBase
{
	[NonSerialized]
	public LeagueTitleReward reward;

	public override void SetRewardItem()
	{
		if (reward == null)
		{
			return;
		}
		leagueRewardItem.SetTitleRewardItem(reward);
	}

	[Serializable]
	public class LeagueTitleReward : LeagueRewardBase
	{
		public LeagueTitleReward(int listNo, ExternalData.LeagueRewardInfo leagueRewardInfo) : base(listNo, leagueRewardInfo)
		{
		}
	}
}
