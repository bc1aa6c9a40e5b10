/*
 * Stores item info separately for the Japan and Global regions on a ScriptableObject. Static
 * helpers build per-id asset names and paths from one shared prefix, while the binary paths carry
 * no id.
 */
using UnityEngine;

[System.Serializable]
public class RTPvPChampItemInfo : LeagueItemInfo
{
    /// <summary>
    /// On every access, calls the LeagueItemInfo clone helper's ExpandClone to produce an
    /// RTPvPChampItemInfo from this instance.
    /// </summary>
    public RTPvPChampItemInfo ExClone
	{
		get	{
            return GameBattle.GameUtility.CloneObject<LeagueItemInfo>.ExpandClone<RTPvPChampItemInfo>(this);
		}
	}
}


public class RTPvPChampItemAsset : ScriptableObject
{
    /// <summary>
    /// Japan is 1 and Global is 2. MAX is an alias equal to Global, not a separate value.
    /// </summary>
    public enum RegionId : int
    {
        Japan = 1,
        Global,
        MAX = Global
    }

    public RTPvPChampItemInfo info = new RTPvPChampItemInfo();

    public RTPvPChampItemInfo infoGlobal = new RTPvPChampItemInfo();

	public static string GetFilePrefix()
	{
		return "RTPvPChampItemData";
	}

    public static string GetFileName(uint id)
	{
		// Example: id 5 gives "RTPvPChampItemData_5.asset". GetName gives the same text without
		// ".asset".
		return string.Format("{0}_{1}.asset", GetFilePrefix(), id);
	}

    public static string GetName(uint id)
    {
        return string.Format("{0}_{1}", GetFilePrefix(), id);
    }

    public static string GetAssetDir()
	{
		return "Assets/SourceResources/RTPvPChampItemData/";
	}

	public static string GetAssetPath(uint id)
	{
		return string.Format("{0}{1}_{2}.asset", GetAssetDir(), GetFilePrefix(), id);
	}

	public static string GetResourcesDir()
	{
		return "Assets/ImportAssets/RTPvPChampDataBin/";
	}
	public static string GetResourcesPath()
	{
		// No id goes into this path, so it always names the single "RTPvPChampItemData.bytes".
		return string.Format("{0}{1}.bytes", GetResourcesDir(), GetFilePrefix());
	}
	 public static string GetAssetBundleDir()
	{
		return "RTPvPChampDataBin/";
	}
	public static string GetAssetBundlePath()
	{
		return string.Format("{0}{1}.bytes", GetAssetBundleDir(), GetFilePrefix());
	}


}
