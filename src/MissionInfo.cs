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
	public int charaExp;
	public uint coin;
	// Language id of the clear condition text (empty: none).
	public string clearConditionsId = string.Empty;
	public List<uint> subMission = new List<uint>();
	public uint openJewelLimitedTotalCount;
	public uint nextMissionId;
	public int difficulty;
	// Plays a day (0: no limit).
	public uint limitedCount;
	// Bits of MissionEnum.Rule.
	public int ruleFlag;
}
