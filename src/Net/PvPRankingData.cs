// One row of an arena ranking.
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	public class PvPRankingData
	{
		/// <summary>
		/// No player id field here; the id is this row's key in PvPRankingListData.ranking_list.
		/// </summary>
		public string player_name;
		public uint player_rank;
		public uint pvp_point;
		public uint ranking;
		public uint win_count;
		public uint lose_count;
		public uint rtpvp2_frame_id;
		public uint rtpvp2_title_id;
		public uint rtpvp2_title_pt;
		/// <summary>
		/// The team's units, keyed by text, in PvPMemberCharaData's shape.
		/// </summary>
		public Dictionary<string, PvPMemberCharaData> u_chara;
	}
}
