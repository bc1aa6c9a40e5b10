using System;
using System.Collections.Generic;
using UnityEngine;

// An entry of a menu list: its id, order, the rom it shows in, its text and icon.
[Serializable]
public class MenuListItemData
{
	public enum RomType
	{
		All,
		JapanOnly,
		GlobalOnly,
	}

	public int menuId;
	public int sortNo;
	public RomType romType;
	public string langId = string.Empty;
	public string iconName = string.Empty;

	public string getIconName { get { return iconName; } }

	public MenuListItemData()
	{
	}

	public MenuListItemData(int menuId, int sortNo, RomType romType, string langId, string iconName)
	{
		this.menuId = menuId;
		this.sortNo = sortNo;
		this.romType = romType;
		this.langId = langId;
		this.iconName = iconName;
	}
}
