// An achievement open in a period (m_achievement_open row).
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	public class AchievementOpenData
	{
		public uint achievement_id;
		// The scene the achievement's jump button opens (empty: no jump).
		public string scene;
		public DateTime op_date;
		public DateTime ed_date;
	}
}
