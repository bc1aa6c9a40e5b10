/*
 * Serializable list of BossList rows.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class BossListData
{
	public List<BossList> bosses = new List<BossList>();

	public BossListData()
	{
	}

	/// <summary>
	/// Builds a new list of per-entry clones. The two lists are independent, but each cloned row
	/// still shares its BossBoost with the original.
	/// </summary>
	public BossListData Clone()
	{
		BossListData bossListData = new BossListData();
		bossListData.bosses = new List<BossList>();
		foreach (BossList current in this.bosses)
		{
			bossListData.bosses.Add(current.Clone());
		}
		return bossListData;
	}
}
