using System;
using System.Collections.Generic;
using UnityEngine;

// Master entry of a mission: its title, maps, stamina, rewards and sub missions.
[Serializable]
public class MissionInfo
{
	public uint missionId;
	public int publicID;
	public uint stageId;
	public string title = string.Empty;
	public string langMissionTitleId = string.Empty;
	public List<uint> mapList = new List<uint>();
	public int mapCount;
	public uint stamina;
	public uint charaExp;
	public uint coin;
	public uint clearConditionsId;
	public List<uint> subMission = new List<uint>();
	public uint openJewelLimitedTotalCount;
	public uint nextMissionId;
	public int difficulty;
}
