using System;
using System.Collections.Generic;

// The in-app game (the first tutorial battle) as the app ships it: its stage, mission, enemy sets,
// preset team, units and helper (inappgame/inappgamedata.json).
[Serializable]
public class InAppGameData
{
	public InAppGameMissionData missionData = new InAppGameMissionData();
	public CharaTeamMissionData team = new CharaTeamMissionData();
	public Dictionary<string, Net.CharaData> units = new Dictionary<string, Net.CharaData>();
	public Net.FriendData friend;

	public static string GetBinPath()
	{
		return "inappgame/inappgamedata.json";
	}

	public int GetStageId() { return missionData.stageId; }
	public int GetMissionId() { return (int)missionData.missionId; }
	public List<int> GetEnemySetIds() { return missionData.enemySetIds; }
	public CharaTeamMissionData GetTeamData() { return team; }
	public Dictionary<string, Net.CharaData> GetUnitStatus() { return units; }
	public Net.FriendData GetFriendData() { return friend; }
}
