/*
 * Defines the script that raises the movement-restriction resistance rank and extends it by a
 * number of turns. It writes ResRestrictArea to slot 0, and its regex requires the resist
 * percentage taken from the rank.
 */
namespace BattleScript
{
	public class Script_AddResRestrictArea : ScriptType_Strengthen
	{
		public override ScriptType type { get { return ScriptType.AddResRestrictArea; } }

		// テキスト排除
		public override string RegexFormat(PassiveType type)
		{
			// The resist rate is shown directly as a percentage with no offset: 0.25 gives 25. {1}
			// stays literal for the turn parameter.
			return "^(?=.*移動距離制限)(?=.*{1}ターン)" +
				string.Format("(?=.*{0}%)", BattleCompute.BuffStatus.gGetResistRate(Fix(0)) * 100.0f);
		}

		// セットしたい情報
		public override bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info)
		{
			info.buffType = BattleCompute.BuffType.ResRestrictArea;
			info.buffSlot = 0;
			return true;
		}

		// パラメータから台詞作る
		public override string DumpFormat() { return "移動距離制限耐性を{0}ランクアップし、{1}ターン間延長する"; }

		// ターンが何番目のパラメータか
		public override int isTurnIndex { get { return 1; } }

		// 口上に必要なパラメータ数
		public override int requiredValueCnt { get { return 2; } }
	}
}
