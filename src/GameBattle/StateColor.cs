/*
 * Bit flags for a unit's display state, one bit each from PauseLock at 1 to Blind at 128. They
 * combine with | and are tested with &, and all eight together make 255.
 */
using UnityEngine;
using BattleCompute;
using static GameBattle.GameUtility;
using static GameManager;
using BattleScript;
using MIROVIA;
using AIPattern;
using Gimmick;
using Net;

namespace GameBattle
{
	public enum StateColor
	{
		None				= 0,
		PauseLock			= 1 << 0,
		Target				= 1 << 1,
		Select				= 1 << 2,
		Translucent			= 1 << 3,
		StartUp				= 1 << 4,
		Shadow				= 1 << 5,
		Blow				= 1 << 6,
		Blind				= 1 << 7,
	}
}
