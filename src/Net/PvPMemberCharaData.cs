// A unit of an arena team as others see it.
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	public class PvPMemberCharaData
	{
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
