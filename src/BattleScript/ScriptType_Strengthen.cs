/*
 * Gives the default status script, a support Strengthen hit with no passives, gimmicks or values
 * whose hooks do nothing, and the damage, heal, chakra-heal and generic buff scripts that override
 * parts of it.
 */
using BattleCompute;

namespace BattleScript
{
	// Base of the status scripts: every hook does nothing until a script overrides it.
	public abstract class ScriptType_Strengthen : DetailScript
	{
		public override PassiveType passiveMask { get { return PassiveType.None; } }
		public override ComHitType hitType { get { return ComHitType.Strengthen; } }
		public override bool support { get { return true; } }
		public override bool isChain { get { return false; } }
		public override bool isShare { get { return false; } }
		public override bool isProtectSensor { get { return false; } }
		public override int getExCounter { get { return 0; } }
		public override int getExCounterID { get { return 0; } }
		public override bool isGimmick { get { return false; } }
		public override int gimmickId { get { return 0; } }
		public override Gimmick.Data gimmick { get { return null; } }
		public override int buddyTextIdx { get { return 0; } }
		/// <summary>
		/// -1 means no value holds a turn count; Script_Buff sets 1, its second value.
		/// </summary>
		public override int isTurnIndex { get { return -1; } }
		public override int requiredValueCnt { get { return 0; } }
		public override bool isPvPTimer { get { return false; } }

		public override void PassiveUpdate(PassiveType type, PassiveStatus passive) { }
		public override void FieldSetup(CharacterUnit owner, FieldBuff.Info field) { }
		public override void BuddySetup(BuddyBuff.Info buddy) { }
		public override void AbilitySetup(AbilityBuff.Info ability) { }
		public override void ConnectSetup(ConnectBuff.Info connect) { }
		public override void ConnectUpdate(CharacterUnit owner) { }

		/// <summary>
		/// Returns false without writing to info; Script_Buff overrides it to fill in its buff and
		/// return true.
		/// </summary>
		public override bool CalculateInfo(ICalculateObject target, CharacterUnitCompute.DamageInfo info) { return false; }
		public override void CalculateStatus(ICalculateObject target, Skill skill, CharacterUnitCompute.DamageStatus status) { }
		public override void CalculateChainStatus(ICalculateObject target, Skill skill, CharacterUnitCompute.DamageStatus status) { }
	}

	// Damage: value 0 is the rate on attack power ("150%"); a plain attack has no script and hits at 100%.
	public class Script_Attack : ScriptType_Strengthen
	{
		public override ScriptType type { get { return ScriptType.Attack; } }
		public override ComHitType hitType { get { return ComHitType.Damage; } }
		public override bool support { get { return false; } }
		/// <summary>
		/// The lookaheads need the value and the given word anywhere in the text, in either order;
		/// the type argument is not used.
		/// </summary>
		public override string RegexFormat(PassiveType type) { return "^(?=.*{0})(?=.*ダメージ)"; }
		public override string DumpFormat() { return "攻撃力の{0}のダメージを与える"; }
		/// <summary>
		/// One value is expected, the rate read by Rate(0).
		/// </summary>
		public override int requiredValueCnt { get { return 1; } }

		public override void CalculateStatus(ICalculateObject target, Skill skill, CharacterUnitCompute.DamageStatus status)
		{
			// The rate is added, so several Attack commands in one script add up their rates.
			status.rate += Rate(0);
			status.isDamage = true;
		}
	}

	// Heal: value 0 is the healed life.
	public class Script_Heal : ScriptType_Strengthen
	{
		public override ScriptType type { get { return ScriptType.Heal; } }
		public override ComHitType hitType { get { return ComHitType.Heal; } }
		public override string RegexFormat(PassiveType type) { return "^(?=.*{0})(?=.*回復)"; }
		public override string DumpFormat() { return "体力を{0}回復する"; }
		public override int requiredValueCnt { get { return 1; } }

		public override void CalculateStatus(ICalculateObject target, Skill skill, CharacterUnitCompute.DamageStatus status)
		{
			// Added too, so several Heal commands add up their life.
			status.heal += Fix(0);
		}
	}

	// Chakra heal: value 0 is the chakra given.
	public class Script_ChakraHeal : Script_Heal
	{
		/// <summary>
		/// Keeps Heal's hit type, required value count and regex; only the type, the dump text and
		/// the field written below differ.
		/// </summary>
		public override ScriptType type { get { return ScriptType.ChakraHeal; } }
		public override string DumpFormat() { return "チャクラを{0}回復する"; }

		public override void CalculateStatus(ICalculateObject target, Skill skill, CharacterUnitCompute.DamageStatus status)
		{
			// Writes chakra and leaves status.heal untouched, so a chakra heal heals no life.
			status.chakra += Fix(0);
		}
	}

	// A timed buff or debuff named like its BuffType ("AtkUp:20%,2", "Bind:100%,1"): value 0 is
	// the effect value (for a debuff also its chance), value 1 the turns.
	public class Script_Buff : ScriptType_Strengthen
	{
		readonly ScriptType scriptType;
		readonly BuffType buffType;

		/// <summary>
		/// Param.Create builds this with both enums parsed from the same command name.
		/// </summary>
		public Script_Buff(ScriptType scriptType, BuffType buffType)
		{
			this.scriptType = scriptType;
			this.buffType = buffType;
		}

		public override ScriptType type { get { return scriptType; } }
		/// <summary>
		/// The same debuff test decides both hitType and support: a debuff is a BadStatus
		/// non-support hit, any other buff a Strengthen support one.
		/// </summary>
		public override ComHitType hitType { get { return BuffStatus.IsDebuffType(buffType) ? ComHitType.BadStatus : ComHitType.Strengthen; } }
		public override bool support { get { return !BuffStatus.IsDebuffType(buffType); } }
		public override int isTurnIndex { get { return 1; } }
		/// <summary>
		/// Two values: the effect value and the turn count, matching isTurnIndex.
		/// </summary>
		public override int requiredValueCnt { get { return 2; } }
		/// <summary>
		/// Only the turn value {1} is checked, not the effect value.
		/// </summary>
		public override string RegexFormat(PassiveType type) { return "^(?=.*{1}ターン)"; }
		/// <summary>
		/// The buff is named by its BuffType's enum name, with the effect value as {0} and the
		/// turns as {1}.
		/// </summary>
		public override string DumpFormat() { return buffType + "({0})を{1}ターン付与する"; }

		/// <summary>
		/// Puts this script's BuffType into info with buffSlot 0, and returns true where the base
		/// returns false.
		/// </summary>
		public override bool CalculateInfo(ICalculateObject target, CharacterUnitCompute.DamageInfo info)
		{
			info.buffType = buffType;
			info.buffSlot = 0;
			return true;
		}
	}
}
