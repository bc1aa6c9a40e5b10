/*
 * Defines passives that lengthen the turns of effects granted by skills, secret arts, or both.
 * Each adds Fix(0) to its own PassiveStatus counter: turn, skill_turn or secret_turn. The regexes
 * differ only in which keywords they require.
 */
using UnityEngine;

namespace BattleScript
{
	public class Script_TurnInc : ScriptType_Strengthen
	{
		public override ScriptType type { get { return ScriptType.TurnInc; } }

		// 固定
		public override PassiveType passiveMask { get { return PassiveType.Full; } }

		// テキスト排除
		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*忍術|奥義)(?=.*付与効果)(?=.*{0}ターン)(?=.*延長)";
		}

		// サーバからの催促
		public override void PassiveUpdate(PassiveType type, PassiveStatus passive)
		{
			// Additive across scripts: two scripts of 1 add 2 turns.
			passive.turn += Fix(0);
		}

		// パラメータから台詞作る
		public override string DumpFormat() { return "ターン値を{0}追加する"; }

		// 口上に必要なパラメータ数
		public override int requiredValueCnt { get { return 1; } }
	}

	public class Script_TurnIncSkill : ScriptType_Strengthen
	{
		public override ScriptType type { get { return ScriptType.TurnIncSkill; } }

		// 固定
		public override PassiveType passiveMask { get { return PassiveType.Full; } }

		// テキスト排除
		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*忍術)(?=.*付与効果)(?=.*{0}ターン)(?=.*延長)";
		}

		// サーバからの催促
		public override void PassiveUpdate(PassiveType type, PassiveStatus passive)
		{
			// Goes to skill_turn, separate from the shared turn counter, so skill-only extensions
			// are tracked on their own.
			passive.skill_turn += Fix(0);
		}

		// パラメータから台詞作る
		public override string DumpFormat() { return "ターン値を{0}追加する"; }

		// 口上に必要なパラメータ数
		public override int requiredValueCnt { get { return 1; } }
	}

	public class Script_TurnIncSecret : ScriptType_Strengthen
	{
		public override ScriptType type { get { return ScriptType.TurnIncSecret; } }

		// 固定
		public override PassiveType passiveMask { get { return PassiveType.Full; } }

		// テキスト排除
		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*奥義)(?=.*付与効果)(?=.*{0}ターン)(?=.*延長)";
		}

		// サーバからの催促
		public override void PassiveUpdate(PassiveType type, PassiveStatus passive)
		{
			// Goes to secret_turn, separate from the shared and skill-only counters.
			passive.secret_turn += Fix(0);
		}

		// パラメータから台詞作る
		public override string DumpFormat() { return "ターン値を{0}追加する"; }

		// 口上に必要なパラメータ数
		public override int requiredValueCnt { get { return 1; } }
	}
}
