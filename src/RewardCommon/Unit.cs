using System;

namespace RewardCommon
{
	[Serializable]
	public class Unit
	{
	}
}
