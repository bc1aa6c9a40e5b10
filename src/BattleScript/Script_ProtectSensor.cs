/*
 * Defines a parameterless passive that lets attacks get past invincibility. It reports
 * isProtectSensor as true and sets a flag on the passive status. Its CalculateInfo leaves the
 * DamageInfo unchanged.
 */
using UnityEngine;

namespace BattleScript
{
	public class Script_ProtectSensor : ScriptType_Strengthen
	{
		public override ScriptType type { get { return ScriptType.ProtectSensor; } }

		// テキスト排除
		public override string RegexFormat(PassiveType type)
		{
			// Each lookahead has two branches, so the text needs "無敵" or "絶対回避", together with
			// "打ち消し" or "無視".
			return "^(?=.*無敵|.*絶対回避)(?=.*打ち消し|.*無視)";
		}

		// Defenceへ反映する
		public override bool isProtectSensor { get { return true;} }

		// セットしたい情報
		public override bool CalculateInfo(BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info)
		{
			// Returns true without touching info; the effect comes from isProtectSensor and the
			// passive flag instead.
			return true;
		}

		// 固定
		public override PassiveType passiveMask { get { return PassiveType.Full; } }

		// サーバからの催促
		public override void PassiveUpdate(PassiveType type, PassiveStatus passive)
		{
			// Setting a flag, not adding, means several of these scripts have the same effect as
			// one.
			passive.protectSensor = true;
		}

		// パラメータから台詞作る
		public override string DumpFormat() { return "無敵効果を無視して相手を攻撃できる。（しかも無敵が攻撃回数分減る）"; }
	}
}
