/*
 * Sorts Unity objects into five categorised lists of InAppLocalResourceInfo, keyed by path. Add
 * wraps an object, skips null, and skips any path already present in any list, so each path
 * appears at most once across all categories and the first category it was added to wins.
 * GetConvertList flattens the lists in enum order, and GetConvertListForUIResource filters the UX
 * list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class InAppGameResourceDataAssets
{
	public enum ResourceType
	{
		firstDL,
		Mission,
		Chara,
		UX,
		Other
	}

	[SerializeField]
	public List<InAppLocalResourceInfo> localFirstDLResource = new List<InAppLocalResourceInfo>();

	[SerializeField]
	public List<InAppLocalResourceInfo> localMissionResource = new List<InAppLocalResourceInfo>();

	[SerializeField]
	public List<InAppLocalResourceInfo> localCharaResource = new List<InAppLocalResourceInfo>();

	[SerializeField]
	public List<InAppLocalResourceInfo> localUXResource = new List<InAppLocalResourceInfo>();

	[SerializeField]
	public List<InAppLocalResourceInfo> localOtherList = new List<InAppLocalResourceInfo>();

	/// <summary>
	/// Five display labels, one for each ResourceType in enum order. The getter returns this shared
	/// static array, so a caller that changes it changes it for everyone.
	/// </summary>
	private static string[] resourceTypeNames = new string[]
	{
		"先行DL",
		"ﾐｯｼｮﾝ",
		"ﾕﾆｯﾄ",
		"UX",
		"その他"
	};

	public static string[] GetResourceTypeNames()
	{
		return InAppGameResourceDataAssets.resourceTypeNames;
	}

	public void Add(InAppGameResourceDataAssets.ResourceType type, UnityEngine.Object obj)
	{
		// UnityEngine.Object equality also treats destroyed objects as null.
		if (obj == null)
		{
			return;
		}
		InAppLocalResourceInfo item = new InAppLocalResourceInfo();
		item.SetTarget(obj);
		if (this.IsExistResources(item.path))
		{
			return;
		}
		// A type value outside the five enum members matches no case, so nothing is added.
		switch (type)
		{
		case InAppGameResourceDataAssets.ResourceType.firstDL:
			this.localFirstDLResource.Add(item);
			break;
		case InAppGameResourceDataAssets.ResourceType.Mission:
			this.localMissionResource.Add(item);
			break;
		case InAppGameResourceDataAssets.ResourceType.Chara:
			this.localCharaResource.Add(item);
			break;
		case InAppGameResourceDataAssets.ResourceType.UX:
			this.localUXResource.Add(item);
			break;
		case InAppGameResourceDataAssets.ResourceType.Other:
			this.localOtherList.Add(item);
			break;
		}
	}

	public void AddFirstDLResource(UnityEngine.Object obj)
	{
		this.Add(InAppGameResourceDataAssets.ResourceType.firstDL, obj);
	}

	public void AddMissionResource(UnityEngine.Object obj)
	{
		this.Add(InAppGameResourceDataAssets.ResourceType.Mission, obj);
	}

	public void AddCharaResource(UnityEngine.Object obj)
	{
		this.Add(InAppGameResourceDataAssets.ResourceType.Chara, obj);
	}

	public void AddUXResource(UnityEngine.Object obj)
	{
		this.Add(InAppGameResourceDataAssets.ResourceType.UX, obj);
	}

	public void AddOtherResource(UnityEngine.Object obj)
	{
		this.Add(InAppGameResourceDataAssets.ResourceType.Other, obj);
	}

	private bool IsExistResources(string fullPath)
	{
		return this.IsExist(this.localFirstDLResource, fullPath) || this.IsExist(this.localMissionResource, fullPath) || this.IsExist(this.localCharaResource, fullPath) || this.IsExist(this.localUXResource, fullPath) || this.IsExist(this.localOtherList, fullPath);
	}

	private bool IsExist(List<InAppLocalResourceInfo> infos, string path)
	{
		// Compares paths with exact, case-sensitive string equality.
		return infos.Find((InAppLocalResourceInfo info) => info.path == path) != null;
	}

	/// <summary>
	/// Returns a new list that holds the same info objects: first-DL, mission, chara, UX, then
	/// other.
	/// </summary>
	public List<InAppLocalResourceInfo> GetConvertList()
	{
		List<InAppLocalResourceInfo> list = new List<InAppLocalResourceInfo>();
		list.AddRange(this.localFirstDLResource);
		list.AddRange(this.localMissionResource);
		list.AddRange(this.localCharaResource);
		list.AddRange(this.localUXResource);
		list.AddRange(this.localOtherList);
		return list;
	}

	/// <summary>
	/// An empty containsPath returns every UX entry. Any other value keeps the paths that contain
	/// it as a case-sensitive substring. A null containsPath reaches String.Contains, which throws
	/// ArgumentNullException.
	/// </summary>
	public List<InAppLocalResourceInfo> GetConvertListForUIResource(string containsPath = "")
	{
		List<InAppLocalResourceInfo> list = new List<InAppLocalResourceInfo>();
		if (containsPath == string.Empty)
		{
			list.AddRange(this.localUXResource);
		}
		else
		{
			foreach (InAppLocalResourceInfo current in this.localUXResource)
			{
				if (current.path.Contains(containsPath))
				{
					list.Add(current);
				}
			}
		}
		return list;
	}

	public void Clean()
	{
		this.localFirstDLResource.Clear();
		this.localMissionResource.Clear();
		this.localCharaResource.Clear();
		this.localUXResource.Clear();
		this.localOtherList.Clear();
	}
}
