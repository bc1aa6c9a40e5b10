/*
 * Wraps each friend battle record from the server in a numbered entry and passes the list to
 * SetDatas, which rebuilds the row objects and scrolls back to the top. As a row comes into view,
 * SetItem gives it a link back to this list and then its entry.
 */
using System.Collections.Generic;

/// <summary>
/// The friend battle record: one row per past friend battle.
/// </summary>
public class InfiniteScrollLeagueFriendBattleMatchingRecordList : InfiniteScrollDataList<InfiniteScrollLeagueFriendBattleMatchingRecordListItem, InfiniteScrollLeagueFriendBattleMatchingRecordListItem.LeagueFriendBattleMatchingRecord>
{
	public void Initialize(List<ExternalData.LeagueFriendBattleRecordMatchingInfo> infos)
	{
		List<InfiniteScrollLeagueFriendBattleMatchingRecordListItem.LeagueFriendBattleMatchingRecord> records = new List<InfiniteScrollLeagueFriendBattleMatchingRecordListItem.LeagueFriendBattleMatchingRecord>();
		// A null list shows an empty record instead of throwing.
		if (infos != null)
		{
			foreach (ExternalData.LeagueFriendBattleRecordMatchingInfo info in infos)
			{
				records.Add(new InfiniteScrollLeagueFriendBattleMatchingRecordListItem.LeagueFriendBattleMatchingRecord(records.Count, info));
			}
		}
		SetDatas(records);
	}

	protected override void SetItem(InfiniteScrollLeagueFriendBattleMatchingRecordListItem item, InfiniteScrollLeagueFriendBattleMatchingRecordListItem.LeagueFriendBattleMatchingRecord data)
	{
		item.scrollList = this;
		item.SetData(data);
	}
}
