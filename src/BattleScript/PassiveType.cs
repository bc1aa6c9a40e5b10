/*
 * Bit flags for passive sources; Full is 0xff, which sets all eight low bits.
 */
using UnityEngine;

namespace BattleScript
{
	public enum PassiveType
	{
		None		= 0,
		Field		= 1 << 0,
		Buddy		= 1 << 1,
		Ability		= 1 << 2,
		Connect		= 1 << 3,
		Full		= 0xff,
	}
}
