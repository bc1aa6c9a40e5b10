/*
 * A league record row builds its record item once in Awake, then passes each entry it is handed to
 * that item and sets the friend request button from CanRequestFriend. The entry copies the server
 * record's fields. ToFriendData goes through the ranking entry's static conversion, so an opponent
 * becomes a friend card the same way in both lists.
 */
using System;
using UnityEngine;

/// <summary>
/// A row of the league match record: the opponent, the title points and the result.
/// </summary>
public class InfiniteScrollLeagueMatchingRecordListItem : InfiniteScrollDataListItem
{
	public GameObject recordItemPrefab;

	private LeagueMatchingRecordItem recordItem;

	[NonSerialized]
	public LeagueMatchingRecord record;

	public override void Awake()
	{
		base.Awake();
		recordItem = recordItemPrefab.Instantiate<LeagueMatchingRecordItem>(transform);
	}

	public void SetData(LeagueMatchingRecord data)
	{
		record = data;
		recordItem.SetMatchingRecordItem(record);
		recordItem.SetFriendRequestButtonActive(record.CanRequestFriend());
	}

	[Serializable]
	public class LeagueMatchingRecord
	{
		public int listNo;
		public ulong playerId;
		public string playerName;
		public uint playerRank;
		public uint seasonId;
		public uint titleId;
		public uint titlePoint;
		public uint rank;
		public uint rankPoint;
		public uint rankFrame;
		public bool finalTitleFlag;
		public ExternalData.LeagueRecordMatchingInfo.Result result;
		public Net.CharaData[] charas;

		public LeagueMatchingRecord(int listNo, ExternalData.LeagueRecordMatchingInfo info)
		{
			this.listNo = listNo;
			playerId = info.playerId;
			playerName = info.playerName;
			playerRank = info.playerRank;
			seasonId = info.seasonId;
			titleId = info.titleId;
			titlePoint = info.titlePoint;
			rank = info.rank;
			rankPoint = info.rankPoint;
			rankFrame = info.rankFrame;
			finalTitleFlag = info.finalTitleFlag;
			result = info.result;
			// A missing unit list becomes an empty array, so ToFriendData can read its length;
			// with no units the card's lead is a new CharaData.
			charas = info.charas ?? new Net.CharaData[0];
		}

		public Net.FriendData ToFriendData()
		{
			return InfiniteScrollLeagueRankingListItem.LeagueRanking.ToFriendData(playerId, playerName, playerRank, rank, rankPoint, titleId, rankFrame, charas);
		}

		/// <summary>
		/// A request can go to a real player who is not a friend yet.
		/// </summary>
		public bool CanRequestFriend()
		{
			ExternalData ed = SingleObject<ExternalData>.instance;
			// CPU opponents of either kind and the player's own record never get the button.
			if (ed.isCpuPlayer(playerId, true) || ed.isS10CPUPlayer(playerId) || playerId == ed.getPlayerId)
			{
				return false;
			}
			var friends = SingleObject<NetworkManager>.instance.friendListData;
			// With no friend list loaded the button shows. Otherwise the lookup key is the player
			// id as a decimal string, e.g. 12345 gives "12345".
			return friends == null || friends.friend_list == null || !friends.friend_list.ContainsKey(playerId.ToString());
		}
	}
}
