using System;
using System.Collections.Generic;
using UnityEngine;

// One wave of an enemy set: its enemies and their places.
[Serializable]
public class WaveInfo
{
	[Serializable]
	public class Enemy
	{
		public uint unitId;
		public int level = 1;
		public int x;
		public int y;
		public bool isBoss;
	}

	public List<Enemy> enemies = new List<Enemy>();

	public WaveInfo Clone()
	{
		WaveInfo clone = new WaveInfo();
		foreach (Enemy e in enemies)
		{
			clone.enemies.Add(new Enemy { unitId = e.unitId, level = e.level, x = e.x, y = e.y, isBoss = e.isBoss });
		}
		return clone;
	}
}
