using System;
using System.Collections.Generic;
using UnityEngine;

// A unit's battle values as the player's character has them: the level's values, raised by the
// plus values grown into it (plus_d life, plus_a attack) and by each ability level it unlocked.
public static class UnitBase
{
	// Each unlocked ability level adds this much percent.
	const int AbilityPercent = 2;

	static int WithAbility(int value, Net.CharaData chara)
	{
		return chara == null ? value : value + value * AbilityPercent * (int)chara.ability_count / 100;
	}

	public static int GetHpWithPlusAndAbility(Unit unit, uint level, Net.CharaData chara)
	{
		if (unit == null)
		{
			return 0;
		}
		return WithAbility(unit.GetHp(level), chara) + (chara == null ? 0 : (int)chara.plus_d);
	}

	public static int GetAtkWithPlusAndAbility(Unit unit, uint level, Net.CharaData chara)
	{
		if (unit == null)
		{
			return 0;
		}
		return WithAbility(unit.GetAtk(level), chara) + (chara == null ? 0 : (int)chara.plus_a);
	}
}
