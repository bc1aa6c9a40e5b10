// Names one achievement (and the day of a daily one) for the get request.
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	public class AchievementKeyData
	{
		public uint achievement_id;
		public string daily_date;

		public AchievementKeyData()
		{
		}

		public AchievementKeyData(uint achievement_id, string daily_date)
		{
			this.achievement_id = achievement_id;
			this.daily_date = daily_date;
		}

		// A daily achievement's key names today's entry (yyyyMMdd); any other's has no date.
		public AchievementKeyData(uint achievement_id, bool isDaily)
			: this(achievement_id, isDaily ? TimeUtility.GetNow().ToString("yyyyMMdd") : string.Empty)
		{
		}
	}
}
