/*
 * Runs a secret attack as an extra counter: counter mode is forced on and the cut-in label is
 * empty. Targets come straight from targetDeck, keeping only living units, with no skill-bind
 * check from SkillInfo.
 */
namespace GameBattle {
	/// <summary>
	/// スキル攻撃情報.
	/// </summary>
	public class ExCounterInfo_Secret : SecretInfo
	{
		public ExCounterInfo_Secret(){
		}

		/// <summary>
		/// カウンタースキルとして、振る舞う設定.
		/// </summary>
		protected override bool IsExCounterMode
		{
			get{
				return true ;
			}
		}

		/// <summary>
		/// カットインラベル.
		/// </summary>
		protected override string getDefaultCutInLabel
		{
			get{
				return string.Empty ;
			}
		}

		/// <summary>
		/// 検索最終チェック.
		/// </summary>
		protected override void SearchCheck(){
			// targets and _noBlindTargets share this one copied list, so removing dead units below
			// trims both.
			targets = _noBlindTargets = new System.Collections.Generic.List<CharacterUnit>(this.targetDeck) ;
			for(int i=targets.Count-1 ; 0<=i ; i--){
				if(!targets[i].isAlive){
					targets.RemoveAt(i) ;
				}
			}
		}

		/// <summary>
		/// 強制破棄.
		/// </summary>
		public override void Destroy(){
			//一つでも攻撃リストがあれば、バフをリセットしていかないとロジックが通らない.
			if(targets.Count != 0){
				unit.buff.CurrentReset() ;
			}
			unit.attackType = CharacterBase.UseAttackType.Attack ;
			base.Destroy() ;
		}
	}
}
