/*
 * Serializable inputs for one mission. InAppGameMissionData reads its stage asset, mission id and
 * ordered map list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class InAppGameMissionDataAsset
{
	[SerializeField]
	public StageDataAsset stageDataAsset;

	[SerializeField]
	public MissionDataList missionDataList;

	[SerializeField]
	public uint missionId;

	[SerializeField]
	public List<MapData> mapDataList = new List<MapData>();
}
