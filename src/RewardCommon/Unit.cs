using System;

namespace RewardCommon
{
	// A unit given as a reward, with how many.
	[Serializable]
	public class Unit
	{
		public uint unitId;
		public uint unitNum;

		public Unit Clone()
		{
			return (Unit)MemberwiseClone();
		}
	}
}
