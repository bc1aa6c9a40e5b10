using System;
using System.Collections.Generic;

// What a ranking range of an arena season gives; the global server has its own ranges.
[Serializable]
public class ArenaRankingReward : ArenaFloorReward
{
	public long rankingStart;
	public long rankingEnd;
	public long rankingStartGlobal;
	public long rankingEndGlobal;

	public long GetRankingStart(bool isGlobal)
	{
		return isGlobal ? rankingStartGlobal : rankingStart;
	}

	public long GetRankingEnd(bool isGlobal)
	{
		return isGlobal ? rankingEndGlobal : rankingEnd;
	}
}
