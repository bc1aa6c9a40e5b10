using System;
using System.Collections.Generic;
using UnityEngine;

// Master entry of an achievement: its category, the values its texts show (value1 is the target
// count), the texts and the reward.
[Serializable]
public class ShinobiAchievementsData
{
	public uint id;
	public int category;
	public int value1;
	public int value2;
	public string languageTitleId = string.Empty;
	public string languageId = string.Empty;
	public ShinobiAchievementsReward rewardData = new ShinobiAchievementsReward();
}
