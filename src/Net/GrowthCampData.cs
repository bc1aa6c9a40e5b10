// A growth campaign that cheapens unit growth (m_camp_growth row).
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	public class GrowthCampData
	{
		public uint camp_growth_id;
		public DateTime op_date;
		public DateTime ed_date;
	}
}
