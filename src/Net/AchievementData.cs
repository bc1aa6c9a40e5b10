// The player's progress on one achievement (u_achievement row).
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	public class AchievementData
	{
		public uint achievement_id;
		public uint counter;
		public byte status;
		public string daily_date;
	}
}
