/*
 * Describes what a battle calculation can read from a participant: computed results, buffs,
 * passive and boss-boost data, attributes, rates and stats. It also exposes position, side flags
 * and hooks to commit results, check life and report. Nearly every member is read-only; push can
 * be read and written, and lineBack can only be written.
 */
using UnityEngine;
using BattleScript;

namespace BattleCompute
{
	public interface ICalculateObject
	{
		ComputeResult computeResult { get; }
		BuffStatus buff { get; }
		AbilityBuff ability { get; }
		ConnectBuff[] connectBuff { get; }
		PassiveStatus passive { get; }
		BossBoostData bossBoost { get; }

		int attribute { get; }
		int attribute2 { get; }
		uint[] charaTypes { get; }

		float chainRate { get; }
		float followRate { get; }
		int getCurrentExId { get; }

		Vector2 push { get; set; }

		bool isAttacker { get; }
		bool isDefender { get; }
		bool isEnemy { get; }
		bool isPlayer { get; }
		bool isBossParts { get; }

		int hp { get; }
		int power { get; }
		int def { get; }
		int atkRise { get; }
		float atkRate { get; }
		float defRate { get; }
		float riseRate { get; }
		int lineBack { set; }
		float criticalDamage { get; }

		bool ComputeCommit();

		void CheckAlive();

		/// <summary>
		/// The id is passed by ref, so the implementation can read and change the caller's counter.
		/// </summary>
		void CalculateReport( ref uint id );

		bool IsExAtkUp();

		float GetExAtkUp();

		float getOtherAttackRate { get; }

		Vector2 mapPosition { get; }

		GameBattle.GameUtility.IModuleAccessor getModule { get; }

		void AddReactiveType( AIPattern.AIReactiveType.Flag flag );
	}
}
