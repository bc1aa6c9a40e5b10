// A unit granted by an event (a drop or a draw), with the state it comes in.
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	public class EventInfoData
	{
		public ulong chara_no;
		public uint chara_id;
		public uint chara_level;
		public uint skill_level;
		public uint ability_count;
		public uint exlimit_count;
		public uint luck;
		public uint grade;
		public int plus_a;
		public int plus_d;
		public int plus_s;
	}
}
