/*
 * Defines scripts that extend a buff: each one writes a buff type and slot into a DamageInfo and
 * supplies a regex and a sentence template for its description text. RegexFormat builds a chain of
 * lookaheads, so the text only has to contain every keyword somewhere, in any order. The numbered
 * placeholders in both the regex and the template are left unfilled for later formatting.
 * isTurnIndex gives the placeholder that holds the turn count, and it matches the "ターン"
 * placeholder in each class; requiredValueCnt gives how many parameters the template uses.
 */
using UnityEngine;

namespace BattleScript
{
	public class Script_ChangeAttribute : ScriptType_Strengthen
	{
		public override ScriptType type { get { return ScriptType.ChangeAttribute; } }

		// テキスト排除
		public override string RegexFormat(PassiveType type)
		{
			// The turn placeholder {1} is joined outside string.Format so it stays literal in the
			// result. Inside the call, string.Format would throw a FormatException, because only
			// one argument is passed.
			return "^(?=.*{1}ターン)" + string.Format("(?=.*{0}属性)", attrText);
		}

		// 属性IDの判定
		private int attrIdx { get { return Mathf.Clamp(Fix(0), 1, 5); } }

		// 属性のテキスト表現
		private string attrText { get { return string.Empty; } }

		// セットしたい情報
		public override bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info)
		{
			info.buffType = BattleCompute.BuffType.ChangeAttribute;
			// Slot 0 here, while the random variant below writes -1; the value is passed through
			// DamageInfo unchanged.
			info.buffSlot = 0;
			return true;
		}

		// パラメータから台詞作る
		public override string DumpFormat() { return string.Format("属性を{0}属性へ変換し", Check(0) ? attrText : "{0}") + "、{1}ターン間延長する"; }

		// ターンが何番目のパラメータか
		public override int isTurnIndex { get { return 1; } }

		// 口上に必要なパラメータ数
		public override int requiredValueCnt { get { return 2; } }
	}

	public class Script_RandomAttribute : ScriptType_Strengthen
	{
		public override ScriptType type { get { return ScriptType.RandomAttribute; } }

		// テキスト排除
		public override string RegexFormat(PassiveType type) { return "^(?=.*{0}ターン)(?=.*属性)"; }

		// セットしたい情報
		public override bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info)
		{
			info.buffType = BattleCompute.BuffType.ChangeAttribute;
			// Unlike the fixed-attribute variant, this one uses slot -1 and also sets expand.
			info.buffSlot = -1;
			info.expand = true;
			return true;
		}

		// パラメータから台詞作る
		public override string DumpFormat() { return "属性をランダムに変換し、{0}ターン間延長する"; }

		// ターンが何番目のパラメータか
		public override int isTurnIndex { get { return 0; } }

		// 口上に必要なパラメータ数
		public override int requiredValueCnt { get { return 1; } }
	}

	public class Script_AddCriticalRise : ScriptType_Strengthen
	{
		public override ScriptType type { get { return ScriptType.AddCriticalRise; } }

		// テキスト排除
		public override string RegexFormat(PassiveType type)
		{
			// gGetCriticalRiseRate turns the rank in parameter 0 into the value the text must
			// contain, while {1} is kept as a placeholder for the turn parameter.
			return "^(?=.*クリティカル率)(?=.*{1}ターン)" +
				string.Format("(?=.*{0})", BattleCompute.BuffStatus.gGetCriticalRiseRate(Fix(0)));
		}
		
		// セットしたい情報
		public override bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info)
		{
			info.buffType = BattleCompute.BuffType.CriticalRise;
			info.buffSlot = 0;
			return true;
		}

		// パラメータから台詞作る
		public override string DumpFormat() { return "クリティカル率アップを{0}ランクアップし、{1}ターン間延長する"; }

		// ターンが何番目のパラメータか
		public override int isTurnIndex { get { return 1; } }

		// 口上に必要なパラメータ数
		public override int requiredValueCnt { get { return 2; } }
	}

	public class Script_AddCriticalDamageUp : ScriptType_Strengthen
	{
		public override ScriptType type { get { return ScriptType.CriticalDamageUp; } }

		// テキスト排除
		public override string RegexFormat(PassiveType type)
		{
			// Three separate lookaheads let "クリティカル" and "ダメージ" appear apart or in either order;
			// the rate inserted comes from the rank in parameter 0.
			return "^(?=.*クリティカル)(?=.*ダメージ)(?=.*{1}ターン)" +
				string.Format("(?=.*{0})", BattleCompute.BuffStatus.gGetCriticalDamageRate(Fix(0)));
		}

		// セットしたい情報
		public override bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info)
		{
			info.buffType = BattleCompute.BuffType.CriticalDamageUp;
			info.buffSlot = 0;
			return true;
		}

		// パラメータから台詞作る
		public override string DumpFormat() { return "クリティカルダメージアップを{0}ランクアップし、{1}ターン間延長する"; }

		// ターンが何番目のパラメータか
		public override int isTurnIndex { get { return 1; } }

		// 口上に必要なパラメータ数
		public override int requiredValueCnt { get { return 2; } }
	}
}

namespace BattleScript
{
	/// <summary>
	/// Inherits every behaviour of Script_ChangeAttribute, including its ScriptType, regex and
	/// CalculateInfo, and replaces only the sentence template.
	/// </summary>
	public class Script_ChangeAttrbute : Script_ChangeAttribute
	{
		public override string DumpFormat() {
			// A fixed notice with no placeholders, so nothing from the parameters is shown.
			return "スペルミスがありましたので、こちらのスクリプトは使用しないでください。(※別途ChangeAttributeを用意しました。)";
		}
	}
}
