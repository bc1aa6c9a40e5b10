// The limited jewels of one kind the player holds (u_jewel_limited row).
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	public class JewelLimitedData
	{
		public uint jewel_limited_id;
		public uint num;
		// How many the player has got in all (num is what he still holds).
		public uint total_num;
		public DateTime expire_date;
	}
}
