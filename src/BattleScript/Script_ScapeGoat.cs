/*
 * Defines a passive that adds a chance to evade attacks. Parameter 0, read as a rate, is added
 * into the passive's scapeGoat value, and the regex requires the value with "確率" and "回避".
 */
namespace BattleScript
{
	public class Script_ScapeGoat : ScriptType_Strengthen
	{
		public override ScriptType type { get { return ScriptType.ScapeGoat; } }

		// 固定
		public override PassiveType passiveMask { get { return PassiveType.Full; } }

		// テキスト排除
		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*{0})(?=.*確率)(?=.*回避)";
		}

		// サーバからの催促
		public override void PassiveUpdate(PassiveType type, PassiveStatus passive)
		{
			// Additive, so two scripts at 0.1 give 0.2.
			passive.scapeGoat += Rate(0);
		}

		// パラメータから台詞作る
		public override string DumpFormat() { return "攻撃を受けた際に、{0}%の確率で攻撃を避ける"; }

		// 口上に必要なパラメータ数
		public override int requiredValueCnt { get { return 1; } }
	}
}
