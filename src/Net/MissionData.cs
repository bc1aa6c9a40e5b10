using System;
using System.Collections.Generic;

namespace Net
{
	// The player's record of a mission: clears, the sub-missions achieved, and the plays of the
	// last day played (for missions with a daily limit).
	[Serializable]
	public class MissionData
	{
		public uint mission_id;
		public uint clear_count;
		public List<uint> sub_missions = new List<uint>();
		public uint play_count;
		public DateTime play_date;
	}
}
