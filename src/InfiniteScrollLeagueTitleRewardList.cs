/*
 * Numbers each title reward entry in the order given and hands them to SetDatas. SetItem sets a
 * row's reward before asking it to draw, because the row's SetRewardItem reads that field.
 */
using System.Collections.Generic;

/// <summary>
/// The title rewards of a league: one row per title, the lowest first.
/// </summary>
public class InfiniteScrollLeagueTitleRewardList : InfiniteScrollDataList<InfiniteScrollLeagueTitleRewardListItem, InfiniteScrollLeagueTitleRewardListItem.LeagueTitleReward>
{
	public void Initialize(List<ExternalData.LeagueRewardInfo> infos)
	{
		List<InfiniteScrollLeagueTitleRewardListItem.LeagueTitleReward> rewards = new List<InfiniteScrollLeagueTitleRewardListItem.LeagueTitleReward>();
		// A null list throws here, since unlike the ranking list there is no null check.
		foreach (ExternalData.LeagueRewardInfo info in infos)
		{
			rewards.Add(new InfiniteScrollLeagueTitleRewardListItem.LeagueTitleReward(rewards.Count, info));
		}
		SetDatas(rewards);
	}

	protected override void SetItem(InfiniteScrollLeagueTitleRewardListItem item, InfiniteScrollLeagueTitleRewardListItem.LeagueTitleReward data)
	{
		item.reward = data;
		item.SetRewardItem();
	}
}
