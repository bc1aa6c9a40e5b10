/*
 * Lists every battle script effect as one int enum, grouped by blank lines into related families.
 * Examples are the bad-status kinds with their Reset, Attack, AddRes and Res variants, the sensors
 * and killers, the chain effects, the map gimmicks, the boosts and the speed effects. No member
 * has an explicit value, so Attack is 0 and each later member is one more than the one before.
 */
using UnityEngine;
using static GameManager;
using BattleCompute;

namespace BattleScript
{
	public enum ScriptType
	{
		/// <summary>
		/// Because every value comes from its position, inserting, removing or reordering a member
		/// shifts the number of every member after it. Any number stored or sent elsewhere would
		/// then name a different effect, so new members are safest appended after RandomAttribute.
		/// </summary>
		Attack,
		AbsAttack,
		FixAttack,
		PercentAttack,
		Heal,
		SetLife,
		ChakraHeal,
		ChakraDamage,
		AtkUp,
		Protect,
		Barrier,

		AddScapeGoat,
		AtkDown,
		Slip,
		HealBind,
		Bind,
		ShareBind,
		SkillBind,
		ChangeBind,
		ChakraBind,
		AtkUpReset,
		ProtectReset,
		BarrierReset,
		AllUpReset,
		AtkDownReset,
		SlipReset,
		HealBindReset,
		BindReset,
		SkillBindReset,
		ChangeBindReset,
		ChakraBindReset,
		AllDownReset,
		AtkDownAttack,
		SlipAttack,
		HealBindAttack,
		BindAttack,
		SkillBindAttack,
		ChangeBindAttack,
		ChakraBindAttack,
		AddResAtkDown,
		AddResSlip,
		AddResHealBind,
		AddResBind,
		AddResSkillBind,
		AddResChangeBind,
		AddResChakraBind,
		ResAtkDown,
		ResSlip,
		ResHealBind,
		ResBind,
		ResSkillBind,
		ResChangeBind,
		ResChakraBind,
		AttackCounter,
		ScapeGoat,

		AttackCounterSensor,
		ScapeGoatSensor,
		ProtectSensor,
		ProtectSensorAttack,
		AtkRise,
		CriticalRise,
		TurnInc,
		TurnIncSkill,
		TurnIncSecret,
		StartUpChakra,
		StartUpChakraSolo,
		StartUpChakraPvP,
		AtkFall,
		CriticalFall,
		TurnDec,
		HpRise,
		ChakraRise,
		Relief,
		AttrRelief,
		InvalidateAtk,
		InvalidateSklScrt,
		AtkDownKiller,
		SlipKiller,
		HealBindKiller,
		BindKiller,
		SkillBindKiller,
		ChangeBindKiller,
		ChakraBindKiller,
		DebuffKiller,
		AtkDownRiseUp,
		SlipRiseUp,
		HealBindRiseUp,
		BindRiseUp,
		SkillBindRiseUp,
		Absorption,

		NextMapHeal,
		NextMapChakra,
		NextMapDispel,
		AttrAbs,
		AttrCounter,
		NoAttrAttack,
		BarrierPass,
		BarrierBreak,

		ChainAtkUp,
		ChainCritical,
		ChainHeal,
		ChainChakraHeal,
		ChainAbsorption,
		ChainNoAttrAttack,

		ChainAtkDown,
		ChainSlip,
		ChainHealBind,
		ChainBind,
		ChainSkillBind,
		ChainChangeBind,
		ChainChakraBind,
		Instead,
		Status,
		CircleChange,

		AttrKiller,
		CounterSkill,
		AttackLink,

		//マップギミック
		GimmickPoison,
		/// <summary>
		/// This map gimmick group begins with GimmickPoison just above and runs through
		/// GimmickInvalid; Gimmick.Type in the Gimmick namespace lists its own members separately,
		/// with their own numbering.
		/// </summary>
		GimmickChakraDmg,
		GimmickDamage,
		GimmickHeal,
		GimmickAttrBoost,
		GimmickBarrier,
		GimmickScapeGoat,
		GimmickChakraHeal,
		GimmickChangeBind,
		GimmickBind,
		GimmickInvalid,

		HealBoost,
		SkillHealBoost,
		SecretHealBoost,
		DmgBoost,
		SkillDmgBoost,
		SecretDmgBoost,
		ProbBoost,
		SkillProbBoost,
		SecretProbBoost,
		ChangeTargetSkill,
		ChangeTargetSecret,
		ChangeConsumeSkill,
		ChangeConsumeSecret,
		GimmickBurst,
		BlowInvalid,
		FollowInvalid,

		SpeedUp,
		SpeedDown,
		SpeedDownAttack,
		SpeedRise,
		SpeedFall,

		DamagedChakraHeal,
		TurnHeal,
		ForcedChangeBuddy,
		IgnoreGimmick,
		IgnoreGimmickPoison,
		IgnoreGimmickChakraDmg,
		LineBack,
		FirstAtkUp,
		AtkUpHPLessThan,
		SpdUpHPLessThan,
		BuildUp,

		DefeatedHeal,
		DefeatedFrontHeal,
		DefeatedDamage,
		DefeatedBuildUp,
		TypeKiller,
		AddRelief,
		ChainAtkUpBuff,
		IgnoreRelief,
		AdvantageUp,
		DisadvantageUp,
		AddAttrKiller,

		ChangeAttribute,
		ProbChakraHeal,
		AttackedChakraHeal,
		ResSpeedDown,
		AddResSpeedDown,
		BadConditionAtkRise,
		InvertHeal,
		ResInvertHeal,
		AddResInvertHeal,
		RestrictAttack,
		ResRestrictAttack,
		AddResRestrictAttack,
		RestrictArea,
		ResRestrictArea,
		AddResRestrictArea,

		AddCriticalRise,
		CriticalDamageUp,
		AddCriticalDamageUp,

		RandomAttribute,
	}
}
