/*
 * Menu entry data with a click delegate, its ordering, and the list container fed to
 * InfiniteScrollList. The Comparer orders entries by sortNo and breaks ties with menuId. AddData
 * gives each new entry both values equal to the current count, so appended entries keep their
 * insertion order after sorting.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class InfiniteScrollListItemData : MenuListItemData
{
	public EventDelegate onClick;

	public InfiniteScrollListItemData() : base ()
	{
		onClick = null;
	}
	public InfiniteScrollListItemData(int _menuId, int _sortNo, MenuListItemData.RomType _romType, string _langId, string _iconName, EventDelegate _onClick) : base (_menuId, _sortNo, _romType, _langId, _iconName)
	{
		onClick = _onClick;
	}

	public class Comparer : IComparer<InfiniteScrollListItemData>
	{
		public int Compare(InfiniteScrollListItemData a, InfiniteScrollListItemData b)
		{
			if (a.sortNo == b.sortNo) {
				return a.menuId - b.menuId;
			} else {
				return a.sortNo - b.sortNo;
			}
		}
	}
}

[Serializable]
public class InfiniteScrollDataList
{
	public List<InfiniteScrollListItemData> datas;
	public InfiniteScrollListItemData this[int index] {
		get {
			return this.datas[index];
		}
		set {
			this.datas[index] = value;
		}
	}

	public InfiniteScrollDataList()
	{
		this.datas = new List<InfiniteScrollListItemData>();
	}

	public void AddData(string langId, MenuListItemData.RomType romType, EventDelegate onClick)
	{
		int _nextCount = datas.Count;

		// The icon name is left empty for entries added this way.
		datas.Add(new InfiniteScrollListItemData(_nextCount, _nextCount, romType, langId, string.Empty, onClick));
	}

	public void AddData(string langId, MenuListItemData.RomType romType, MonoBehaviour target, string methodName)
	{
		// Builds a delegate that calls the named method on target when the entry is clicked.
		EventDelegate _callbackDel = new EventDelegate(target, methodName);

		AddData(langId, romType, _callbackDel);
	}
}
