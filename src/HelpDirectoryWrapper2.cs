/*
 * Root container for the help tree, holding the ordered list of main directories.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class HelpDirectoryWrapper2
{
	public List<HelpMainDirectory> m_mainDirectory = new List<HelpMainDirectory>();

	public HelpDirectoryWrapper2()
	{
	}

	/// <summary>
	/// After the memberwise copy, the list is replaced with per-entry clones.
	/// HelpMainDirectory.Clone also clones its sub entries, so the copy shares no directory objects
	/// with the original.
	/// </summary>
	public HelpDirectoryWrapper2 Clone()
	{
		HelpDirectoryWrapper2 helpDirectoryWrapper = (HelpDirectoryWrapper2)base.MemberwiseClone();
		helpDirectoryWrapper.m_mainDirectory = new List<HelpMainDirectory>();
		foreach (HelpMainDirectory current in this.m_mainDirectory)
		{
			helpDirectoryWrapper.m_mainDirectory.Add(current.Clone());
		}
		return helpDirectoryWrapper;
	}
}
