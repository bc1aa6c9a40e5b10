/*
 * Defines the script that raises the damage bonus against a disadvantaged attribute and extends it
 * by a number of turns. It uses the same rank-to-percentage regex pattern as the other rank-up
 * scripts.
 */
namespace BattleScript
{
	public class Script_AdvantageUp : ScriptType_Strengthen
	{
		public override ScriptType type { get { return ScriptType.AdvantageUp; } }

		// テキスト排除
		public override string RegexFormat(PassiveType type)
		{
			// The rate is a multiplier shown as a bonus percentage: 1.5 gives 150 − 100 = 50.
			return "^(?=.*有利属性)(?=.*{1}ターン)" +
				string.Format("(?=.*{0}%)", BattleCompute.BuffStatus.gGetAdvUpRate(Fix(0)) * 100.0f - 100.0f);
		}

		// セットしたい情報
		public override bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info)
		{
			info.buffType = BattleCompute.BuffType.AdvantageUp;
			info.buffSlot = 0;
			return true;
		}

		// パラメータから台詞作る
		public override string DumpFormat() { return "有利属性だった場合に与えるダメージを{0}ランクアップし、{1}ターン間延長する"; }

		// ターンが何番目のパラメータか
		public override int isTurnIndex { get { return 1; } }

		// 口上に必要なパラメータ数
		public override int requiredValueCnt { get { return 2; } }
	}
}
