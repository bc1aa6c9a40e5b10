using System;
using System.Collections.Generic;
using UnityEngine;

// The stage and mission the player picked to play, with the names the battle and result screens
// show, and the coin picked up in the battle.
[Serializable]
public class SelectMissionData
{
	public int stage_id;
	public int stage_public_id;
	public string stage_title = string.Empty;
	public string name = string.Empty;
	public int category;
	public int mission_id;
	public int mission_public_id;
	public bool isClear;
	public bool[] subMissionProgress = new bool[0];
	public bool isLastMission;
	public uint getCoin;

	public void SetStageData(int _stageId, int _publicId, string _stageTitle, string _stageName, GameConfig.StageCategory _category)
	{
		stage_id = _stageId;
		stage_public_id = _publicId;
		stage_title = _stageTitle;
		name = _stageName;
		category = (int)_category;
	}

	// isLastMission also holds when the mission is the last of its stage.
	public void SetMissionData(int _missionId, bool _isClear, int _publicId, string _name, bool[] _subMissionProgress, bool _isLastMission)
	{
		mission_id = _missionId;
		isClear = _isClear;
		mission_public_id = _publicId;
		name = _name;
		subMissionProgress = _subMissionProgress ?? new bool[0];
		StageData stage = SingleObject<ExternalData>.instance.GetStageData(stage_id);
		isLastMission = _isLastMission || (stage != null && stage.missionList.Count > 0 && stage.missionList[stage.missionList.Count - 1] == (uint)_missionId);
		getCoin = 0;
	}

	// The in-app (first) battle plays a mission outside the stage lists.
	public void SetInAppMissionData(int _missionId, int _publicId, string _name)
	{
		SetMissionData(_missionId, false, _publicId, _name, null, false);
	}
}
