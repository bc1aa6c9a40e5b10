// A past league season of the player.
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	public class RtPvP2LogPastData
	{
		public uint rtpvp2_id;
		public uint ranking;
		public uint ranking_pt;
		public uint title_id;
		public uint league_badge;
		public int listNo;
	}
}
