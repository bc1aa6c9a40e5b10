/*
 * A friend battle record row builds its record item once under itself and, on each new entry,
 * passes the entry to that item to draw. The friend request button is shown only when the entry's
 * CanRequestFriend allows it.
 */
using System;
using UnityEngine;

/// <summary>
/// A row of the friend battle record: the opponent, the title points and the result.
/// </summary>
public class InfiniteScrollLeagueFriendBattleMatchingRecordListItem : InfiniteScrollDataListItem
{
	public GameObject recordItemPrefab;

	private LeagueFriendBattleMatchingRecordItem recordItem;

	[NonSerialized]
	public InfiniteScrollLeagueFriendBattleMatchingRecordList scrollList;

	[NonSerialized]
	public LeagueFriendBattleMatchingRecord record;

	public override void Awake()
	{
		base.Awake();
		// Built once per row object, so later SetData calls reuse it as the row moves to other
		// entries.
		recordItem = recordItemPrefab.Instantiate<LeagueFriendBattleMatchingRecordItem>(transform);
	}

	public void SetData(LeagueFriendBattleMatchingRecord data)
	{
		record = data;
		recordItem.SetMatchingRecordItem(record);
		recordItem.SetFriendRequestButtonActive(record.CanRequestFriend());
	}

	[Serializable]
	public class LeagueFriendBattleMatchingRecord : InfiniteScrollLeagueMatchingRecordListItem.LeagueMatchingRecord
	{
		/// <summary>
		/// Keeps every field and the friend check of the league entry; only the server record type
		/// differs.
		/// </summary>
		public LeagueFriendBattleMatchingRecord(int listNo, ExternalData.LeagueFriendBattleRecordMatchingInfo info) : base(listNo, info)
		{
		}
	}
}
