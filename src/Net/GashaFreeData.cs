// A daily free gasha (m_gasha_free_data row): which rare gasha it plays, and which one after the free draw.
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	public class GashaFreeData
	{
		public ushort gasha_free_id;
		public uint base_gasha_rare_id;
		public uint change_gasha_rare_id;
		public uint counter_limit;
	}
}
