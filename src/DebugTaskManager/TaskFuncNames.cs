/*
 * Names the tasks the debug task manager can run, as plain int values counted from 0.
 */
using UnityEngine;
using static GameManager;
using GameBattle;

namespace DebugTaskManager
{
	public enum TaskFuncNames
	{
		/// <summary>
		/// Values start at 0, so each BeginnerAchievementClear suffix is one more than its value:
		/// _1 is 0 and _10 is 9.
		/// </summary>
		BeginnerAchievementClear_1,
		BeginnerAchievementClear_2,
		BeginnerAchievementClear_3,
		BeginnerAchievementClear_4,
		BeginnerAchievementClear_5,
		BeginnerAchievementClear_6,
		BeginnerAchievementClear_7,
		BeginnerAchievementClear_8,
		BeginnerAchievementClear_9,
		BeginnerAchievementClear_10,

		MissionClear,
		RareGasha,
		MixChara,
	}
}
