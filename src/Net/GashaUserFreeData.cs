// How often the player played a daily free gasha today (u_gasha_free row).
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	public class GashaUserFreeData
	{
		public ushort gasha_free_id;
		public ushort counter;
		public DateTime up_date;
	}
}
