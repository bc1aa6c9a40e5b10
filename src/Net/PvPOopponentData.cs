// An arena opponent the server offers: his standing, his leader and his team.
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	public class PvPOopponentData
	{
		public ulong player_id;
		public string player_name;
		public uint player_rank;
		public uint pvp_point;
		public uint ranking;
		public uint chara_id;
		public uint chara_level;
		public uint skill_level;
		public uint ability_count;
		public uint exlimit_count;
		public uint luck;
		public uint grade;
		public uint plus_a;
		public uint plus_d;
		public uint plus_s;
		public Dictionary<string, PvPMemberCharaData> u_chara;
	}
}
