// A league season and its periods (preliminary and final).
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	public class RtPvP2OpenData
	{
		public uint rtpvp2_id;
		public uint cycle_id;
		public uint hours;
		public DateTime op_date_p;
		public DateTime ed_date_p;
		public DateTime op_date_f;
		public DateTime ed_date_f;
	}
}
