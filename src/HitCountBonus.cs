/*
 * MonoBehaviour that holds the rows of the hit-count bonus table, with static helpers for its
 * prefab path.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class HitCountBonus : MonoBehaviour
{
	public List<HitCountBonusData> hitCountBonusData = new List<HitCountBonusData>();

	public static string GetAssetDir()
	{
		return "Assets/SourceResources/HitCountBonusData/";
	}

	public static string GetAssetFile()
	{
		return "HitCountBonus";
	}

	public static string GetAssetPath()
	{
		// Gives Assets/SourceResources/HitCountBonusData/HitCountBonus.prefab.
		return HitCountBonus.GetAssetDir() + HitCountBonus.GetAssetFile() + ".prefab";
	}

	/// <summary>
	/// Returns a new list of cloned rows, not a new component.
	/// </summary>
	public List<HitCountBonusData> Clone()
	{
		List<HitCountBonusData> list = new List<HitCountBonusData>();
		foreach (HitCountBonusData current in this.hitCountBonusData)
		{
			list.Add(current.Clone());
		}
		return list;
	}
}
