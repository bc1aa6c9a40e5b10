/*
 * Holds ranking reward data. RTPvPChampRankingData rows carry Japan and Global rank ranges, frame
 * ids and rewards. RTPvPChampRankingFrameListAsset holds frame display rows and can return copies
 * filtered by region. RTPvPChampRankingAsset holds the rows for one id and returns them as copies.
 * Static helpers build the prefab and TSV paths.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security.Cryptography;

[System.Serializable]
public class RTPvPChampRankingData
{
    public uint rankingId;          	//< ランキングID
    /// <summary>
    /// The start and end ranks bound the range a row covers. The constructor sets both to 1, not 0.
    /// </summary>
    public uint rankingStart;       	//< 開始
    public uint rankingEnd;         	//< 終了
    public uint rankingStartGlobal; 	//< 開始 (Global)
    public uint rankingEndGlobal;    	//< 終了 (Global)

    public uint frameId;                //< ランキングフレームID
    public uint frameIdGlobal;          //< ランキングフレームID (Global)

    public List<RTPvPChampReward> rewards = new List<RTPvPChampReward>();

    /// <summary>
    /// Rank bounds start at 1 for both regions, so a new row covers rank 1 only.
    /// </summary>
    public RTPvPChampRankingData()
    {
        rankingId        = 0;
        rankingStart     = 1;
        rankingEnd       = 1;
        rankingStartGlobal = 1;
        rankingEndGlobal = 1;
    }

    public RTPvPChampRankingData Clone()
    {
        // After the member copy, rewards would still point at the source list. It is replaced with
        // a new list of cloned rewards, so editing one copy's rewards leaves the other alone.
        RTPvPChampRankingData newObj = (RTPvPChampRankingData)this.MemberwiseClone();

        newObj.rewards = new List<RTPvPChampReward>();

        foreach (var reward in rewards)
        {
            newObj.rewards.Add(reward.Clone());
        }

        return newObj;
    }
}

[System.Serializable]
public class RTPvPChampRankingFrameData
{
    public uint frameId;                //< リーグフレームID
    /// <summary>
    /// Compared against RegionId.Japan cast to short by CloneLocal and CloneGlobal.
    /// </summary>
    public short regionId; //< 適用リージョン
    public string nameJP = string.Empty;    //< リーグ名
    public string namelangId = string.Empty;

    public string spriteName = string.Empty;

    public string frameSpriteName = string.Empty;       //< フレームスプライト名
    public string frameBgSpriteName = string.Empty;     //< フレーム背景スプライト名

    public RTPvPChampRankingFrameData Clone()
    {
        // Fields are value types or strings, so the member copy shares nothing that can be
        // changed.
        return (RTPvPChampRankingFrameData)this.MemberwiseClone();
    }
}

[System.Serializable]
public class RTPvPChampRankingFrameListAsset : MonoBehaviour
{
    public List<RTPvPChampRankingFrameData> leagueFrames = new List<RTPvPChampRankingFrameData>();

	public static string GetAssetDir()
	{
		return "Assets/SourceResources/RTPvPChampData/";
	}

	public static string GetAssetFile()
	{
		return "RTPvPChampRankingFrameList";
	}

	public static string GetResourcesPath()
	{
		return GetAssetDir() + GetAssetFile() + ".prefab";
	}


	public static string GetTSVDir()
	{
		return "Assets/../TsvData/";
	}

	public static string GetTSVFile()
	{
		return "RTPvPChampRankingFrame.tsv";
	}

	public static string GetAssetTSVPath()
	{
		return GetTSVDir() + GetTSVFile();
	}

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
		return "RTPvPChampRankingFrameList.bytes";
	}

	//-------------------------------------------------------------------------------------------
    public static string GetAssetPath(string name)
    {
		return GetAssetDir () + name + ".prefab";
    }

	public static string GetAssetPath()
	{
		return GetAssetDir () + GetAssetName() + ".prefab";
	}

	public static string GetAssetBinPath()
	{
		return GetAssetBinDir () + GetAssetName() + ".bytes";
	}

	public static string GetAssetBinDir()
	{
		return "Assets/ImportAssets/RTPvPChampDataBin/";
	}

	public static string GetAssetName()
	{
		return "RTPvPChampRankingFrameList";
	}

	//-------------------------------------------------------------------------------------------
    public List<RTPvPChampRankingFrameData> Clone()
    {
        List<RTPvPChampRankingFrameData> leagues = new List<RTPvPChampRankingFrameData>();

        foreach (var data in leagueFrames)
        {
            leagues.Add(data.Clone());
        }

        return leagues;
    }

    /// <summary>
    /// Keeps only frames whose regionId equals Japan (1).
    /// </summary>
    public List<RTPvPChampRankingFrameData> CloneLocal()
    {
        var retVal = new List<RTPvPChampRankingFrameData>();
        foreach (var data in leagueFrames)
        {
            if (data.regionId != (short)RTPvPChampItemAsset.RegionId.Japan)
            {
                continue;
            }
            retVal.Add(data.Clone());
        }
        return retVal;
    }

    /// <summary>
    /// Keeps every frame that is not Japan, so a regionId of 0 or any other value lands here too,
    /// not only Global (2).
    /// </summary>
    public List<RTPvPChampRankingFrameData> CloneGlobal()
    {
        var retVal = new List<RTPvPChampRankingFrameData>();
        foreach (var data in leagueFrames)
        {
            if (data.regionId == (short)RTPvPChampItemAsset.RegionId.Japan)
            {
                continue;
            }
            retVal.Add(data.Clone());
        }
        return retVal;
    }
}

[System.Serializable]
public class RTPvPChampRankingAsset : MonoBehaviour
{
    public uint id;

    public List<RTPvPChampRankingData> data = new List<RTPvPChampRankingData>();

	public static string GetAssetDir()
	{
		return "Assets/SourceResources/RTPvPChampRankingData/";
	}

	public static string GetAssetFile(uint id)
	{
		// Example: id 3 gives "RTPvPChampRanking_3", and GetAssetPath(3) appends ".prefab" in the
		// SourceResources ranking directory.
		return "RTPvPChampRanking_" + id;
	}

	public static string GetAssetPath(uint id)
	{
		return GetAssetDir() + GetAssetFile(id) + ".prefab";
	}

	/// <summary>
	/// Takes a file name without extension.
	/// </summary>
	public static string GetAssetPath(string file)
	{
		return GetAssetDir() + file + ".prefab";
	}

	public static string GetTSVDir()
	{
		return "Assets/../TsvData/RTPvPChampRanking/";
	}

    public static string GetTSVPath(uint id)
    {
        // One TSV per id in its own subdirectory, e.g. id 3 gives
        // "…/RTPvPChampRanking/RTPvPChampRanking_3.tsv".
        return GetTSVDir() + "RTPvPChampRanking_" + id + ".tsv";
    }

    /// <summary>
    /// Returns copies made through RTPvPChampRankingData.Clone, so callers can change the result
    /// without altering the asset's data.
    /// </summary>
    public List<RTPvPChampRankingData> GetData()
    {
        List<RTPvPChampRankingData> retData = new List<RTPvPChampRankingData>();

        foreach (var tmpData in data)
        {
            retData.Add(tmpData.Clone());
        }

        return retData;
    }
}
