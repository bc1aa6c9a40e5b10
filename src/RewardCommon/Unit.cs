using System;

namespace RewardCommon
{
	// A unit given as a reward, with how many and the state it comes in.
	[Serializable]
	public class Unit
	{
		public uint unitId;
		public int unitNum = 1;
		public uint unitLv = 1;
		public int ability;
		public int plus_a;
		public int plus_d;
		public int plus_s;
		public int luck;

		public Unit Clone()
		{
			return (Unit)MemberwiseClone();
		}
	}
}
