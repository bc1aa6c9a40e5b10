using System;
using System.Collections.Generic;

// The achievements master (master/achievements.json): the achievements and their categories.
[Serializable]
public class ShinobiAchievementsAsset
{
	public enum AchievementsCategory
	{
		Tutorial = 1,
		RankC = 2,
		RankB = 3,
		RankA = 4,
		Daily = 5,
		Limited = 6,
	}

	// A category: its title, the description shown when it opens (or "0") and the rank that opens it.
	[Serializable]
	public class CategoryData
	{
		public int category;
		public string titleTextId = string.Empty;
		public string startDescriptionTextId = "0";
		public uint openRank;
	}

	public List<ShinobiAchievementsData> achievements = new List<ShinobiAchievementsData>();
	public List<CategoryData> categories = new List<CategoryData>();
}
