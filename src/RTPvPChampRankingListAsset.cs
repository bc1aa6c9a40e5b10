/*
 * Groups ranking rows under a rankingId on a MonoBehaviour. Static helpers build the prefab,
 * binary and runtime resource paths from one asset name.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class RTPvPChampCombinedRankingData
{
    public uint rankingId;
    public List<RTPvPChampRankingData> rankingDatas;

    public RTPvPChampCombinedRankingData()
    { }

    /// <summary>
    /// Keeps the given list reference rather than copying it, so later changes to that list show
    /// through here.
    /// </summary>
    public RTPvPChampCombinedRankingData(uint rankingId, List<RTPvPChampRankingData> rankingDatas)
    {
        this.rankingId = rankingId;
        this.rankingDatas = rankingDatas;
    }
}

[System.Serializable]
public class RTPvPChampRankingListAsset : MonoBehaviour
{
    public List<RTPvPChampCombinedRankingData> rankingDatas = new List<RTPvPChampCombinedRankingData>();

	public static string GetAssetPath()
	{
		return GetAssetDir () + GetAssetName () + ".prefab";
	}

	/// <summary>
	/// Gives "Assets/ImportAssets/RTPvPChampDataBin/RTPvPChampRankingDataList.bytes". This is the
	/// same file name GetResourcePath uses relative to "RTPvPChampDataBin/".
	/// </summary>
	public static string GetAssetBinPath()
	{
		return GetAssetBinDir () + GetAssetName () + ".bytes";
	}

	public static string GetAssetDir()
	{
		return "Assets/SourceResources/RTPvPChampRankingDataList/";
	}

	public static string GetAssetBinDir()
	{
		return "Assets/ImportAssets/RTPvPChampDataBin/";
	}

	public static string GetAssetName()
	{
		return "RTPvPChampRankingDataList";
	}

	public static string GetResourcePath()
	{
		return "RTPvPChampDataBin/" + GetResourceName();
	}

	public static string GetResourceName()
	{
		return "RTPvPChampRankingDataList.bytes";
	}
}
