using System;
using System.Collections.Generic;
using UnityEngine;

// One map of the in-app game mission with its map info.
[Serializable]
public class MapData
{
	public MapInfo mapInfo = new MapInfo();
}
