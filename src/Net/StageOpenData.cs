// A stage open in a period.
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	public class StageOpenData
	{
		public uint stage_id;
		public uint sort_no;
		public DateTime op_date;
		public DateTime ed_date;
	}
}
