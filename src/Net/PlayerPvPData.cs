// The player's arena record (u_pvp).
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	public class PlayerPvPData
	{
		public uint pvp_id;
		public uint pvp_point;
		public uint win_count;
		public uint lose_count;
		public uint ranking;
	}
}
