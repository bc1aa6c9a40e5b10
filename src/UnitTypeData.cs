using System;
using System.Collections.Generic;
using UnityEngine;

// Master entry of a unit type (affiliation) and its icon.
[Serializable]
public class UnitTypeData
{
	public uint id;
	public int sortNo;
	public bool enabled;
	public string typeSpriteName = string.Empty;
	public string langId = string.Empty;
}
