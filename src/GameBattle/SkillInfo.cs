/*
 * Drives a skill attack phase by phase through MainUpdate. Chain units are checked and the screen
 * is blinded. The user then teleports to the average target point, loads its extended animation
 * and runtime effect, and plays the skill motion with any cut-ins. After that it hands off to the
 * shared end, compute, follow and result steps. Boss parts skip the teleport and do the loading
 * and motion in MoveEnd instead, while extra counters jump straight to AttackEnd.
 */
namespace GameBattle
{
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// スキル攻撃情報.
	/// </summary>
	public class SkillInfo : AttackInfo
	{
		/// <summary>
		/// Set on the first LoadEffectMotion call so the loads are requested once; loadEffect flips
		/// in the runtime effect callback.
		/// </summary>
		private bool					loadStart;
		private bool					loadEffect;

		public SkillInfo()
		{
		}

		protected override CharacterBase.UseAttackType atkType
		{
			get
			{
				return CharacterBase.UseAttackType.Skill;
			}
		}

		/// <summary>
		/// カットインラベル.
		/// </summary>
		protected virtual string getDefaultCutInLabel
		{
			get
			{
				return paramInfo.exCounterLabel;
			}
		}

		/// <summary>
		/// 平均位置を向く処理.
		/// </summary>
		private void SetAvgPoint()
		{
			//ボスパーツなら実行しない.
			if(unit.isBossParts)
			{
				return ;
			}

			//自分に対しての方向を算出.
			var _dirVec = (avgPoint - unit.mapPosition) ;

			//他のキャラクターの視線を、自分に向かせる.
			foreach(var _out in targets)
			{
				//自分だったら、すっ飛ばす.
				if(_out == unit){continue ;}

				//方向をセット.
				_out.dirInverse = _dirVec ;
			}
		}

		/// <summary>
		/// 検索時の最終チェック.
		/// </summary>
		protected override void SearchCheck()
		{
			// A bound skill finds no targets at all.
			if(unit.buff.GetBuff(BattleCompute.BuffType.SkillBind).isActive)
			{
				targets = new List<CharacterUnit>() ;
			}else{
				base.SearchCheck() ;
			}
		}

		/// <summary>
		/// 移動前に用意する処理.
		/// </summary>
		/// <returns></returns>
		bool LoadEffectMotion()
		{
			if(!loadStart)
			{
				//方向決定スキルか、敵対象以外なら向きを決める.
				if(paramInfo.targetType != BaseParamInfo.Target.Enemy
				|| this.IsExCounterMode
				|| unit.isBossParts)
				{
					unit.dir = avgPoint - unit.mapPosition ;
				}

				//アクションの設定.
				unit.PresetAnimEx_Action(this.IsExCounterMode) ;

				//開始.
				loadStart = true ;

				//管理に挿入.
				SingleObject<UnitSpriteCreate>.instance.AddLoadEx(unit.GetExAnimation()) ;

				//ランタイムエフェクトを、ロードしに行く.
				GameManager.instance.LoadRuntimeEffect(()=>{
					loadEffect = true ;
				}) ;

				// The first call always returns false; later calls only report whether the runtime
				// effect callback has run.
				return false ;
			}

			//次へ.
			return loadEffect ;
		}

