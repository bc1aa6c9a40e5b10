using System;
using System.Collections.Generic;

// What reaching an arena floor gives.
[Serializable]
public class ArenaFloorReward
{
	public int floor;
	public uint jewel;
	public uint coin;
	public uint fp;
	public uint gemNormal;
	public uint gemRare;
	public uint gemSpecial;
	public uint g_ticket_id;
	public uint g_ticket_num;
	public uint gem_limited_id;
	public uint gem_limited_num;
	public uint lottery_id;
	public uint lottery_num;
	public uint[] units = new uint[0];
}
