/*
 * Describes one enemy set: a list of WaveInfo waves plus gem drop and tower reward amounts. Static
 * helpers derive the names of its source JSON file and its lowercased binary files from the set
 * id.
 */
using System;
using System.Collections.Generic;

public class EnemySetData
{
	public int gemDropNormal;

	public int gemDropRare;

	public int gemDropSpecial;

	public int towerGemNormal;

	public int towerGemRare;

	public int towerGemSpecial;

	public int towerExp;

	public List<WaveInfo> enemySet = new List<WaveInfo>();

	public EnemySetData()
	{
	}

	/// <summary>
	/// Stores the given list itself, so later changes to that list show up in this object.
	/// </summary>
	public EnemySetData(List<WaveInfo> enemySet)
	{
		this.enemySet = enemySet;
	}

	/// <summary>
	/// Clones each wave through WaveInfo.Clone and copies all seven reward integers, so the copy
	/// has its own wave list.
	/// </summary>
	public EnemySetData Clone()
	{
		EnemySetData enemySetData = new EnemySetData();
		foreach (WaveInfo current in this.enemySet)
		{
			enemySetData.enemySet.Add(current.Clone());
		}
		enemySetData.gemDropNormal = this.gemDropNormal;
		enemySetData.gemDropRare = this.gemDropRare;
		enemySetData.gemDropSpecial = this.gemDropSpecial;
		enemySetData.towerGemNormal = this.towerGemNormal;
		enemySetData.towerGemRare = this.towerGemRare;
		enemySetData.towerGemSpecial = this.towerGemSpecial;
		enemySetData.towerExp = this.towerExp;
		return enemySetData;
	}

	public static string GetAssetDir()
	{
		return "Assets/../TsvData/EnemySetData/";
	}

	public static string GetAssetBinDir()
	{
		return "Assets/ImportAssets/EnemySetDataBin/";
	}

	public static string GetAssetName(int enemySetId)
	{
		return "EnemySet_" + enemySetId;
	}

	/// <summary>
	/// For example, id 12 gives Assets/../TsvData/EnemySetData/EnemySet_12.json.
	/// </summary>
	public static string GetAssetPath(int enemySetId)
	{
		return EnemySetData.GetAssetPath(EnemySetData.GetAssetName(enemySetId));
	}

	public static string GetAssetPath(string name)
	{
		return EnemySetData.GetAssetDir() + name + ".json";
	}

	/// <summary>
	/// The result is lowercased in full. For example, id 12 gives
	/// enemysetdatabin/enemyset_12.bytes.
	/// </summary>
	public static string GetBinPath(int enemySetId)
	{
		return ("EnemySetDataBin/" + EnemySetData.GetAssetName(enemySetId) + ".bytes").ToLower();
	}

	public static string GetBinName(int enemySetId)
	{
		return (EnemySetData.GetAssetName(enemySetId) + ".bytes").ToLower();
	}

	public static string GetPackingAssetName()
	{
		return "EnemySet";
	}

	/// <summary>
	/// Unlike the per-id paths, the packed path has no .bytes extension: it is
	/// enemysetdatabin/enemyset.
	/// </summary>
	public static string GetPackingBinPath()
	{
		return ("EnemySetDataBin/" + EnemySetData.GetPackingAssetName()).ToLower();
	}

	public static string GetPackingBinName()
	{
		return EnemySetData.GetPackingAssetName().ToLower();
	}
}
