using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PlayerParamInfo
{
	[Serializable]
	public class LeagueMatchingRange
	{
		public int min;
		public int max;

		public LeagueMatchingRange()
		{
		}

		public LeagueMatchingRange(int min, int max)
		{
			this.min = min;
			this.max = max;
		}
	}
}
