using System;

// The reward a beaten tower boss grants the team: a kind, how many turns it lasts and its value
// (a rate, an amount, or for ImmuneDebuff a mask of ImmuneType bits).
[Serializable]
public class BossBoost
{
	public enum BoostType
	{
		None,
		NoUseChakra,
		HealHp,
		ImmuneDebuff,
		DoubleHealChakra,
		MultiplyDamage,
		Barrier,
		FullHeal,
		FullChakra,
	}

	public enum ImmuneType
	{
		AtkDown,
		Slip,
		HealBind,
		Bind,
		SkillBind,
		ChangeBind,
		ChakraBind,
		SpeedDown,
		InvertHeal,
		RestrictAttack,
		RestrictArea,
	}

	public BoostType boostType;
	public int boostTurn;
	public int boostParam1;

	public BossBoost Clone()
	{
		return (BossBoost)MemberwiseClone();
	}

	// Boosts that run out after their turns; the others last (heals on arrival at a map, or
	// granted at once).
	public bool IsBoostTypeAtTurn()
	{
		switch (boostType)
		{
		case BoostType.NoUseChakra:
		case BoostType.ImmuneDebuff:
		case BoostType.DoubleHealChakra:
		case BoostType.MultiplyDamage:
		case BoostType.Barrier:
			return true;
		default:
			return false;
		}
	}

	public static int GetImmuneMask(params ImmuneType[] types)
	{
		int mask = 0;
		foreach (ImmuneType t in types)
		{
			mask |= 1 << (int)t;
		}
		return mask;
	}
}
