/*
 * ScriptableObject that holds the help tree in m_wrapperData. Static helpers name its resource,
 * asset, binary and texture locations. Its editing methods change the live list of main
 * directories, while GetData and GetList return clones, so edits made to their results are not
 * stored back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class HomeHelpData2 : ScriptableObject
{
	public HelpDirectoryWrapper2 m_wrapperData;

	public HomeHelpData2()
	{
		this.m_wrapperData = new HelpDirectoryWrapper2();
	}

	public static string GetDir()
	{
		return "Data/Help/";
	}

	public static string GetAssetDir()
	{
		return "Assets/Resources/Data/Help/";
	}

	public static string GetAssetBinDir()
	{
		return "Assets/ImportAssets/StringBin/";
	}

	public static string GetLocalTextureDir()
	{
		return "Assets/SourceResources/HelpTextures/";
	}

	/// <summary>
	/// Contains a {0} format slot that this class does not fill.
	/// </summary>
	public static string GetTextureDir()
	{
		return "Assets/ImportAssets/CommonTextures/{0}/download/";
	}

	public static string GetAssetName()
	{
		return "HomeHelpData2";
	}

	public static string GetAssetPath()
	{
		return HomeHelpData2.GetAssetDir() + HomeHelpData2.GetAssetName();
	}

	public static string GetBinName()
	{
		// Gives StringBin/HomeHelpData2.
		return "StringBin/" + HomeHelpData2.GetAssetName();
	}

	public static string GetTextFileName()
	{
		return "HelpData2";
	}

	public void AddDirectory()
	{
		this.m_wrapperData.m_mainDirectory.Add(new HelpMainDirectory());
	}

	public void AddDirectory(int insertIndex)
	{
		this.m_wrapperData.m_mainDirectory.Insert(insertIndex, new HelpMainDirectory());
	}

	public void AddDirectory(HelpMainDirectory item)
	{
		this.m_wrapperData.m_mainDirectory.Add(item);
	}

	/// <summary>
	/// Copies every base field and flag, and appends " (Clone)" to the title. The new sub list
	/// holds the same HelpSubDirectory objects, so editing a sub entry changes it in both
	/// directories. Inserting at index places the copy before the original.
	/// </summary>
	public void CopyDirectory(int index, bool isInsertEnd)
	{
		HelpMainDirectory helpMainDirectory = new HelpMainDirectory();
		helpMainDirectory.Title = this.m_wrapperData.m_mainDirectory[index].Title + " (Clone)";
		helpMainDirectory.TitleLangId = this.m_wrapperData.m_mainDirectory[index].TitleLangId;
		helpMainDirectory.Text = this.m_wrapperData.m_mainDirectory[index].Text;
		helpMainDirectory.LangId = this.m_wrapperData.m_mainDirectory[index].LangId;
		helpMainDirectory.CountryID = this.m_wrapperData.m_mainDirectory[index].CountryID;
		helpMainDirectory.LimitedPlayerRank = this.m_wrapperData.m_mainDirectory[index].LimitedPlayerRank;
		helpMainDirectory.UseDialogType = this.m_wrapperData.m_mainDirectory[index].UseDialogType;
		helpMainDirectory.isSub = this.m_wrapperData.m_mainDirectory[index].isSub;
		helpMainDirectory.isText = this.m_wrapperData.m_mainDirectory[index].isText;
		helpMainDirectory.m_subDirectory = new List<HelpSubDirectory>(this.m_wrapperData.m_mainDirectory[index].m_subDirectory);
		if (isInsertEnd)
		{
			this.m_wrapperData.m_mainDirectory.Add(helpMainDirectory);
		}
		else
		{
			this.m_wrapperData.m_mainDirectory.Insert(index, helpMainDirectory);
		}
	}

	/// <summary>
	/// Returns a deep clone, or null when the index is out of range.
	/// </summary>
	public HelpMainDirectory GetData(int index)
	{
		if (index < this.m_wrapperData.m_mainDirectory.Count && 0 <= index)
		{
			return this.m_wrapperData.m_mainDirectory[index].Clone();
		}
		return null;
	}

	public List<HelpMainDirectory> GetList()
	{
		List<HelpMainDirectory> list = new List<HelpMainDirectory>();
		foreach (HelpMainDirectory current in this.m_wrapperData.m_mainDirectory)
		{
			list.Add(current.Clone());
		}
		return list;
	}
}
