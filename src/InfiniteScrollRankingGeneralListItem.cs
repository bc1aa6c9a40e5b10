/*
 * One recycled ranking row: it holds a GeneralRanking assigned by the list, passes it to a
 * RankingGeneralItem child created in Awake, and hides itself once it scrolls out of range.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Net;

public class InfiniteScrollRankingGeneralListItem : InfiniteScrollItemBase {
	public GameObject rankingGeneralItemPrefab;

	[System.NonSerialized]
	public InfiniteScrollRankingGeneralList scrollList;

	[System.NonSerialized]
	public GeneralRanking generalRanking;

	RankingGeneralItem rankingGeneralItem;

	public override void Awake()
	{
		base.Awake();
		// Starting at -1 keeps a fresh row from matching ranking entry 0 in the list's listNo
		// check.
		listNo = -1;
		rankingGeneralItem = rankingGeneralItemPrefab.Instantiate<RankingGeneralItem>(transform);
	}

	public override void Update()
	{
		if (mParentTrans == null)
				return;

		if (scroller == null)
		{
				scroller = mParentTrans.GetComponent<EndlessScroller>();
		}

        var tmpPosition = mParentTrans.localPosition + mTrans.localPosition;
        // A row stays active while its combined y lies between viewCount cells below and two cells
        // above, e.g. cellHeight 80 and viewCount 8 keep y between -640 and 160.
        if (tmpPosition.y > scroller.cellHeight * 2 || tmpPosition.y < scroller.cellHeight * (-scroller.viewCount))
        {
			gameObject.SetActive(false);
        }
	}

	public void SetItem(ArenaPageManager _apm)
	{
		if (generalRanking != null)
		{
			// The last argument is false only on the Arena_RankingRecord screen.
			rankingGeneralItem.SetItem(_apm, generalRanking, (_apm.transitMode != TransitMode.Arena_RankingRecord));
		}
	}

	[Serializable]
	public class GeneralRanking {
        public int     listNo;
        public ulong   ranking;
        public string  name;
        public uint    rank;
        public uint    uid;
        public ulong   oid;
        public uint    apt;
        public uint    wnum;
        public uint    lnum;
        public uint    frame;
        public Dictionary<string, PvPMemberCharaData> teamCharas;
        public GeneralRanking(int listNo, PvPRankingData arenaRank)
        {
            this.listNo     = listNo;
            this.ranking    = arenaRank.ranking;
            this.name       = arenaRank.player_name;
            // uid and oid are fixed at 0, and teamCharas holds the same dictionary as the source
            // entry.
            this.uid        = 0;
            this.oid        = 0;
            this.rank       = arenaRank.player_rank;
            this.apt        = arenaRank.pvp_point;
            this.wnum       = arenaRank.win_count;
            this.lnum       = arenaRank.lose_count;
            this.frame      = arenaRank.rtpvp2_frame_id;

            this.teamCharas = arenaRank.u_chara;
        }
    }
}
