namespace BattleCompute
{
	// Kinds of timed buffs and debuffs a unit can carry. Values index BuffStatus slots and the
	// PassiveStatus resist array, so new kinds go at the end.
	public enum BuffType
	{
		AtkUp,
		Protect,
		Barrier,
		ScapeGoat,
		AtkDown,
		Slip,
		HealBind,
		Bind,
		SkillBind,
		ChangeBind,
		ChakraBind,
		SpeedUp,
		SpeedDown,
		InvertHeal,
		RestrictAttack,
		RestrictArea,
		ResAtkDown,
		ResSlip,
		ResHealBind,
		ResBind,
		ResSkillBind,
		ResChangeBind,
		ResChakraBind,
		ResSpeedDown,
		ResInvertHeal,
		ResRestrictAttack,
		ResRestrictArea,
		InvalidateAtk,
		InvalidateSklScrt,
		ChangeAttribute,
		CriticalRise,
		CriticalDamageUp,
		AdvantageUp,
		AttrKiller1,
		AttrKiller2,
		AttrKiller3,
		AttrKiller4,
		AttrKiller5,
	}

	public interface IBuff
	{
		BuffType buffType { get; }
		// The debuff this buff resists; equal to buffType for a buff that resists nothing.
		BuffType resist { get; }
		bool isActive { get; }
		bool isDebuff { get; }
		int turn { get; }
		int rank { get; }
		float getFloat { get; }
		int getInt { get; }
	}
}
