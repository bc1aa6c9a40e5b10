using System;
using System.Collections.Generic;
using UnityEngine;

// A map of a mission: its background and the enemy sets of its waves (mapdata/map_<id>.json).
[Serializable]
public class MapInfo
{
	[Serializable]
	public class EnemySet
	{
		public int enemySetId;
	}

	public uint mapId;
	public int bgId;
	public List<EnemySet> enemySetList = new List<EnemySet>();

	public static string GetBinPath(int mapId)
	{
		return "mapdata/map_" + mapId + ".json";
	}
}
