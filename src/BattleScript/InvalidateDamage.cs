/*
 * Defines two passive scripts that make damage from one group of attacks zero for a number of
 * turns. One covers normal attacks, and the other covers skill and secret attacks. Both write a
 * buff type with slot -1 into DamageInfo. They take a single parameter, the turn count, which is
 * placeholder {0}.
 */
using UnityEngine;

namespace BattleScript
{
	public class Script_InvalidateAtk : ScriptType_Strengthen
	{
		public override ScriptType type { get { return ScriptType.InvalidateAtk; } }

		// 固定
		public override PassiveType passiveMask { get { return PassiveType.Full; } }

		// テキスト排除
		public override string RegexFormat(PassiveType type)
		{
			// The inner alternation accepts both "ダメージ無効" and "ダメージを無効". {0} is left as a
			// placeholder for the turn count.
			return "^(?=.*通常)(?=.*(ダメージ無効|ダメージを無効))(?=.*{0}ターン)";
		}

		// セットしたい情報
		public override bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info)
		{
			info.buffType = BattleCompute.BuffType.InvalidateAtk;
			// Uses slot -1, like the random attribute change, rather than the slot 0 used by the
			// rank-up buffs.
			info.buffSlot = -1;
			return true;
		}

		// パラメータから台詞作る
		public override string DumpFormat() { return "通常攻撃のダメージを{0}ターンの間０にする"; }

		// ターンが何番目のパラメータか
		public override int isTurnIndex { get { return 0; } }

		// 口上に必要なパラメータ数
		public override int requiredValueCnt { get { return 1; } }
	}
}

namespace BattleScript
{
	public class Script_InvalidateSklScrt : ScriptType_Strengthen
	{
		public override ScriptType type { get { return ScriptType.InvalidateSklScrt; } }

		// 固定
		public override PassiveType passiveMask { get { return PassiveType.Full; } }

		// テキスト排除
		public override string RegexFormat(PassiveType type)
		{
			// Requires both "忍術" and "奥義" in the text, unlike the normal-attack version, which
			// requires "通常".
			return "^(?=.*忍術)(?=.*奥義)(?=.*(ダメージ無効|ダメージを無効))(?=.*{0}ターン)";
		}

		// セットしたい情報
		public override bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info)
		{
			info.buffType = BattleCompute.BuffType.InvalidateSklScrt;
			info.buffSlot = -1;
			return true;
		}

		// パラメータから台詞作る
		public override string DumpFormat() { return "忍術、奥義のダメージを{0}ターンの間０にする"; }

		// ターンが何番目のパラメータか
		public override int isTurnIndex { get { return 0; } }

		// 口上に必要なパラメータ数
		public override int requiredValueCnt { get { return 1; } }
	}
}
