// A limited jewel (coin) kind and the period it is open (m_jewel_limited_open row).
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	public class JewelLimitedMasterData
	{
		public uint jewel_limited_id;
		public uint banner_id;
		public uint mission_stage_id;
		public uint news_id;
		public string name;
		public DateTime op_date;
		public DateTime ed_date;
		public DateTime expire_date;
	}
}
