/*
 * Keeps a six-member team as separate fields and converts to and from an array whose indexes 0 to
 * 5 map to member1 to member6.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// A mission team of the player: its members by chara_no and place.
[Serializable]
public class CharaTeamMissionData
{
	public uint team_no;
	public ulong member1_chara_no;
	public ulong member2_chara_no;
	public ulong member3_chara_no;
	public ulong member4_chara_no;
	public ulong member5_chara_no;
	public ulong member6_chara_no;

	public ulong[] GetMembers()
	{
		return new ulong[] { member1_chara_no, member2_chara_no, member3_chara_no, member4_chara_no, member5_chara_no, member6_chara_no };
	}

	/// <summary>
	/// m needs at least six entries, and any beyond m[5] are ignored.
	/// </summary>
	public void SetMembers(ulong[] m)
	{
		member1_chara_no = m[0];
		member2_chara_no = m[1];
		member3_chara_no = m[2];
		member4_chara_no = m[3];
		member5_chara_no = m[4];
		member6_chara_no = m[5];
	}
}
