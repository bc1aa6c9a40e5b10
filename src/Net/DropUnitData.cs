// A unit dropped in a mission, sent with the start answer.
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	public class DropUnitData
	{
		public uint map_index;
		public uint chara_id;
		public uint chara_level;
		public uint luck;
	}
}
