using System;
using System.Collections.Generic;
using UnityEngine;

// The rewards a rare map of a mission gave (by map id), as a result answer lists them.
[Serializable]
public class MapEventInfoData
{
	public uint mission_id;
	public int map_id;
	public Dictionary<string, Net.EventInfoData> info = new Dictionary<string, Net.EventInfoData>();
}
