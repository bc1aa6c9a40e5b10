using System;
using System.Collections.Generic;
using UnityEngine;

// An arena team of the player: its three members by chara_no.
[Serializable]
public class CharaTeamPvPData
{
	public uint team_no;
	public ulong member1_chara_no;
	public ulong member2_chara_no;
	public ulong member3_chara_no;
}
