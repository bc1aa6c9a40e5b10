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
		public uint plus_a;
		public uint plus_d;
		public uint plus_s;
	}
}
