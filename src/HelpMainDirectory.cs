/*
 * Main help entry that owns an ordered list of sub entries. Its editing operations add, insert,
 * copy, delete, move and replace those entries by index. Clone copies the whole tree deeply, while
 * SetList and SetData copy only selected fields. Index arguments are not checked except in
 * GetDirectoryData, so other out-of-range indexes throw from List.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class HelpMainDirectory : HelpDirectoryBase
{
	public List<HelpSubDirectory> m_subDirectory;

	public bool m_isHelpText;

	public bool m_isSub = true;

	public HelpMainDirectory()
	{
		this.m_subDirectory = new List<HelpSubDirectory>();
	}

	public bool isSub
	{
		get
		{
			return this.m_isSub;
		}
		set
		{
			this.m_isSub = value;
		}
	}

	public bool isText
	{
		get
		{
			return this.m_isHelpText;
		}
		set
		{
			this.m_isHelpText = value;
		}
	}

	public void AddDirectory()
	{
		this.m_subDirectory.Add(new HelpSubDirectory());
	}

	public void AddDirectory(int insertIndex)
	{
		this.m_subDirectory.Insert(insertIndex, new HelpSubDirectory());
	}

	public void AddDirectory(HelpSubDirectory item)
	{
		this.m_subDirectory.Add(item);
	}

	/// <summary>
	/// Copies only Title, with " (Clone)" appended, and Text. Language ids, country, rank and
	/// dialog type keep their defaults. Inserting at index places the copy before the original,
	/// which moves to index + 1.
	/// </summary>
	public void CopyDirectory(int index, bool isInsertEnd)
	{
		HelpSubDirectory helpSubDirectory = new HelpSubDirectory();
		helpSubDirectory.Title = this.m_subDirectory[index].Title + " (Clone)";
		helpSubDirectory.Text = this.m_subDirectory[index].Text;
		if (isInsertEnd)
		{
			this.m_subDirectory.Add(helpSubDirectory);
		}
		else
		{
			this.m_subDirectory.Insert(index, helpSubDirectory);
		}
	}

	public void DeleteDirectory(int index)
	{
		this.m_subDirectory.RemoveAt(index);
	}

	public void ClearDirectory()
	{
		this.m_subDirectory.Clear();
	}

	/// <summary>
	/// Swaps with the neighbour in the given direction. Because of the clamp, moving the first
	/// entry up or the last entry down leaves it where it is.
	/// </summary>
	public void MoveDirectory(bool isNext, int moveTargetIndex)
	{
		this.MoveDirectory((!isNext) ? (moveTargetIndex - 1) : (moveTargetIndex + 1), moveTargetIndex);
	}

	/// <summary>
	/// The clamp uses the count before removal, which is still a valid Insert position after
	/// RemoveAt. For example, [A,B,C] with moveTargetIndex 0 and insertIndex 2 becomes [B,C,A].
	/// </summary>
	public void MoveDirectory(int insertIndex, int moveTargetIndex)
	{
		insertIndex = Mathf.Clamp(insertIndex, 0, this.m_subDirectory.Count - 1);
		HelpSubDirectory item = this.m_subDirectory[moveTargetIndex];
		this.m_subDirectory.RemoveAt(moveTargetIndex);
		this.m_subDirectory.Insert(insertIndex, item);
	}

	/// <summary>
	/// Returns the live entry rather than a copy. It returns null for an out-of-range index.
	/// </summary>
	public HelpSubDirectory GetDirectoryData(int index)
	{
		if (index < this.DirectoryLength && 0 <= index)
		{
			return this.m_subDirectory[index];
		}
		return null;
	}

	public void SetHelpSubDirectory(int index, HelpSubDirectory item)
	{
		this.m_subDirectory[index] = item;
	}

	public int DirectoryLength
	{
		get
		{
			return this.m_subDirectory.Count;
		}
	}

	/// <summary>
	/// Returns the internal list itself, so callers edit this directory directly.
	/// </summary>
	public List<HelpSubDirectory> GetList()
	{
		return this.m_subDirectory;
	}

	/// <summary>
	/// Rebuilds the list with fresh entries that take only Title and Text from the source. All
	/// other fields stay at their defaults.
	/// </summary>
	public void SetList(List<HelpSubDirectory> list)
	{
		this.m_subDirectory = new List<HelpSubDirectory>();
		foreach (HelpSubDirectory current in list)
		{
			this.m_subDirectory.Add(new HelpSubDirectory());
			HelpSubDirectory value = this.m_subDirectory[this.m_subDirectory.Count - 1];
			value.Title = current.Title;
			value.Text = current.Text;
			this.m_subDirectory[this.m_subDirectory.Count - 1] = value;
		}
	}

	public HelpMainDirectory Clone()
	{
		HelpMainDirectory helpMainDirectory = (HelpMainDirectory)base.MemberwiseClone();
		helpMainDirectory.m_subDirectory = new List<HelpSubDirectory>();
		foreach (HelpSubDirectory current in this.m_subDirectory)
		{
			helpMainDirectory.m_subDirectory.Add(current.Clone());
		}
		return helpMainDirectory;
	}

	/// <summary>
	/// Copies Title, isSub, isText, Text and cloned sub entries. Language ids, country, rank and
	/// dialog type are left unchanged.
	/// </summary>
	public void SetData(HelpMainDirectory data)
	{
		base.Title = data.Title;
		this.isSub = data.isSub;
		this.isText = data.isText;
		base.Text = data.Text;
		this.m_subDirectory = new List<HelpSubDirectory>();
		foreach (HelpSubDirectory current in data.m_subDirectory)
		{
			this.AddDirectory(current.Clone());
		}
	}
}
