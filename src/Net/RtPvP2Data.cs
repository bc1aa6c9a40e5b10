// The player's league standing.
using System;
using System.Collections.Generic;

namespace Net
{
	/// <summary>
	/// Arrives as u_rtpvp2 in ResRtPvP2, which RtPvP2Top and the league result keep in rtPvP2Data.
	/// </summary>
	[Serializable]
	public class RtPvP2Data
	{
		public uint rtpvp2_id;
		public uint ranking;
		public uint ranking_pt;
		public uint title_id;
		public uint title_pt;
		public uint win_count;
		public uint lose_count;
	}
}
