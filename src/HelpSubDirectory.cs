/*
 * Leaf help entry with no fields beyond the shared base.
 */
using System;
using UnityEngine;

[Serializable]
public class HelpSubDirectory : HelpDirectoryBase
{
	public HelpSubDirectory Clone()
	{
		HelpSubDirectory helpSubDirectory = (HelpSubDirectory)base.MemberwiseClone();
		return helpSubDirectory;
	}

	/// <summary>
	/// Copies only Title and Text. Language ids, country, rank and dialog type are left unchanged.
	/// </summary>
	public void SetData(HelpSubDirectory data)
	{
		base.Title = data.Title;
		base.Text = data.Text;
	}
}
