/*
 * Lists hit categories as plain int values counted from 0 in order.
 */
using UnityEngine;
using static GameManager;
using BattleCompute;

namespace BattleScript
{
	public enum ComHitType
	{
		Strengthen,
		Heal,
		Damage,
		SpecialDamage,
		Killer,
		Dispel,
		BadStatus,
		BadAttack,

		Chain,
		Gimmick,
		Change,

		None,
		/// <summary>
		/// Max is last, so its value is 12, the number of members before it; adding a member before
		/// it raises that value.
		/// </summary>
		Max,
	}
}
