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
		public int league_badge;
		// The player's record of the season as JSON (name, rank, wins, losses, title points, team);
		// empty when the player did not play it.
		public string rtpvp2_info = string.Empty;
		public int listNo;
	}
}
