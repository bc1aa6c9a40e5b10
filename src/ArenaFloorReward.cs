/*
 * Holds what one arena floor gives, as serialized counts and ids; ArenaRankingReward extends it
 * with ranking ranges, and ArenaList holds lists of both.
 */
using System;
using System.Collections.Generic;

// What reaching an arena floor gives.
[Serializable]
public class ArenaFloorReward
{
	public int floor;
	public int jewel;
	public int coin;
	public int fp;
	public int gemNormal;
	public int gemRare;
	public int gemSpecial;
	public uint g_ticket_id;
	public uint g_ticket_num;
	public uint gem_limited_id;
	public uint gem_limited_num;
	public uint lottery_id;
	public uint lottery_num;
	public RewardCommon.Unit[] units = new RewardCommon.Unit[0];
}
