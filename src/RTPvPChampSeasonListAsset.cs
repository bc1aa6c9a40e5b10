/*
 * Holds season rows on a MonoBehaviour, with static helpers for the prefab, binary, TSV and
 * runtime resource paths. Each helper joins a fixed directory to a fixed name.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class RTPvPChampSeasonData
{
    /// <summary>
    /// Max equals 4, one past the last real type.
    /// </summary>
    public enum SeasonType
    {
        Academy = 0,    //男女は再チャプレンジ可能
        Exhibition = 1, //幼稚園は再チャレンジ不能
        Prelim = 2,    //予選称号取得可能
        Final = 3,      //決勝称号取得可能
        Max,
    }

    public uint seasonId;
    /// <summary>
    /// Stored as uint, so comparisons with SeasonType need a cast, e.g. (uint)SeasonType.Final is
    /// 3.
    /// </summary>
    public uint seasonType;     //see:SeasonType
    public string nameJP = "_";
    public string nameLangId = "_";
    public uint stageId = 1000;
    public string specialRule = "_";
    public string specialRuleGlobal = "_";
    public bool isNewInputDecision; //施錠状態切り替わり確認（一時的に非施錠にするために追加）
    public bool isNewInputState;// 施錠状態切り替わり確認

    public RTPvPChampSeasonData Clone()
    {
        // All fields are value types or strings, so this shallow copy shares nothing that can be
        // changed.
        RTPvPChampSeasonData newObj = (RTPvPChampSeasonData)this.MemberwiseClone();

        return newObj;
    }
}

[System.Serializable]
public class RTPvPChampSeasonListAsset : MonoBehaviour
{
    public List<RTPvPChampSeasonData> rtPvPChampSeasonDatas = new List<RTPvPChampSeasonData>();

	/// <summary>
	/// Gives "Assets/SourceResources/RTPvPChampData/RTPvPChampSeasonList.prefab".
	/// </summary>
	public static string GetAssetPath()
	{
		return GetAssetDir() + GetAssetName();
	}
	
	public static string GetAssetDir()
	{
		return "Assets/SourceResources/RTPvPChampData/";
	}
	
	public static string GetAssetName()
	{
		return "RTPvPChampSeasonList.prefab";
	}
	
	public static string GetBinSavePath()
	{
		return GetBinDir() + GetBinName();
	}

	public static string GetBinDir()
	{
		return "Assets/ImportAssets/RTPvPChampDataBin/";
	}

	public static string GetBinName()
	{
		return "RTPvPChampSeasonList.bytes";
	}

	public static string GetTSVPath()
	{
		return "Assets/../TsvData/" + GetTSVName();
	}
	
	public static string GetTSVName()
	{
		return "RTPvPChampSeasonList.tsv";
	}
	
	/// <summary>
	/// Relative form of the binary path: "RTPvPChampDataBin/RTPvPChampSeasonList.bytes", without
	/// the "Assets/ImportAssets/" prefix.
	/// </summary>
	public static string GetResourcePath()
	{
		return GetResourceDir() + GetResourceName();
	}
	
	public static string GetResourceDir()
	{
		return "RTPvPChampDataBin/";
	}
	
	public static string GetResourceName()
	{
		return "RTPvPChampSeasonList.bytes";
	}
}
