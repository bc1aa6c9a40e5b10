// A player in a multi room.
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
	}
}
