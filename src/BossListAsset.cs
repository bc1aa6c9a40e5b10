/*
 * MonoBehaviour that carries a BossListData, plus static helpers that build the path of its prefab
 * asset and the path of its binary .bytes export.
 */
using System;
using UnityEngine;

[Serializable]
public class BossListAsset : MonoBehaviour
{
	public BossListData bld = new BossListData();

	public static string GetAssetPath()
	{
		// Joins the directory and the name into Assets/SourceResources/BossBattle/BossList.prefab.
		return BossListAsset.GetAssetDir() + BossListAsset.GetAssetName();
	}

	public static string GetAssetDir()
	{
		return "Assets/SourceResources/BossBattle/";
	}

	public static string GetAssetName()
	{
		return "BossList.prefab";
	}

	public static string GetBinSavePath()
	{
		return BossListAsset.GetBinDir() + BossListAsset.GetBinName();
	}

	public static string GetBinDir()
	{
		return "Assets/ImportAssets/BossBattleBin/";
	}

	public static string GetBinName()
	{
		return "BossList.bytes";
	}
}