		/// <summary>
		/// スキル始動モーション.
		/// </summary>
		bool SkillStartMotion()
		{
			//方向決定スキルか、敵対象以外なら向きを決める.
			if(paramInfo.targetType != BaseParamInfo.Target.Enemy
			|| this.IsExCounterMode
			|| unit.isBossParts)
			{
				unit.dir = avgPoint - unit.mapPosition ;
			}

			//アクションの設定.
			unit.AnimEx_Action(this.IsExCounterMode) ;

			//カットインラベルに応じて、カットインをセットアップ.
			this.StartSkillLabel(this.getDefaultCutInLabel) ;

			//カットインセットアップ.
			System.Action _cutInStart = () => {
				//カットイン開始.
				//条件式:非カウンタースキルか、カウンター実行か.
				if(!paramInfo.compute.isExCounter()
				|| this.IsExCounterMode)
				{
					this.StartCutIn() ;
				}
			} ;

			//カットインの数だけ始動.
			var _userData = unit.GetAnimDetail() ;
			// When the animation detail has cut-ins, the cut-in waits for the animation callback;
			// otherwise it starts at once.
			if(_userData != null && 0 < _userData.cutinCount)
			{
				unit.SetCutInCallBack(_cutInStart) ;
			}else{
				_cutInStart() ;
			}

			//吹っ飛ばしの数だけ始動.
			if(_userData != null && 0 < _userData.blowCount)
			{
				foreach(var _out in eBlowUnits)
				{
					_out.SetupBlowCallBack() ;
				}
			}
			return true ;
		}

		/// <summary>
		/// メイン処理.
		/// </summary>
		protected override void MainUpdate()
		{
			//フェイズ.
			switch(phase)
			{
			case AttackPhase.Start:
				phase = AttackPhase.Teleport ;
				for(int i=chainUnits.Count-1 ; 0<=i ; i--)
				{
					chainUnits[i].CheckAll() ;
				}
				// Move-only and extra-counter attacks run without the blind screen.
				if(!isMoveOnly && !isExCounter)
				{
					BeginBlindScreen() ;
				}
				// Boss parts never teleport, so the Teleport phase set above is overwritten here.
				if(unit.isBossParts){
					if(isExCounter)
					{
						phase = AttackPhase.AttackEnd ;
					}else{
						phase = AttackPhase.MoveEnd ;
					}
				}
				this.UpdateAveragePoint() ;
				break ;
			case AttackPhase.Teleport:
				unit.AtkStandEffectDestroy() ;
				if(unit.IsAtkStandEffectWait()){break;}
				{
					bool _is = true ;
					// Every chain unit must report its last action before the skill moves on; any
					// one still acting keeps this phase waiting.
					for(int i=chainUnits.Count-1 ; 0<=i ; i--)
					{
						_is &= chainUnits[i].isLastAction ;
					}
					if(!_is){break;}
				}
				if(isExCounter)
				{
					phase = AttackPhase.AttackEnd ;
				}else{
					// Both motion steps are handed to the teleport data as callbacks rather than
					// called here.
					move = new CharacterUnit.TeleportUnitData(
						unit,
						(Vector3)avgPoint,
						()=>SkillStartMotion(),
						()=>this.LoadEffectMotion()) ;
					phase = AttackPhase.MoveEnd ;
				}
				break ;
			case AttackPhase.MoveEnd:
				//ボスパーツなら、ここでアニメーションレイアウトセットアップをする.
				//条件式:ボスパーツかどうか.
				if(unit.isBossParts)
				{
					// Boss parts load here and stay in MoveEnd until the runtime effect is ready.
					if(!this.LoadEffectMotion())
					{
						break ;
					}
					this.SkillStartMotion() ;
				}

				//向き直し.
				this.SetAvgPoint() ;
				this.MountAction() ;
				phase = AttackPhase.Attack ;
				break ;
			case AttackPhase.Attack:
				// Waits until the unit's animation stops playing.
				if(unit.isPlay()){break;}
				phase = AttackPhase.AttackEnd ;
				break ;
			case AttackPhase.AttackEnd:
				EndBlindScreen() ;
				AttackEnd() ;
				break ;
			case AttackPhase.ChainWait:
				ChainWait() ;
				break ;
			case AttackPhase.Compute:
				// Effects are unloaded before the computation is committed.
				SingleObject<SpriteResourceManager>.instance.UnLoadEffect() ;
				ComputeCommit() ;
				break ;
			case AttackPhase.FollowStart:
				FollowStart() ;
				break ;
			case AttackPhase.FollowWait:
				FollowWait() ;
				break ;
			case AttackPhase.Result:
				this.ResultUpdate() ;
				break ;
			case AttackPhase.End:
				EndPhase() ;
				break ;
			}
		}
	}
}
