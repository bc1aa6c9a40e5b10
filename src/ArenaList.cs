using System;
using System.Collections.Generic;

// One arena season with its floor points, floor rewards and ranking rewards (pvpdata/pvplist.json).
[Serializable]
public class ArenaList
{
	[Serializable]
	public class ArenaPoint
	{
		public int floor;
		public int apt;
	}

	public ArenaData arenaData = new ArenaData();
	public List<ArenaPoint> arenaPoints = new List<ArenaPoint>();
	public List<ArenaFloorReward> arenaFloorRewards = new List<ArenaFloorReward>();
	public List<ArenaRankingReward> arenaRankingRewards = new List<ArenaRankingReward>();
}
