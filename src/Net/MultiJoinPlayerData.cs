// A player in a multi room, with the team it brings (fronts 0-2, their back partners 3-5; empty places null).
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	public class MultiJoinPlayerData
	{
		public ulong player_id;
		public string player_name;
		public uint player_rank;
		public List<CharaData> team = new List<CharaData>();
	}
}
