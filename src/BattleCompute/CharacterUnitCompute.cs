using System.Linq;
using UnityEngine;
using BattleScript;

namespace BattleCompute
{
	// The compiled effect of one attack (normal attack, skill or secret): its scripts and the
	// damage, heal and buff computation from an attacker onto one target.
	public class CharacterUnitCompute
	{
		public const BuffType NoBuff = (BuffType)(-1);
		public const float AdvantageRate = 1.5f;
		public const float DisadvantageRate = 0.5f;
		public const float CriticalChance = 0.1f;
		public const float CriticalRate = 1.5f;

		// What one script entry adds to a target: a buff and the value slot that holds its rank or
		// value (-1: none), and the share of the target's evasion it ignores.
		public class DamageInfo
		{
			public BuffType buffType = NoBuff;
			public int buffSlot = -1;
			public bool expand;
			public float scapeGoatIgnore;
		}

		// The summed strength of an attack's scripts.
		public class DamageStatus
		{
			public float rate;
			public bool isDamage;
			public int heal;
			public int chakra;
		}

		readonly Skill skill;
		readonly Param param;
		readonly CharacterBase.UseAttackType atkType;

		public CharacterUnitCompute(Skill skill, CharacterBase.UseAttackType atkType)
		{
			this.skill = skill;
			this.atkType = atkType;
			param = new Param(skill != null ? skill.script : null);
		}

		public CharacterBase.UseAttackType attackType { get { return atkType; } }

		public Param scripts { get { return param; } }

		public bool isExCounter()
		{
			return param.Any(ds => 0 < ds.getExCounter);
		}

		// A support attack only heals or buffs and targets friends.
		public bool isSupport
		{
			get { return atkType != CharacterBase.UseAttackType.Attack && param.Any() && param.All(ds => ds.support); }
		}

		public DamageStatus GetStatus(ICalculateObject target)
		{
			DamageStatus status = new DamageStatus();
			foreach (DetailScript ds in param)
			{
				ds.CalculateStatus(target, skill, status);
			}
			if (!status.isDamage && atkType == CharacterBase.UseAttackType.Attack)
			{
				status.rate = 1f;
				status.isDamage = true;
			}
			return status;
		}

		public static float GetAttributeRate(int attackAttr, int defendAttr)
		{
			if (attackAttr <= 0 || defendAttr <= 0)
				return 1f;
			if (defendAttr == attackAttr % 5 + 1)
				return AdvantageRate;
			if (attackAttr == defendAttr % 5 + 1)
				return DisadvantageRate;
			return 1f;
		}

		// Computes this attack from attacker onto target into target.computeResult; the result takes
		// effect on ComputeCommit.
		public void Compute(ICalculateObject attacker, ICalculateObject target)
		{
			ComputeResult result = target.computeResult;
			result.attacker = attacker;
			DamageStatus status = GetStatus(target);
			float ignoreEvade = 0f;

			foreach (DetailScript ds in param)
			{
				DamageInfo info = new DamageInfo();
				if (!ds.CalculateInfo(target, info))
					continue;
				ignoreEvade += info.scapeGoatIgnore;
				// Support buffs go to friends, debuffs to foes.
				if (info.buffType == NoBuff || ds.support != (attacker.isEnemy == target.isEnemy))
					continue;
				float value = info.buffSlot < 0 ? 1f : ds.Rate(info.buffSlot);
				int turn = Mathf.Max(1, ds.Fix(ds.isTurnIndex));
				if (BuffStatus.IsDebuffType(info.buffType))
				{
					// A debuff lands unless the target resists it (1 or more is immunity).
					float resist = target.buff.GetResist(info.buffType);
					if (target.passive != null && target.passive.resist != null)
						resist += target.passive.resist[(int)info.buffType];
					// The team's boss boost makes it immune to the debuffs in its mask.
					BossBoost.ImmuneType immune;
					if (Random.value < resist || target.bossBoost != null && System.Enum.TryParse(info.buffType.ToString(), out immune) && target.bossBoost.IsImmuneDebuff(immune))
					{
						result.resisted++;
						continue;
					}
				}
				target.buff.AddCurrent(info.buffType, value, turn);
				result.buffs++;
			}

			result.heal += status.heal;
			result.chakra += status.chakra;
			if (!status.isDamage)
				return;

			if (atkType == CharacterBase.UseAttackType.Attack ? target.buff.GetBuff(BuffType.InvalidateAtk).isActive : target.buff.GetBuff(BuffType.InvalidateSklScrt).isActive)
			{
				result.hits++;
				return;
			}
			float evade = (target.passive != null ? target.passive.scapeGoat : 0f) - (attacker.passive != null ? attacker.passive.scapeGoatSensor : 0f) - ignoreEvade;
			if (0f < evade && Random.value < evade)
			{
				result.miss++;
				return;
			}

			float damage = (attacker.power + attacker.atkRise) * attacker.atkRate * status.rate;
			float attr = GetAttributeRate(attacker.attribute, target.attribute);
			if (1f < attr)
				attr *= Mathf.Max(1f, attacker.buff.GetBuff(BuffType.AdvantageUp).getFloat);
			damage *= attr;
			if (1 <= target.attribute && target.attribute <= 5)
				damage *= Mathf.Max(1f, attacker.buff.GetBuff(BuffType.AttrKiller1 + (target.attribute - 1)).getFloat);
			if (attacker.passive != null)
				damage *= 1f + attacker.passive.GetDmgBoostValue(atkType);
			float critical = CriticalChance * (attacker.passive != null ? attacker.passive.criticalRise : 1f) * Mathf.Max(1f, attacker.buff.GetBuff(BuffType.CriticalRise).getFloat);
			if (Random.value < critical)
			{
				damage *= CriticalRate * attacker.criticalDamage * Mathf.Max(1f, attacker.buff.GetBuff(BuffType.CriticalDamageUp).getFloat);
				result.critical = true;
			}
			if (attacker.bossBoost != null)
				damage *= attacker.bossBoost.GetMultiplyDamage();
			damage *= target.defRate;
			if (target.passive != null)
				damage *= target.passive.relief;
			result.damage += Mathf.Max(1, Mathf.RoundToInt(damage) - target.def);
			result.hits++;
		}
	}
}
