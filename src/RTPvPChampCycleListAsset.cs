/*
 * Describes the championship cycle rows that a MonoBehaviour list serializes. Static helpers give
 * the editor prefab path, the TSV source path, the binary output path and the runtime resource
 * path. Each path helper joins a fixed directory to a fixed file name.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class RTPvPChampCycleData
{
    public uint cycleId; // サイクルID
    public uint cycleNo; // 期No
    public uint seasonId_e; // 予選通常限定称号本決めシーズン
    public uint seasonId_p; // 予選通常限定称号表示シーズン
    public uint seasonId_f; // 決勝称号取得シーズン

    public uint prelimTitleId; // 予選称号ID
    public uint prelimTitleId_Global; // 予選称号ID(Global)
    
    public uint prelimCount; // 予選対戦数
    public uint prelimCount_Global; // 予選対戦数(Global)

    public uint prelimViewCount; // 予選発表時対戦数
    public uint prelimViewCount_Global; // 予選発表時対戦数(Global)
    
    public uint rewardAssetId; // 報酬アイコン

    /// <summary>
    /// "_" rather than empty is the default for both asset names.
    /// </summary>
    public string titleRewardAssetName = "_"; // 予選称号アセット名
    public string rankingRewardAssetName = "_"; // 決勝順位報酬アセット名

    public bool isDecideIdChange; // 期切り替わり確認用
    public bool isIdChanged; // 外部で期切り替わり確認用

    public RTPvPChampCycleData()
    {

    }

    public RTPvPChampCycleData Clone()
    {
        // MemberwiseClone copies every field. All fields are value types or immutable strings, so
        // the copy shares nothing that can be changed.
        RTPvPChampCycleData newObj = (RTPvPChampCycleData)this.MemberwiseClone();

        return newObj;
    }
}

[System.Serializable]
public class RTPvPChampCycleListAsset : MonoBehaviour
{
    public List<RTPvPChampCycleData> rtPvPChampCycleDatas = new List<RTPvPChampCycleData>();

    public static string GetAssetPath()
    {
        // Gives "Assets/SourceResources/RTPvPChampData/RTPvPChampCycleList.prefab".
        return GetAssetDir() + GetAssetName();
    }

    public static string GetAssetDir()
    {
        return "Assets/SourceResources/RTPvPChampData/";
    }

    public static string GetAssetName()
    {
        return "RTPvPChampCycleList.prefab";
    }

    /// <summary>
    /// Editor-side path of the binary form. The file name matches GetResourceName, and the
    /// directory differs only by the "Assets/ImportAssets/" prefix.
    /// </summary>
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
        return "RTPvPChampCycleList.bytes";
    }

    public static string GetTSVPath()
    {
        return "Assets/../TsvData/" + GetTSVName();
    }

    public static string GetTSVName()
    {
        return "RTPvPChampCycleList.tsv";
    }
	
	/// <summary>
	/// A relative path, "RTPvPChampDataBin/RTPvPChampCycleList.bytes", without the
	/// "Assets/ImportAssets/" prefix used by GetBinSavePath.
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
		return "RTPvPChampCycleList.bytes";
	}
}
