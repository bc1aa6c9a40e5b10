// One unit the player owns (u_chara row), as the server sends it.
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	public class CharaData
	{
		public ulong chara_no;
		public uint chara_id;
		public uint chara_level;
		public uint skill_level;
		public uint ability_count;
		public uint exlimit_count;
		public uint luck;
		public uint grade;
		public uint chara_exp;
		public uint plus_a;
		public uint plus_d;
		public uint plus_s;
		public byte favorite_flag;

		public CharaData()
		{
		}

		// A unit as another player shows it: an arena opponent's leader.
		public CharaData(PvPOopponentData data)
		{
			// Only the ten stats are copied. chara_no, chara_exp and favorite_flag stay 0, since
			// the unit is not one the player owns.
			Set(data.chara_id, data.chara_level, data.skill_level, data.ability_count, data.exlimit_count, data.luck, data.grade, data.plus_a, data.plus_d, data.plus_s);
		}

		public CharaData(PvPMemberCharaData data)
		{
			Set(data.chara_id, data.chara_level, data.skill_level, data.ability_count, data.exlimit_count, data.luck, data.grade, data.plus_a, data.plus_d, data.plus_s);
		}

		// A friend's support unit.
		public CharaData(FriendData data)
		{
			// Friend data carries no grade, so grade is set to 0.
			Set(data.chara_id, data.chara_level, data.skill_level, data.ability_count, data.exlimit_count, data.luck, 0, data.plus_a, data.plus_d, data.plus_s);
		}

		/// <summary>
		/// All ten parameters are uint, so arguments passed in the wrong order still compile. The
		/// order is id, level, skill, ability, exlimit, luck, grade, a, d, s.
		/// </summary>
		void Set(uint id, uint level, uint skill, uint ability, uint exlimit, uint luck, uint grade, uint a, uint d, uint s)
		{
			chara_id = id;
			chara_level = level;
			skill_level = skill;
			ability_count = ability;
			exlimit_count = exlimit;
			this.luck = luck;
			this.grade = grade;
			plus_a = a;
			plus_d = d;
			plus_s = s;
		}

		/// <summary>
		/// Copies every field, chara_no included, so the copy still names the same owned unit. It
		/// can be edited without changing the original.
		/// </summary>
		public CharaData(CharaData other)
		{
			chara_no = other.chara_no;
			chara_id = other.chara_id;
			chara_level = other.chara_level;
			skill_level = other.skill_level;
			ability_count = other.ability_count;
			exlimit_count = other.exlimit_count;
			luck = other.luck;
			grade = other.grade;
			chara_exp = other.chara_exp;
			plus_a = other.plus_a;
			plus_d = other.plus_d;
			plus_s = other.plus_s;
			favorite_flag = other.favorite_flag;
		}

		// A copy of the whole unit (not written to JSON).
		[System.Runtime.Serialization.IgnoreDataMember]
		public CharaData Clone
		{
			get { return new CharaData(this); }
		}

		/// <summary>
		/// A unit made from its master id alone, as MixMaterialBoard does for a pick whose chara_no
		/// is 0. Level and skill level start at 1; every other stat stays 0.
		/// </summary>
		public CharaData(uint chara_id)
		{
			this.chara_id = chara_id;
			chara_level = 1;
			skill_level = 1;
		}
	}
}
