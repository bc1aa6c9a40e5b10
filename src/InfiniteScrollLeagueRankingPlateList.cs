/*
 * Wraps each plate info in a numbered plate and hands the list to the scroll base, which calls
 * SetItem for each row it shows.
 */
using System.Collections.Generic;

/// <summary>
/// The plates of the ranking menu: one per league or title; a tap opens that ranking.
/// </summary>
public class InfiniteScrollLeagueRankingPlateList : InfiniteScrollDataList<InfiniteScrollLeagueRankingPlateListItem, InfiniteScrollLeagueRankingPlateListItem.LeagueRankingPlate>
{
	public void Initialize(List<ExternalData.LeagueRankingPlateInfo> infos)
	{
		List<InfiniteScrollLeagueRankingPlateListItem.LeagueRankingPlate> plates = new List<InfiniteScrollLeagueRankingPlateListItem.LeagueRankingPlate>();
		// Null infos leave the list empty, so no plates show.
		if (infos != null)
		{
			foreach (ExternalData.LeagueRankingPlateInfo info in infos)
			{
				// plates.Count before the add gives 0-based positions: the first info is 0, the
				// third is 2.
				plates.Add(new InfiniteScrollLeagueRankingPlateListItem.LeagueRankingPlate(plates.Count, info));
			}
		}
		SetDatas(plates);
	}

	protected override void SetItem(InfiniteScrollLeagueRankingPlateListItem item, InfiniteScrollLeagueRankingPlateListItem.LeagueRankingPlate data)
	{
		item.scrollList = this;
		item.rankingPlate = data;
		// Runs last, after the row has its list and its plate.
		item.SetRankingPlateItem();
	}
}
