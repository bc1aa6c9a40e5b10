using System;
using System.Collections.Generic;
using UnityEngine;

// The missions of a stage as the in-app game keeps them.
[Serializable]
public class MissionDataList
{
	public List<MissionInfo> missions = new List<MissionInfo>();
}
