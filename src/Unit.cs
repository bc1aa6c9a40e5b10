using System;
using System.Collections.Generic;

// Master entry of a unit (a character card): name keys, attributes, rarity, growth and skills.
[Serializable]
public class Unit
{
	public uint id;
	public string langId = string.Empty;
	public string langId2 = string.Empty;
	public int rare;
	public int attr;
	public int attr2;
	public uint[] charaTypes = new uint[0];
	public int type;
	public int type3;
	public uint sameId;
	public uint albumId;
	public int cardImageId;
	// The background of the unit's card on the gasha screens.
	public int gashaBgImageId;
	public uint circleNormalId;
	public uint skillId;
	public uint sskillId;
	public uint buddySkillId;
	public uint fieldSkillId;
	public uint[] connectSkills = new uint[0];
	public string abilityScript = string.Empty;
	public uint evoId;
	public uint maxLevel;
	public uint exLimitMax;
	public uint exLimitLevel;
	public bool degMix;
	// Life and attack at level 1 and at the base level cap; levels between grow evenly, and
	// levels above the cap (ex-limit) keep the same step.
	public int hp;
	public int hpMax;
	public int attack;
	public int attackMax;
	public int speed;
	public int cost;

	// The level cap: the base cap, raised by exLimitLevel for each of the given grades
	// (all grades when none is given).
	public uint GetMaxLevel(uint exLimitCount)
	{
		return maxLevel + exLimitLevel * Math.Min(exLimitCount, exLimitMax);
	}

	public uint GetMaxLevel()
	{
		return GetMaxLevel(exLimitMax);
	}

	// The cap of the player's character: by the grades it broke.
	public uint GetMaxLevel(Net.CharaData chara)
	{
		return GetMaxLevel(chara == null ? 0 : chara.exlimit_count);
	}

	public int GetHp(uint level)
	{
		return Grow(hp, hpMax, level);
	}

	public int GetAtk(uint level)
	{
		return Grow(attack, attackMax, level);
	}

	int Grow(int min, int max, uint level)
	{
		if (maxLevel <= 1 || max <= min)
		{
			return min;
		}
		return min + (int)((long)(max - min) * (Math.Max(level, 1u) - 1) / (maxLevel - 1));
	}

	// The battle's connect skill: the first of the unit's connect skills.
	public uint connectSkillId
	{
		get { return connectSkills.Length > 0 ? connectSkills[0] : 0; }
	}

	public bool IsExLimitEnabled()
	{
		return exLimitMax > 0 && exLimitLevel > 0;
	}

	public bool IsDegMixEnabled
	{
		get { return degMix; }
	}

	// Units with no attack (material units) do not fight.
	public bool CanBattle
	{
		get { return attack > 0 || attackMax > 0; }
	}
}
