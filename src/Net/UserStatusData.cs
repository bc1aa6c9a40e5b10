// The player's status (u_status): name, rank, jewels, stamina and the rest the header shows.
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	public class UserStatusData
	{
		public ulong player_id;
		public string public_id;
		public string player_name;
		public string comment;
		public uint player_rank;
		public uint exp;
		public uint coin;
		public uint friend_point;
		public uint stamina;
		public uint stamina_max;
		public uint pvp_energy;
		public uint pvp_energy_max;
		public uint chara_max;
		public uint friend_max;
		public uint stone_free;
		public uint stone_purchase;
		// Points of the point shops (nekobaa, trial, league).
		public uint nekobaa_point;
		public uint trial_point;
		public uint league_point;
		public uint stamina_recovery_time;
		public uint pvp_energy_recovery_time;
		public DateTime stamina_recovery_date;
		public DateTime pvp_energy_recovery_date;
	}
}
