/*
 * Runs at most one boss per camp, friend and foe. CreateBoss builds a BossUnit when the first part
 * unit of a camp arrives, links it to that camp's map object from GameManager and starts it in
 * Appear or Idle. Later units with the same boss id join it as parts. Each Update steps both
 * bosses and tears down any that reports it has finished, so the slot is empty for the next
 * CreateBoss. IsBossEvent lets other code ask whether either boss is in an entrance or death
 * presentation.
 */
using UnityEngine;

/**
* ボスの演出を管理するクラス
* 処理が潜むと思われるクラス
* CharacterBattleScene
* GameBattleUtility
* GameManager
* UnitBattleAi
* UnitControl
* AttackBase
* BossParts
*/
public class BossBattleManager : SingleObject<BossBattleManager>
{
	#region member variable
	/// <summary>
	/// Each slot is null while that camp has no boss; SetBossUnit writes it and DestroyBoss clears
	/// it back to null.
	/// </summary>
	private BossUnit								friendBoss					= null;				//! 味方ボスユニット
	private BossUnit								foeBoss						= null;				
	#endregion

	#region main function
	/// ExternalData
	public ExternalData ed { get { return ExternalData.instance; } }

	/// GameManager
	public GameManager gm {get {return GameManager.instance;}}

	protected void Awake() {
	}

	public void Start() {
		
	}

	/// <summary>
	/// BossUnit.Update returns true only once its phase has reached Destroy, so a boss is torn down
	/// on the same frame its death presentation ends.
	/// </summary>
	public void Update() {
		// 味方ユニット更新
		if(null != this.friendBoss && this.friendBoss.Update()) {
			DestroyBoss(BossBase.Camp.Friend);
		}
		// 敵ユニット更新
		if(null != this.foeBoss && this.foeBoss.Update()) {
			DestroyBoss(BossBase.Camp.Foe);
		}
	}

	public void Destroy() {
		// DestroyBoss returns early on an empty slot, so calling this with one or no boss is
		// harmless.
		DestroyBoss(BossBase.Camp.Friend);
		DestroyBoss(BossBase.Camp.Foe);
	}

	/// ボスイベント中か
	public bool IsBossEvent() {
		if(this.friendBoss != null && this.friendBoss.IsBossEvent()) {
			return true;
		}
		if(this.foeBoss != null && this.foeBoss.IsBossEvent()) {
			return true;
		}
		return false;
	}

	/// ボスユニット取得
	public BossUnit GetBossUnit(BossBase.Camp camp) {
		// Any camp other than Friend reads the foe slot.
		return (camp == BossBase.Camp.Friend) ? this.friendBoss : this.foeBoss;
	}
	/// ボスユニット登録
	public void SetBossUnit(BossBase.Camp camp, BossUnit bossUnit) {
		if(camp == BossBase.Camp.Friend) {
			this.friendBoss = bossUnit;
		} else {
			this.foeBoss = bossUnit;
		}
	}

	/// ボスユニットか
	public bool IsValidBoss(CharacterUnit unit) {
		// A unit counts as a boss only if its part is not Invalid and its boss id has an entry in
		// the external boss table.
		if(false == BossBase.IsValidParts(unit.bossParts)) {
			return false;
		}
		if(false == ed.bosses.ContainsKey(unit.bossId)) {
			return false;
		}
		return true;
	}

	/// ボスを生成
	public void CreateBoss(BossBase.Camp camp, CharacterUnit unit, bool apperSkip) {
		// The first unit for a camp creates the boss; every later unit only adds itself as another
		// part.
		BossUnit bossUnit = GetBossUnit(camp);
		if(null == bossUnit) {
			// Fallback thresholds used when the boss id has no entry in the boss table; an entry
			// replaces both.
			int warningHpRate 	= 50;
			int dangerHpRate 	= 20;
			if(ed.bosses.ContainsKey(unit.bossId)) {
				BossList bossList = ed.bosses[unit.bossId];
				warningHpRate 		= bossList.warningHpRate;
				dangerHpRate 		= bossList.dangerHpRate;
			}
			bossUnit = new BossUnit(camp, warningHpRate, dangerHpRate);
			SetBossUnit(camp, bossUnit);

			// mapObj is dereferenced two lines down, so GameManager must return a map object for
			// this camp.
			MapObjSort mapObj = gm.GetBossMapObjSort(camp);

			bossUnit.SetBossMapObj(mapObj);
			// Parents the unit's sprite controller to the boss map object's sprite controller.
			unit.ParentLinkController( mapObj.spriteController );

			// Skipping the entrance shows the map object at once and goes straight to Idle;
			// otherwise the Appear phase activates it and plays the entrance animation.
			if(apperSkip) {
				bossUnit.ActivateBossMapObj(true);
				bossUnit.ChangePhase(BossUnit.Phase.Idle);
			} else {
				bossUnit.ChangePhase(BossUnit.Phase.Appear);
			}

		} else {
			// A unit whose boss id differs from the existing boss returns here and is never added
			// as a part.
			if(bossUnit.bossId != unit.bossId) {
				return;
			}
		}
		bossUnit.AddCharacterUnit(unit);
	}

	/// ボスを撃破
	public void DestroyBoss(BossBase.Camp camp) {
		BossUnit bossUnit = GetBossUnit(camp);
		if(null == bossUnit) {
			return;
		}
		// BossUnit.Destroy empties the part list before the slot is cleared.
		bossUnit.Destroy();
		SetBossUnit(camp, null);
	}
	#endregion
}
