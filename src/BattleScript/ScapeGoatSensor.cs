/*
 * Defines two passive scripts that lower a target's chance to trigger a defensive reaction. Each
 * adds parameter 0, read as a rate, into a PassiveStatus field. The scapegoat version also adds
 * the same rate into DamageInfo.scapeGoatIgnore when damage is calculated.
 */
namespace BattleScript
{
	public class Script_AttackCounterSensor : ScriptType_Strengthen
	{
		public override ScriptType type { get { return ScriptType.AttackCounterSensor; } }

		// 固定
		public override PassiveType passiveMask { get { return PassiveType.Full; } }

		// テキスト排除
		public override string RegexFormat(PassiveType type)
		{
			// {0} is left literal because no string.Format call is made here.
			return "^(?=.*{0})(?=.*確率)(?=.*カウンター)(?=.*下げる)";
		}

		// サーバからの催促
		public override void PassiveUpdate(PassiveType type, PassiveStatus passive)
		{
			// Accumulates rather than replaces, so several of these scripts stack additively.
			passive.attackCounterSensor += Rate(0);
		}

		// パラメータから台詞作る
		public override string DumpFormat() { return "対象の攻撃カウンター発動確率{0}%ダウンする"; }

		// 口上に必要なパラメータ数
		public override int requiredValueCnt { get { return 1; } }
	}

	public class Script_ScapeGoatSensor : ScriptType_Strengthen
	{
		public override ScriptType type { get { return ScriptType.ScapeGoatSensor; } }

		// 固定
		public override PassiveType passiveMask { get { return PassiveType.Full; } }

		// テキスト排除
		public override string RegexFormat(PassiveType type)
		{
			// Only a rate strictly above 1.0 is matched as "無効" or "無視". A rate of exactly 1.0
			// still takes the percentage branch, which requires the parameter text plus "下げる" and
			// "確率".
			return "^(?=.*変わり身)" + (1.0f < Rate(0) ? "(?=.*無効|.*無視)" : string.Format("(?=.*{0})(?=.*下げる)(?=.*確率)", GetRegexParamText(0)));
		}

		// セットしたい情報
		public override bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info)
		{
			// Adds to whatever earlier scripts already put into scapeGoatIgnore, so the effect
			// stacks within one calculation.
			info.scapeGoatIgnore += Rate(0);
			return true;
		}

		// サーバからの催促
		public override void PassiveUpdate(PassiveType type, PassiveStatus passive)
		{
			passive.scapeGoatSensor += Rate(0);
		}

		// パラメータから台詞作る
		public override string DumpFormat() { return "対象の変わり身発動確率{0}%ダウンする"; }

		// 口上に必要なパラメータ数
		public override int requiredValueCnt { get { return 1; } }
	}
}
