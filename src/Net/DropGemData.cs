// Limited jewels dropped in a mission.
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	public class DropGemData
	{
		public uint map_index;
		public uint jewel_limited_id;
		public uint num;
	}
}
