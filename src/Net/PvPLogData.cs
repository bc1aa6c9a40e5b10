// A past arena season in the record list.
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	public class PvPLogData
	{
		public uint pvp_id;
		public DateTime op_date;
		public DateTime ed_date;
	}
}
