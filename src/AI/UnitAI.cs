using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using AIThink;

namespace AI
{
	// Turn choice of an enemy, and of a player unit in auto mode: the strongest attack its chakra
	// pays for, aimed at the weakest foe in reach (a support skill aims at the most hurt friend).
	public static class UnitAI
	{
		public static Decision Think(CharacterUnit unit, IEnumerable<CharacterUnit> friends, IEnumerable<CharacterUnit> foes)
		{
			Decision d = new Decision();
			d.attackType = CharacterBase.UseAttackType.Attack;
			// Hurt units answer with their skill sooner.
			bool angry = unit.TakeReactive(AIPattern.AIReactiveType.Flag.Damaged);
			if (unit.CanUse(CharacterBase.UseAttackType.Secret))
				d.attackType = CharacterBase.UseAttackType.Secret;
			else if (unit.CanUse(CharacterBase.UseAttackType.Skill) && (unit.isPlayer || angry || unit.buff.isRestrictAttack() || Random.value < 0.5f))
				d.attackType = CharacterBase.UseAttackType.Skill;
			CharacterUnit.AttackParamInfo param = unit.GetParamInfo(d.attackType);
			IEnumerable<CharacterUnit> side = param.targetType == BaseParamInfo.Target.Enemy ? foes : friends;
			List<CharacterUnit> alive = side.Where(u => u && u.isAlive).ToList();
			if (alive.Count == 0)
			{
				d.point = unit.mapPosition;
				return d;
			}
			if (param.targetType == BaseParamInfo.Target.Enemy)
				d.target = alive.OrderBy(u => u.hp).ThenBy(u => (u.mapPosition - unit.mapPosition).sqrMagnitude).First();
			else
				d.target = alive.OrderBy(u => u.maxHp == 0 ? 1f : (float)u.hp / u.maxHp).First();
			d.point = d.target.mapPosition;
			return d;
		}
	}
}
