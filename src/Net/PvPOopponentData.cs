// An arena opponent the server offers.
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
		public List<PvPMemberCharaData> chara;
	}
}
