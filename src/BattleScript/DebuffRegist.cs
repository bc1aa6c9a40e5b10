/*
 * Builds a family of passive resistance scripts that share one base class. Each subclass supplies
 * only its ScriptType, its keyword text and the BuffType it resists. The base class uses the
 * keyword for both the regex and the sentence. It adds parameter 0, read as a rate, into the
 * matching slot of the passive's resist array.
 */
using UnityEngine;

namespace BattleScript
{
	/// <summary>
	/// Fixes the mask to Full and the parameter count to 1 for every resistance subclass.
	/// Subclasses only provide DumpTypeText and registTarget.
	/// </summary>
	public abstract class ScriptType_Resist : ScriptType_Strengthen
	{
		// 固定
		public override PassiveType passiveMask { get { return PassiveType.Full; } }

		// 固定
		public override int requiredValueCnt { get { return 1; } }

		// テキスト排除
		public override string RegexFormat(PassiveType type)
		{
			// A rate of 1.0 or more is matched as full immunity, with the keyword "無効" and no
			// number. Below that, for example 0.3, the text must contain "軽減" and the {0} value.
			// The first {0} is filled here by string.Format, and the second is left literal
			// because it sits in the concatenated part.
			return string.Format("^(?=.*{0})", DumpTypeText) + (1.0f <= Rate(0) ? "(?=.*無効)" : "(?=.*軽減)(?=.*{0})");
		}

		// テキスト表現
		protected abstract string DumpTypeText { get; }

		// パラメータから台詞作る
		public override string DumpFormat() { return DumpTypeText + "を受けたときの発生確率を{0}%ダウンする"; }

		// セットしたい情報
		protected abstract BattleCompute.BuffType registTarget { get; }

		// サーバからの催促
		public override void PassiveUpdate(PassiveType type, PassiveStatus passive)
		{
			// The BuffType enum value is used directly as the array index, so the resist array
			// must have a slot for every BuffType listed below. Several scripts with the same
			// target add up: two at 0.3 give 0.6.
			passive.resist[(int)registTarget] += Rate(0);
		}
	}

	/// <summary>
	/// Each subclass below differs only in the keyword text and the BuffType whose resist slot it
	/// raises.
	/// </summary>
	public class Script_ResAtkDown : ScriptType_Resist
	{
		public override ScriptType type { get { return ScriptType.ResAtkDown; } }
		protected override string DumpTypeText { get { return "攻撃力ダウン"; } }
		protected override BattleCompute.BuffType registTarget { get { return BattleCompute.BuffType.AtkDown; } }
	}
	public class Script_ResSlip : ScriptType_Resist
	{
		public override ScriptType type { get { return ScriptType.ResSlip; } }
		protected override string DumpTypeText { get { return "スリップダメージ"; } }
		protected override BattleCompute.BuffType registTarget { get { return BattleCompute.BuffType.Slip; } }
	}
	public class Script_ResHealBind : ScriptType_Resist
	{
		public override ScriptType type { get { return ScriptType.ResHealBind; } }
		protected override string DumpTypeText { get { return "体力回復不能"; } }
		protected override BattleCompute.BuffType registTarget { get { return BattleCompute.BuffType.HealBind; } }
	}
	public class Script_ResBind : ScriptType_Resist
	{
		public override ScriptType type { get { return ScriptType.ResBind; } }
		protected override string DumpTypeText { get { return "行動不能"; } }
		protected override BattleCompute.BuffType registTarget { get { return BattleCompute.BuffType.Bind; } }
	}
	public class Script_ResSkillBind : ScriptType_Resist
	{
		public override ScriptType type { get { return ScriptType.ResSkillBind; } }
		protected override string DumpTypeText { get { return "術不能"; } }
		protected override BattleCompute.BuffType registTarget { get { return BattleCompute.BuffType.SkillBind; } }
	}
	public class Script_ResChangeBind : ScriptType_Resist
	{
		public override ScriptType type { get { return ScriptType.ResChangeBind; } }
		protected override string DumpTypeText { get { return "交代不能"; } }
		protected override BattleCompute.BuffType registTarget { get { return BattleCompute.BuffType.ChangeBind; } }
	}
	public class Script_ResChakraBind : ScriptType_Resist
	{
		public override ScriptType type { get { return ScriptType.ResChakraBind; } }
		protected override string DumpTypeText { get { return "チャクラ回復不能"; } }
		protected override BattleCompute.BuffType registTarget { get { return BattleCompute.BuffType.ChakraBind; } }
	}
	public class Script_ResSpeedDown : ScriptType_Resist
	{
		public override ScriptType type { get { return ScriptType.ResSpeedDown; } }
		protected override string DumpTypeText { get { return "速度ダウン"; } }
		protected override BattleCompute.BuffType registTarget { get { return BattleCompute.BuffType.SpeedDown; } }
	}
	public class Script_ResInvertHeal : ScriptType_Resist
	{
		public override ScriptType type { get { return ScriptType.ResInvertHeal; } }
		protected override string DumpTypeText { get { return "回復転化"; } }
		protected override BattleCompute.BuffType registTarget { get { return BattleCompute.BuffType.InvertHeal; } }
	}
	public class Script_ResRestrictAttack : ScriptType_Resist
	{
		public override ScriptType type { get { return ScriptType.ResRestrictAttack; } }
		protected override string DumpTypeText { get { return "攻撃不能"; } }
		protected override BattleCompute.BuffType registTarget { get { return BattleCompute.BuffType.RestrictAttack; } }
	}
	public class Script_ResRestrictArea : ScriptType_Resist
	{
		public override ScriptType type { get { return ScriptType.ResRestrictArea; } }
		protected override string DumpTypeText { get { return "移動距離制限"; } }
		protected override BattleCompute.BuffType registTarget { get { return BattleCompute.BuffType.RestrictArea; } }
	}
}
