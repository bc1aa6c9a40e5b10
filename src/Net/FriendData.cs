// Another player as the friend, support and ranking lists show him.
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	public class FriendData
	{
		public ulong player_id;
		public string public_id = string.Empty;
		public string player_name;
		public uint player_rank;
		public uint chara_id;
		public uint chara_level;
		public uint skill_level;
		public uint ability_count;
		public uint exlimit_count;
		public uint luck;
		public uint add_friend_point;
		public uint plus_a;
		public uint plus_d;
		public uint plus_s;
		public byte friend_status;
		public byte favorite_flag;
		public DateTime last_access_date;
		public uint rtpvp2_ranking;
		public uint rtpvp2_ranking_pt;
		public uint rtpvp2_title_id;
		public uint rtpvp2_frame_id;
		public CharaData[] charas;
		// A partner support run by the game's operators.
		public bool isManagementSupport;

		public FriendData()
		{
		}

		// A league opponent known only by name and leader (a CPU or friend-battle opponent).
		public FriendData(string player_name, CharaData leader)
		{
			this.player_name = player_name;
			if (leader != null)
			{
				chara_id = leader.chara_id;
				chara_level = leader.chara_level;
				skill_level = leader.skill_level;
				luck = leader.luck;
			}
		}
	}
}
