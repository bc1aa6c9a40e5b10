/*
 * Defines passive scripts that change attack, speed and critical rate. Attack adds a fixed amount,
 * to both the displayed ability values and the passive status. Speed either adds a fixed amount or
 * multiplies a rate, chosen by the parameter's text type. Critical rate is multiplied.
 */
namespace BattleScript
{
	public class Script_AtkRise : ScriptType_Strengthen
	{
		public override ScriptType type { get { return ScriptType.AtkRise; } }

		// 固定
		public override PassiveType passiveMask { get { return PassiveType.Full; } }

		// テキスト排除
		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*攻撃力)(?=.*{0})(?=.*(上がる|アップ))";
		}

		// 表示用のステータス変更
		public override void AbilitySetup(AbilityBuff.Info ability)
		{
			// The same Fix(0) is added here for display and again in PassiveUpdate, so the two
			// stay in step.
			ability.viewAtkRise += Fix(0);
		}

		// サーバからの催促
		public override void PassiveUpdate(PassiveType type, PassiveStatus passive)
		{
			passive.atkRise += Fix(0);
		}

		// パラメータから台詞作る
		public override string DumpFormat() { return "攻撃力を{0}加算する"; }
		// 口上に必要なパラメータ数
		public override int requiredValueCnt { get { return 1; } }
	}

	public class Script_SpeedRise : ScriptType_Strengthen
	{
		public override ScriptType type { get { return ScriptType.SpeedRise; } }

		// 固定
		public override PassiveType passiveMask { get { return PassiveType.Full; } }

		// テキスト排除
		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*素早さ)(?=.*{0})(?=.*(上がる|アップ))";
		}

		// 表示用のステータス変更
		public override void AbilitySetup(AbilityBuff.Info ability)
		{
			SetFixRate(ref ability.viewSpdRate, ref ability.viewSpdFix);
		}

		// サーバからの催促
		public override void PassiveUpdate(PassiveType type, PassiveStatus passive)
		{
			SetFixRate(ref passive.speedRate, ref passive.speedFix);
		}

		/// <summary>
		/// Shared by the display and passive paths so both pick the same branch. Normal and Plus
		/// text types add Fix(0) to the fixed value, and any other type multiplies the rate by
		/// Rate(0).
		/// </summary>
		void SetFixRate(ref float rate, ref int fix)
		{
			switch (GetTextType(0))
			{
			case DetailScript.TextType.Normal :
			case DetailScript.TextType.Plus :
				fix += Fix(0); break;
			default:
				// Multiplying means rates compound: 1.5 and 1.2 give 1.8, not 1.7.
				rate *= Rate(0); break;
			}
		}

		// パラメータから台詞作る
		public override string DumpFormat() {
			return GetTextType(0) == DetailScript.TextType.Plus ? "速度を{0}上昇させる" : "速度を{0}%上昇させる"; 
		}

		// 口上に必要なパラメータ数
		public override int requiredValueCnt { get { return 1; } }
	}

	public class Script_CriticalRise : ScriptType_Strengthen
	{
		public override ScriptType type { get { return ScriptType.CriticalRise; } }

		// 固定
		public override PassiveType passiveMask { get { return PassiveType.Full; } }

		// テキスト排除
		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*クリティカル率)(?=.*{0}倍)";
		}

		// サーバからの催促
		public override void PassiveUpdate(PassiveType type, PassiveStatus passive)
		{
			// Multiplicative, so a rate of 1.0 leaves the critical rate unchanged.
			passive.criticalRise *= Rate(0);
		}

		// パラメータから台詞作る
		public override string DumpFormat() { return "クリティカル率を{0}倍する"; }

		// 口上に必要なパラメータ数
		public override int requiredValueCnt { get { return 1; } }
	}
}
