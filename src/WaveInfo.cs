using System;
using System.Collections.Generic;
using UnityEngine;

// One wave of an enemy set: its enemies, their levels and their places on the map (cells).
[Serializable]
public class WaveInfo
{
	[Serializable]
	public class Enemy
	{
		public uint charaId;
		public int level = 1;
		public int x;
		public int y;
		public int bossId;
	}

	public List<Enemy> enemyList = new List<Enemy>();

	public WaveInfo Clone()
	{
		WaveInfo clone = new WaveInfo();
		foreach (Enemy e in enemyList)
		{
			clone.enemyList.Add(new Enemy { charaId = e.charaId, level = e.level, x = e.x, y = e.y, bossId = e.bossId });
		}
		return clone;
	}
}
