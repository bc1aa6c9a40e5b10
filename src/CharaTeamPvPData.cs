using System;
using System.Collections.Generic;
using UnityEngine;

namespace Net
{
	// An arena team of the player: its three members by chara_no (u_chara_team_pvp).
	[Serializable]
	public class CharaTeamPvPData
	{
		public uint team_no;
		public ulong member1_chara_no;
		public ulong member2_chara_no;
		public ulong member3_chara_no;

		public ulong[] GetMembers()
		{
			return new ulong[] { member1_chara_no, member2_chara_no, member3_chara_no };
		}

		public void SetMembers(ulong[] m)
		{
			member1_chara_no = m[0];
			member2_chara_no = m[1];
			member3_chara_no = m[2];
		}
	}
}
