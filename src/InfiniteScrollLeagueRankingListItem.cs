/*
 * A ranking row builds its LeagueRankingItem once in Awake and hands each bound entry to it to
 * draw. SetRankingItem redraws the same entry and then shows or hides the rank point label and its
 * caption, so the choice is applied after the redraw. It does nothing before any entry is bound.
 * The entry copies the server's ranking fields, and its static ToFriendData is also used by the
 * match record entries.
 */
using System;
using UnityEngine;

/// <summary>
/// A row of the league ranking: rank, player, lead unit, title and points.
/// </summary>
public class InfiniteScrollLeagueRankingListItem : InfiniteScrollDataListItem
{
	public GameObject rankingItemPrefab;

	private LeagueRankingItem rankingItem;

	[NonSerialized]
	public InfiniteScrollLeagueRankingList scrollList;

	[NonSerialized]
	public LeagueRanking ranking;

	public override void Awake()
	{
		base.Awake();
		rankingItem = rankingItemPrefab.Instantiate<LeagueRankingItem>(transform);
	}

	public void SetData(LeagueRanking data)
	{
		ranking = data;
		rankingItem.SetRankingItem(ranking);
	}

	/// <summary>
	/// Shows the entry with the rank points shown or hidden as asked.
	/// </summary>
	public void SetRankingItem(bool isShowRankPoint)
	{
		if (ranking == null)
		{
			return;
		}
		rankingItem.SetRankingItem(ranking);
		// Applied after the redraw, so the visibility asked for here is what stays on screen.
		rankingItem.playerRankPointLabel.gameObject.SetActive(isShowRankPoint);
		rankingItem.rankPointString.gameObject.SetActive(isShowRankPoint);
	}

	[Serializable]
	public class LeagueRanking
	{
		public int listNo;
		public ulong playerId;
		public string playerName;
		public uint playerRank;
		public uint seasonId;
		public uint titleId;
		public uint rank;
		public uint rankPoint;
		public uint titlePoint;
		public uint win;
		public uint lose;
		public uint frameId;
		public Net.CharaData[] charas;

		public LeagueRanking(int listNo, ExternalData.LeagueRankingInfo info)
		{
			this.listNo = listNo;
			playerId = info.playerId;
			playerName = info.playerName;
			playerRank = info.playerRank;
			seasonId = info.seasonId;
			titleId = info.titleId;
			rank = info.rank;
			rankPoint = info.rankPoint;
			titlePoint = info.titlePoint;
			win = info.win;
			lose = info.lose;
			// The server's rankFrame is kept as frameId and ends up in the card's rtpvp2_frame_id.
			frameId = info.rankFrame;
			charas = info.charas ?? new Net.CharaData[0];
		}

		public Net.FriendData ToFriendData()
		{
			return ToFriendData(playerId, playerName, playerRank, rank, rankPoint, titleId, frameId, charas);
		}

		// A league player as a friend card (also a match record's opponent).
		public static Net.FriendData ToFriendData(ulong playerId, string playerName, uint playerRank, uint rank, uint rankPoint, uint titleId, uint frameId, Net.CharaData[] charas)
		{
			// The first unit becomes the card's lead; with an empty array a new CharaData is used
			// instead.
			Net.FriendData friend = new Net.FriendData(playerName, charas.Length > 0 ? charas[0] : new Net.CharaData());
			friend.player_id = playerId;
			friend.player_rank = playerRank;
			friend.rtpvp2_ranking = rank;
			friend.rtpvp2_ranking_pt = rankPoint;
			friend.rtpvp2_title_id = titleId;
			friend.rtpvp2_frame_id = frameId;
			// The whole unit array is kept as well, so the card carries every unit and not only
			// the lead.
			friend.charas = charas;
			return friend;
		}
	}
}
