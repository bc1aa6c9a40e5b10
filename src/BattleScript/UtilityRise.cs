/*
 * Defines ability-type passives that run through AbilitySetup. They cover starting chakra for
 * general, solo and PvP battles, HP, the chakra gauge, and immunity to field gimmicks. Most add
 * Fix(0) to one AbilityBuff.Info field. Gimmick immunity builds a bit mask, where each gimmick ID
 * sets one bit. The two fixed subclasses set bits 0 and 1 directly and take no parameters.
 */
using UnityEngine;

namespace BattleScript
{
	public class Script_StartUpChakra : ScriptType_Strengthen
	{
		public override ScriptType type { get { return ScriptType.StartUpChakra; } }

		// 固定
		public override PassiveType passiveMask { get { return PassiveType.Ability; } }

		// テキスト排除
		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*開始時)(?=.*チャクラゲージ)(?=.*{0})";
		}

		// サーバからの催促
		public override void AbilitySetup(AbilityBuff.Info ability)
		{
			// Each start-up variant writes its own field, so general, solo and PvP bonuses
			// accumulate separately.
			ability.startUpChakra += Fix(0);
		}

		// パラメータから台詞作る
		public override string DumpFormat() { return "バトル開始時にチャクラが{0}貯まっている"; }

		// 口上に必要なパラメータ数
		public override int requiredValueCnt { get { return 1; } }
	}

	public class Script_StartUpChakraSolo : ScriptType_Strengthen
	{
		public override ScriptType type { get { return ScriptType.StartUpChakraSolo; } }

		// 固定
		public override PassiveType passiveMask { get { return PassiveType.Ability; } }

		// テキスト排除
		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*任務開始時)(?=.*チャクラゲージ)(?=.*{0})";
		}

		// サーバからの催促
		public override void AbilitySetup(AbilityBuff.Info ability)
		{
			ability.startUpChakra_solo += Fix(0);
		}

		// パラメータから台詞作る
		public override string DumpFormat() { return "バトル開始時にチャクラが{0}貯まっている(通常)"; }

		// 口上に必要なパラメータ数
		public override int requiredValueCnt { get { return 1; } }
	}

	public class Script_StartUpChakraPvP : ScriptType_Strengthen
	{
		public override ScriptType type { get { return ScriptType.StartUpChakraPvP; } }

		// 固定
		public override PassiveType passiveMask { get { return PassiveType.Ability; } }

		// テキスト排除
		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*無幻城戦闘開始時)(?=.*チャクラゲージ)(?=.*{0})";
		}

		// サーバからの催促
		public override void AbilitySetup(AbilityBuff.Info ability)
		{
			ability.startUpChakra_pvp += Fix(0);
		}

		// パラメータから台詞作る
		public override string DumpFormat() { return "バトル開始時にチャクラが{0}貯まっている(PvP)"; }

		// 口上に必要なパラメータ数
		public override int requiredValueCnt { get { return 1; } }
	}

	public class Script_HpRise : ScriptType_Strengthen
	{
		public override ScriptType type { get { return ScriptType.HpRise; } }

		// 固定
		public override PassiveType passiveMask { get { return PassiveType.Ability; } }

		// テキスト排除
		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*体力)(?=.*{0})";
		}

		// サーバからの催促
		public override void AbilitySetup(AbilityBuff.Info ability)
		{
			ability.hpRise += Fix(0);
		}

		// パラメータから台詞作る
		public override string DumpFormat() { return "体力を{0}加算する"; }

		// 口上に必要なパラメータ数
		public override int requiredValueCnt { get { return 1; } }
	}

	public class Script_ChakraRise : ScriptType_Strengthen
	{
		public override ScriptType type { get { return ScriptType.ChakraRise; } }

		// 固定
		public override PassiveType passiveMask { get { return PassiveType.Ability; } }

		// テキスト排除
		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*チャクラゲージ)(?=.*{0})(?=.*減らす)";
		}

		// サーバからの催促
		public override void AbilitySetup(AbilityBuff.Info ability)
		{
			// Abs makes the sign of the parameter irrelevant: 3 and -3 both lower chakraRise by 3.
			ability.chakraRise -= Mathf.Abs(Fix(0));
		}

		// パラメータから台詞作る
		public override string DumpFormat() { return "チャクラ目盛を{0}減少する"; }

		// 口上に必要なパラメータ数
		public override int requiredValueCnt { get { return 1; } }
	}

	public class Script_IgnoreGimmick : ScriptType_Strengthen
	{
		public override ScriptType type { get { return ScriptType.IgnoreGimmick; } }

		// 固定
		public override PassiveType passiveMask { get { return PassiveType.Ability; } }

		// テキスト排除
		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*フィールド効果)(?=.*無効)";
		}

		// ギミック無視 set
		public override void AbilitySetup(AbilityBuff.Info ability)
		{
			// Walks every parameter. The order does not affect the result, because each step only
			// ORs in a bit.
			for (int i = length -1; 0 <= i; i--)
			{
				int id = NoCheckFix(i);
				// IDs of zero or below are skipped, so they cannot set a bit.
				if (id <= 0)
					continue;
				// ID n sets bit n−1: IDs 1 and 3 give 0b101 = 5. Repeated IDs change nothing. C#
				// masks an int shift count to 5 bits, so ID 33 sets the same bit as ID 1.
				ability.ignoreGimmick |= 1 << (id - 1);
			}
		}

		// パラメータから台詞作る
		public override string DumpFormat() { return "ID[{0}]のフィールド効果を無効にする(複数指定可)"; }

		// 口上に必要なパラメータ数
		public override int requiredValueCnt { get { return Mathf.Max(1, length); } }
	}

	/// <summary>
	/// Keeps the base regex-free type of AbilitySetup but replaces it with a fixed bit, and
	/// requires no parameters.
	/// </summary>
	public class Script_IgnoreGimmickPoison : Script_IgnoreGimmick
	{
		public override ScriptType type { get { return ScriptType.IgnoreGimmickPoison; } }

		// テキスト排除
		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*毒)(?=.*無効)";
		}

		// ギミック無視 set
		public override void AbilitySetup(AbilityBuff.Info ability)
		{
			// Bit 0 is the same bit the base class sets for ID 1.
			ability.ignoreGimmick |= 1;
		}

		// パラメータから台詞作る
		public override string DumpFormat() { return "毒フィールド効果を無効にする"; }

		// 口上に必要なパラメータ数
		public override int requiredValueCnt { get { return 0; } }
	}

	public class Script_IgnoreGimmickChakraDmg : Script_IgnoreGimmick
	{
		public override ScriptType type { get { return ScriptType.IgnoreGimmickChakraDmg; } }

		// テキスト排除
		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*チャクラ減少)(?=.*無効)";
		}

		// ギミック無視 set
		public override void AbilitySetup(AbilityBuff.Info ability)
		{
			// Bit 1 is the same bit the base class sets for ID 2.
			ability.ignoreGimmick |= 2;
		}

		// パラメータから台詞作る
		public override string DumpFormat() { return "チャクラ減少フィールド効果を無効にする"; }

		// 口上に必要なパラメータ数
		public override int requiredValueCnt { get { return 0; } }
	}

	public class Script_CriticalDamageUp : ScriptType_Strengthen
	{
		public override ScriptType type { get { return ScriptType.CriticalDamageUp; } }

		// 固定
		public override PassiveType passiveMask { get { return PassiveType.Full; } }

		// テキスト排除
		public override string RegexFormat(PassiveType type)
		{
			return "^(?=.*クリティカル)(?=.*ダメージ)(?=.*{0}倍)";
		}

		// サーバからの催促
		public override void PassiveUpdate(PassiveType type, PassiveStatus passive)
		{
			// Multiplicative like CriticalRise, so several scripts compound: two at 1.5 give 2.25.
			passive.critical_damage *= Rate(0);
		}

		// パラメータから台詞作る
		public override string DumpFormat() { return "クリティカルダメージ倍率を{0}倍する"; }

		// 口上に必要なパラメータ数
		public override int requiredValueCnt { get { return 1; } }
	}
}
