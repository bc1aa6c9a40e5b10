using System;
using System.Collections.Generic;
using UnityEngine;

// The units, equipment and skills a league season changes (shown as an "updated" mark on the
// league top while that season runs).
[Serializable]
public class LeagueItemInfo
{
	public uint seasonId;
	public List<uint> unitIds = new List<uint>();
	public List<uint> skillIds = new List<uint>();

	public bool IsUpdate()
	{
		return unitIds.Count > 0 || skillIds.Count > 0;
	}
}
