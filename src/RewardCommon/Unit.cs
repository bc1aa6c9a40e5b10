using System;

namespace RewardCommon
{
	// A unit given as a reward: which, how many, and the level, ability, plus values and luck it comes with.
	[Serializable]
	public class Unit
	{
		public uint unitId;
		public int unitNum;
		public uint unitLv = 1;
		public int ability;
		public int plus_a;
		public int plus_d;
		public int plus_s;
		public int luck = 1;

		public Unit Clone()
		{
			return (Unit)MemberwiseClone();
		}
	}
}
