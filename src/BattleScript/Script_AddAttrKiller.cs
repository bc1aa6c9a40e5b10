/*
 * Defines the script that extends an attribute-killer buff. It takes three parameters: attribute
 * ID, rank and turns. The attribute ID is clamped to 1–5 and selects one of five AttrKiller buff
 * types, always written to slot 1. The rank becomes the percentage the description must contain.
 */
using UnityEngine;

namespace BattleScript
{
	public class Script_AddAttrKiller : ScriptType_Strengthen
	{
		public override ScriptType type { get { return ScriptType.AddAttrKiller; } }

		// テキスト排除
		public override string RegexFormat(PassiveType type)
		{
			// {2} stays literal as the turn placeholder, matching isTurnIndex 2. The killer
			// multiplier is shown as a bonus percentage: a rate of 1.5 gives 1.5 × 100 − 100 = 50.
			return "^(?=.*{2}ターン)" +
				string.Format("(?=.*{0}属性)(?=.*{1}%)", attrText,
				BattleCompute.BuffStatus.gGetAttrKillerRate(Fix(1)) * 100.0f - 100.0f);
		}

		// 属性IDの判定
		private int attrIdx { get { return Mathf.Clamp(Fix(0), 1, 5); } }

		// 属性のテキスト表現
		private string attrText { get { return string.Empty; } }

		// セットしたい情報
		public override bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info)
		{
			// attrIdx is clamped to 1–5, so one case always applies: Fix(0) of 0 selects
			// AttrKiller1, and 9 selects AttrKiller5.
			switch (attrIdx)
			{
			case 1: info.buffType = BattleCompute.BuffType.AttrKiller1; break;
			case 2: info.buffType = BattleCompute.BuffType.AttrKiller2; break;
			case 3: info.buffType = BattleCompute.BuffType.AttrKiller3; break;
			case 4: info.buffType = BattleCompute.BuffType.AttrKiller4; break;
			case 5: info.buffType = BattleCompute.BuffType.AttrKiller5; break;
			}
			// Slot 1 here, where the other rank-up buffs in these scripts use slot 0.
			info.buffSlot = 1;
			return true;
		}

		// パラメータから台詞作る
		public override string DumpFormat()
		{
			return Check(0) ? (attrText + "属性へのダメージ上昇を{1}ランクアップし、{2}ターン間延長する") :
				"{0}属性へのダメージ上昇を{1}ランクアップし、{2}ターン間延長する";
		}
		// ターンが何番目のパラメータか
		public override int isTurnIndex { get { return 2; } }

		// 口上に必要なパラメータ数
		public override int requiredValueCnt { get { return 3; } }
	}
}
