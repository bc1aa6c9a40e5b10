// How often the player drew a rare gasha, today and in all (u_gasha_rare_counter_each row).
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	public class GashaRareCounterEachData
	{
		public uint gasha_rare_id;
		public uint counter_daily;
		public uint counter_all;
		public DateTime up_date;
	}
}
