/*
 * Numbers each league battle record in the order given and passes them to SetDatas, which rebuilds
 * the rows and returns to the top. SetItem fills a row when it scrolls into view.
 */
using System.Collections.Generic;

/// <summary>
/// The league match record: one row per past league battle.
/// </summary>
public class InfiniteScrollLeagueMatchingRecordList : InfiniteScrollDataList<InfiniteScrollLeagueMatchingRecordListItem, InfiniteScrollLeagueMatchingRecordListItem.LeagueMatchingRecord>
{
	public void Initialize(List<ExternalData.LeagueRecordMatchingInfo> infos)
	{
		List<InfiniteScrollLeagueMatchingRecordListItem.LeagueMatchingRecord> records = new List<InfiniteScrollLeagueMatchingRecordListItem.LeagueMatchingRecord>();
		// There is no null check here, so a null list throws; an empty list gives an empty record.
		foreach (ExternalData.LeagueRecordMatchingInfo info in infos)
		{
			records.Add(new InfiniteScrollLeagueMatchingRecordListItem.LeagueMatchingRecord(records.Count, info));
		}
		SetDatas(records);
	}

	protected override void SetItem(InfiniteScrollLeagueMatchingRecordListItem item, InfiniteScrollLeagueMatchingRecordListItem.LeagueMatchingRecord data)
	{
		item.SetData(data);
	}
}
