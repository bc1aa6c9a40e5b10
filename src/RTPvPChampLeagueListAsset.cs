/*
 * Holds league definitions on a MonoBehaviour. Gradient colours are stored as 0–255 integers in
 * LeagueListColor. Static helpers build prefab, TSV, binary and resource paths. Clone returns
 * per-entry copies, and GetLeagueLeaguesId parses a numeric id out of a prefab file name.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security.Cryptography;
using RTPvPChamp;

[System.Serializable]
public class LeagueListColor
{
    public int r = 255;
    public int g = 255;
    public int b = 255;

    public LeagueListColor()
    {
        r = 255;
        g = 255;
        b = 255;
    }

    /// <summary>
    /// Scales components from 0–1 to 0–255 by truncation, so 0.5 becomes 127. Inputs outside 0–1
    /// are not clamped.
    /// </summary>
    public LeagueListColor(float _r, float _g, float _b)
    {
        r = (int)(_r * 255);
        g = (int)(_g * 255);
        b = (int)(_b * 255);
    }
}

[System.Serializable]
public class RTPvPChampLeagueListData
{
    public uint leagueId;                                               //< リーグID
    public string leagueName = string.Empty;                            //< リーグ名
    public string leagueNameLangId = string.Empty;                      //< リーグ名ランゲージID
    public string detailLangId = string.Empty;                          //< リーグ説明ランゲージID
    /// <summary>
    /// Defaults to -1 instead of 0.
    /// </summary>
    public int losingStreak = -1;                                       //< 連敗数
    public string mapList = string.Empty;                               //< マップリスト

    public string plateSSprite = string.Empty;                          //< プレートSスプライト
    public string plateLSprite = string.Empty;                          //< プレートLスプライト
    public string iconSSprite = string.Empty;                           //< アイコンSスプライト
    public string iconLSprite = string.Empty;                           //< アイコンLスプライト
    public LeagueListColor colorGradationTop = new LeagueListColor();   //< グラデーションカラー上
    public LeagueListColor colorGradationBottom = new LeagueListColor();   //< グラデーションカラー下

    public RTPvPChampLeagueListData()
    {
    }

    public RTPvPChampLeagueListData Clone()
    {
        // Shallow copy: colorGradationTop and colorGradationBottom are reference types, so the
        // clone shares them with the source.
        RTPvPChampLeagueListData newObj = (RTPvPChampLeagueListData)this.MemberwiseClone();

        return newObj;
    }
}

[System.Serializable]
public class RTPvPChampLeagueListAssetData
{
    public List<RTPvPChampLeagueListData> rTPvPChampLeagues;

    public RTPvPChampLeagueListAssetData()
    {
        rTPvPChampLeagues = new List<RTPvPChampLeagueListData>();
    }
}

[System.Serializable]
public class RTPvPChampLeagueListAsset : MonoBehaviour
{
    public RTPvPChampLeagueListAssetData assetData = new RTPvPChampLeagueListAssetData();

	public static string GetAssetDir()
	{
		return "Assets/SourceResources/RTPvPChampData/";
	}

	/// <summary>
	/// GetAssetFile, GetAssetName, GetPrefix and GetTSVFileReward all return the same text.
	/// </summary>
	public static string GetAssetFile()
	{
		return "RTPvPChampLeagueList";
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
        return "RTPvPChampLeagueList.tsv";
    }

    public static string GetTSVDirReward()
    {
        return GetTSVDir();
    }

    public static string GetTSVFileLeague()
    {
        return "RTPvPChampLeagueList.tsv";
    }

    public static string GetTSVFileReward()
    {
        return "RTPvPChampLeagueList";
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
		return "RTPvPChampLeagueList.bytes";
	}

	//-------------------------------------------------------------------------------------------
	public static string GetPrefix()
	{
		return "RTPvPChampLeagueList";
	}

    /// <summary>
    /// Expects name without an extension, since ".prefab" is appended.
    /// </summary>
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
		return "RTPvPChampLeagueList";
	}

	//-------------------------------------------------------------------------------------------
    public List<RTPvPChampLeagueListData> Clone()
    {
        // Builds a new list with each entry cloned. Per Clone above, the colour objects are still
        // shared with the asset.
        List<RTPvPChampLeagueListData> leagues = new List<RTPvPChampLeagueListData>();

        foreach (var data in assetData.rTPvPChampLeagues)
        {
            leagues.Add(data.Clone());
        }

        return leagues;
    }

    /// <summary>
    /// Takes the digits between the prefix and ".prefab". Example:
    /// "…/RTPvPChampLeagueList12.prefab" leaves "12.prefab", then "12", and returns 12.
    /// </summary>
    public static uint GetLeagueLeaguesId(string file_name)
    {
        string prefix = GetAssetFile();

        int startIdx = file_name.IndexOf(prefix);

        string temp = file_name.Remove(0, startIdx + prefix.Length);

        int endIdx = temp.IndexOf(".prefab");

        // If ".prefab" is absent, endIdx is -1 and Remove throws ArgumentOutOfRangeException. A
        // non-numeric remainder makes uint.Parse throw FormatException.
        temp = temp.Remove(endIdx);

        return uint.Parse(temp);
    }
}
