using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MenuListItemData
{
	public enum RomType
	{
		All,
		JapanOnly,
		GlobalOnly,
	}
}
