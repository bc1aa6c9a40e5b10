using System.Collections.Generic;

/// <summary>
/// The league ranking: one row per ranked player, best rank first as the data comes.
/// </summary>
public class InfiniteScrollLeagueRankingList : InfiniteScrollDataList<InfiniteScrollLeagueRankingListItem, InfiniteScrollLeagueRankingListItem.LeagueRanking>
{
	public void Initialize(List<ExternalData.LeagueRankingInfo> infos)
	{
		List<InfiniteScrollLeagueRankingListItem.LeagueRanking> rankings = new List<InfiniteScrollLeagueRankingListItem.LeagueRanking>();
		if (infos != null)
		{
			foreach (ExternalData.LeagueRankingInfo info in infos)
			{
				rankings.Add(new InfiniteScrollLeagueRankingListItem.LeagueRanking(rankings.Count, info));
			}
		}
		SetDatas(rankings);
	}

	protected override void SetItem(InfiniteScrollLeagueRankingListItem item, InfiniteScrollLeagueRankingListItem.LeagueRanking data)
	{
		item.scrollList = this;
		item.SetData(data);
	}
}
