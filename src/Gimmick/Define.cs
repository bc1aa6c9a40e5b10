/*
 * Holds the gimmick effect kinds and the sides a gimmick can target.
 */
using System;
using UnityEngine;
using static GameManager;

namespace Gimmick
{
	/// <summary>
	/// Implicit values run from Poison at 0 to RandomDebuff at 14, so inserting a member renumbers
	/// every member after it.
	/// </summary>
	public enum Type
	{
		Poison,
		ChakraDmg,
		ChangeBind,
		Bind,
		Damage,
		Heal,
		AttrBoost,
		Invalid,
		Barrier,
		ScapeGoat,
		ChakraHeal,

		ResetDebuff,
		RandomBuff,
		DamageReduce,
		RandomDebuff,
	}

	/// <summary>
	/// Defender is 0, Attacker is 1 and All is 2.
	/// </summary>
	public enum Target
	{
		Defender,
		Attacker,
		All,
	}
}
