using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AssetBundleResource;

// The maps of the mission being played: which map the team is on, its field and the enemies of
// the enemy set the server chose for it.
public class MapManager
{
	// How far an interrupted battle had come.
	[Serializable]
	public class MileStone
	{
		public uint missionId;
	}

	// One enemy to place on the current map.
	public class EnemyEntry
	{
		public Unit unit;
		public int level;
		public int bossId;
		public Vector2 position;
	}

	public MissionInfo missionInfo;
	public int mapIndex;
	public Map map;
	public readonly List<EnemyEntry> enemies = new List<EnemyEntry>();
	MapInfo mapInfo;
	EnemySetData enemySet;
	readonly Dictionary<BossBase.Camp, MapObjSort> bossObjs = new Dictionary<BossBase.Camp, MapObjSort>();

	ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

	public int currentMapId
	{
		get { return missionInfo != null && mapIndex < missionInfo.mapList.Count ? (int)missionInfo.mapList[mapIndex] : 0; }
	}

	public bool isLastMap
	{
		get { return missionInfo == null || missionInfo.mapCount <= mapIndex + 1; }
	}

	public IEnumerator StartUp(MissionInfo info)
	{
		missionInfo = info;
		yield return LoadMap(0);
	}

	// Loads map index's field data and the enemies of its enemy set.
	public IEnumerator LoadMap(int index)
	{
		mapIndex = index;
		enemies.Clear();
		if (!map)
		{
			GameManager gm = GameManager.instance;
			map = gm && gm.container && gm.container.map ? gm.container.map : new GameObject("Map").AddComponent<Map>();
		}
		mapInfo = null;
		enemySet = null;
		if (missionInfo == null || missionInfo.mapList.Count <= index)
			yield break;
		ABRManager abrm = SingleObject<ABRManager>.instance;
		yield return abrm.LoadMapInfo(missionInfo.mapList[index], m => mapInfo = m);
		// The server picks one of the map's enemy sets at the mission start.
		uint[] sets = ed.userInfo.enemySets;
		int enemySetId = 0;
		if (sets != null && index < sets.Length)
			enemySetId = (int)sets[index];
		else if (mapInfo != null && mapInfo.enemySetList.Count != 0)
			enemySetId = mapInfo.enemySetList[0].enemySetId;
		if (enemySetId == 0)
			yield break;
		yield return abrm.LoadEnemySetData(enemySetId, d => enemySet = d);
		if (enemySet == null || enemySet.enemySet.Count == 0)
			yield break;
		foreach (WaveInfo.Enemy e in enemySet.enemySet[0].enemyList)
		{
			Unit unit = ed.GetUnit(e.charaId);
			if (unit == null)
				continue;
			EnemyEntry entry = new EnemyEntry();
			entry.unit = unit;
			entry.level = e.level;
			entry.bossId = e.bossId;
			entry.position = GameManager.MapToAreaCenter(Map.ToPosition(new IVector2(e.x, e.y)));
			enemies.Add(entry);
		}
	}

	// The map object a boss of that side is drawn with; made once per side.
	public MapObjSort GetBossMapObj(BossBase.Camp camp, Transform parent)
	{
		MapObjSort mos;
		if (!bossObjs.TryGetValue(camp, out mos) || !mos)
		{
			mos = MapObjSort.Create("Boss" + camp, parent);
			mos.mapPosition = new Vector2(Map.CellSize * 3.5f, Map.CellSize * 2f);
			bossObjs[camp] = mos;
		}
		return mos;
	}
}
