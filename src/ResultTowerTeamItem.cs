/*
 * Shows one team of a tower result as six unit icons. Call InitUnitItems before SetUnitIconItems,
 * which fills the icons from the mission result. StartEffects, SkipEffects and IsRunningEffects
 * drive the level count-ups.
 */
using System.Collections.Generic;
using UnityEngine;
using Net;

// One team of a trial (tower) result: its name and the experience items of its units.
public class ResultTowerTeamItem : MonoBehaviour
{
	const int UnitCount = 6;

	public UILabel teamName;
	public GameObject unitPrefab;
	public UIGrid unitGrid;
	readonly List<ResultTowerUnitIconItem> unitItems = new List<ResultTowerUnitIconItem>();

	public void InitUnitItems()
	{
		// Starting at the current count tops the list up to six, so a repeated call adds no icons.
		for (int i = unitItems.Count; i < UnitCount; ++i)
		{
			unitItems.Add(unitPrefab.Instantiate<ResultTowerUnitIconItem>(unitGrid.transform));
		}
		unitGrid.Reposition();
	}

	public void InitIconInUnitItems()
	{
		foreach (ResultTowerUnitIconItem item in unitItems)
		{
			item.InitItem();
		}
	}

	// The units of team teamIndex, before and after the battle.
	public void SetUnitIconItems(int teamIndex)
	{
		ExternalData.MissionResultData result = SingleObject<ExternalData>.instance.missionResultData;
		for (int i = 0; i < unitItems.Count; ++i)
		{
			// The result holds all teams' units in one flat list, six per team, so team 1 slot 2
			// is index 8. An index past the end gives null.
			int n = teamIndex * UnitCount + i;
			CharaData before = n < result.beforeCharas.Count ? result.beforeCharas[n] : null;
			CharaData after = n < result.afterCharas.Count ? result.afterCharas[n] : null;
			unitItems[i].SetItem(before, after, 1f);
		}
	}

	public bool StartEffects()
	{
		bool running = false;
		foreach (ResultTowerUnitIconItem item in unitItems)
		{
			// |= keeps the loop going so every icon is started, not only the first one that
			// starts.
			running |= item.StartExpUpEffect();
		}
		return running;
	}

	public void SkipEffects()
	{
		foreach (ResultTowerUnitIconItem item in unitItems)
		{
			item.SkipExpUpEffect();
		}
	}

	public bool IsRunningEffects()
	{
		return unitItems.Exists(u => u.isRunningEffect);
	}
}
