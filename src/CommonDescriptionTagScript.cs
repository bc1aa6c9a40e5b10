using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the objects that a description text's tags create (check box, unit icons...): made from
/// the tag's parameters, torn down when the description closes.
/// </summary>
public class CommonDescriptionTagScript : LanguageUtil
{
	public UIWidget _widget;

	[HideInInspector]
	public DescriptionDisplayData parentDescription;

	public virtual void Create(params string[] scripts)
	{
	}

	public virtual void Destroy()
	{
	}

	public UIWidget GetUIWidget()
	{
		return _widget;
	}

	// Resources folder of the tag prefabs.
	public static string GetAssetPath()
	{
		return "Prefabs/Description/";
	}

	/// <summary>
	/// Reads "Key=Value" items into a table; an item without '=' is kept under its index.
	/// </summary>
	public static Dictionary<string, string> GetTagProperty(string[] items)
	{
		Dictionary<string, string> properties = new Dictionary<string, string>();
		if (items == null)
		{
			return properties;
		}
		for (int i = 0; i < items.Length; i++)
		{
			string item = items[i].Trim();
			int split = item.IndexOf('=');
			if (split < 0)
			{
				properties[i.ToString()] = item;
			}
			else
			{
				properties[item.Substring(0, split).Trim()] = item.Substring(split + 1).Trim();
			}
		}
		return properties;
	}
}
