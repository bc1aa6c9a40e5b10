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
	public uint circleNormalId;
	public uint skillId;
	public uint buddySkillId;
	public uint fieldSkillId;
	public uint[] connectSkills = new uint[0];
	public uint evoId;
	public uint maxLevel;
	public uint exLimitMax;
	public uint exLimitLevel;
	public bool degMix;
	public int hp;
	public int attack;
	public int speed;
	public int cost;

	// The level cap: the base cap, raised by exLimitLevel for each of the given grades
	// (all grades when none is given).
	public uint GetMaxLevel(int exLimitCount = -1)
	{
		uint count = exLimitCount < 0 ? exLimitMax : (uint)exLimitCount;
		return maxLevel + exLimitLevel * Math.Min(count, exLimitMax);
	}

	public bool IsExLimitEnabled()
	{
		return exLimitMax > 0 && exLimitLevel > 0;
	}

	public bool IsDegMixEnabled()
	{
		return degMix;
	}
}
