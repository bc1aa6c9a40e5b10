/*
 * Flat record of one mission, built from its asset: the stage id, the mission id and one enemy set
 * id per map.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class InAppGameMissionData
{
	[SerializeField]
	public int stageId;

	[SerializeField]
	public uint missionId;

	[SerializeField]
	public List<int> enemySetIds = new List<int>();

	public InAppGameMissionData()
	{
	}

	public InAppGameMissionData(InAppGameMissionDataAsset asset)
	{
		// Uses Unity's bool conversion for Objects, which is false for a null or destroyed asset.
		// stageId then stays 0.
		if (asset.stageDataAsset)
		{
			this.stageId = asset.stageDataAsset.data.id;
		}
		this.missionId = asset.missionId;
		this.enemySetIds.Clear();
		int i = 0;
		int count = asset.mapDataList.Count;
		// Takes the first entry of each map's enemySetList, in map order. A map with an empty
		// enemySetList throws.
		while (i < count)
		{
			this.enemySetIds.Add(asset.mapDataList[i].mapInfo.enemySetList[0].enemySetId);
			i++;
		}
	}
}
