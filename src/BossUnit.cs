/*
 * Drives one boss's presentation through a phase state machine that BossBattleManager steps each
 * frame through Update. Update reports completion once the phase reaches Destroy. The HP of the
 * Body parts, as a 0–100 rate, is compared with the warning and danger thresholds to move from
 * Idle to Warning, Danger and Dead. Appear, Dead and Sync each wait for the sprite animation to
 * stop before moving on. ChangePhase plays each phase's animation on entry, but only while a map
 * object is set. Flash and shake are timers that run from 1 to 0 over a duration in frames, and
 * each Update writes a color and a local position into the map object's sprite controller.
 */
using UnityEngine;
using GameBattle;

/// ボスらしさを統括するクラス
public class BossUnit : BossBase {
	/// フェーズ
	public enum Phase {
		None,								//! 無効
		Appear,								//! 登場中
		Idle,								//! なにもしない
		Warning,							//! 危機感
		Danger,								//! 危険
		Dead,								//! 死亡
		Destroy,		    				//! 死亡完了
		Sync,			    				//! アニメーションシンク中 eclipseのコアとか
	};

	// モーションフレーム逆数。
	private const float fpsInv = (1.0f/60.0f);//! 1/60 これを掛けると1frame分の秒数になる

	private Phase							phase				= Phase.None;		//! フェーズ
	private Color							flashColor			= Color.black;		//! フラッシュカラー
	private float							flashTime			= 0.0f;				//! フラッシュ時間
	/// <summary>
	/// Multiplying deltaTime by this gives how much of the 1-to-0 flash timer passes each frame.
	/// </summary>
	private float							flashTimeInverse	= 1.0f;				//! フラッシュ逆数
	private Vector2							shakeScalar			= Vector2.zero;		//! シェイクの大きさ
	private Vector2							shakeSpeed			= Vector2.one;		//! シェイクの速さ
	private float							shakeTime			= 0.0f;				//! シェイク時間
	private float							shakeTimeInverse	= 1.0f;				//! シェイク逆数

	#region constructor

	public BossUnit(Camp camp, int warningHpRate, int dangerHpRate) 
		: base(camp, warningHpRate, dangerHpRate)
	{
	}

	#endregion

	#region property
	/// ボスID
	public int bossId {
		// Every part carries the same boss id, so the first part stands for the whole boss; with
		// no parts this is -1.
		get {
			if(0 < this.bossUnits.Count) {
				//! ボスIDは全ボスパーツで同じ
				return this.bossUnits[0].unit.bossId;
			}
			return -1;
		}
	}

	/// 現在HP
	public int bodyHp {
		// Only Body parts add to this total; Destructible parts never change the boss's phase.
		get {		
			int hp = 0;
			foreach(var unit in this.bossUnits) {
				if( unit.unit.bossParts != BossBase.Parts.Body) {
					continue;
				}
				hp += unit.unit.hp;
			}
			return hp;
		}
	}

	/// 最大HP
	public int maxBodyHp {
		get {
			int maxHp = 0;
			foreach(var unit in this.bossUnits) {
				if( unit.unit.bossParts != BossBase.Parts.Body) {
					continue;
				}
				maxHp += unit.unit.maxHp;
			}
			return maxHp;
		}
	}

	/// ボスHP比率(0〜100)
	public int bodyHpRate {
		get {
			// Integer division rounds toward zero, so with hp 1 out of maxHp 250 the rate is
			// 100/250 = 0 even though the boss is alive.
			int bodyHpRate = this.bodyHp * 100 / this.maxBodyHp;		//We can get Div / 0 here since there is no maxHP

			// HpRateの切り捨て対策 HPが0じゃないのにHPRateが0の場合は1にしておく
			if(bodyHpRate == 0 && this.bodyHp > 0){
				// This keeps a living boss above 0, so UpdatePhase's hpRate <= 0 check means only
				// real death.
				bodyHpRate = 1;
			}
			return bodyHpRate;
		}
	}
	#endregion

	#region main function
	/// <summary>
	/// Phase transitions run before the effects, and the return value tells BossBattleManager to
	/// destroy this boss.
	/// </summary>
	public bool Update() {

		UpdatePhase();
		UpdateShake();
		UpdateFlash();

		return this.phase == Phase.Destroy;
	}

	/// マップオブジェクトを登録
	public void SetBossMapObj(MapObjSort mapObj) {
		// The object stays hidden until the Appear phase or the skip path in CreateBoss activates
		// it.
		this.bossMapObj = mapObj;
		ActivateBossMapObj(false);
	}

	/// マップオブジェクトを表示／非表示
	public void ActivateBossMapObj(bool isActive) {
		if(this.bossMapObj != null) {
			this.bossMapObj.gameObject.SetActive(isActive);
		}
	}

	private void PlayAnim_Appear() {
		if(this.bossMapObj) {
			bossMapObj.spriteController.PlayEffect("AppearStart", "AppearEnd", 1);
		}
	}

	private void PlayAnim_Idle() {
		if(this.bossMapObj) {
			bossMapObj.spriteController.PlayEffect("IdleStart", "IdleEnd", 0);
		}
	}

	private void PlayAnim_Warning() {
		if(this.bossMapObj) {
			bossMapObj.spriteController.PlayEffect("WarningStart", "WarningEnd", 0);
		}
	}

	private void PlayAnim_Danger() {
		if(this.bossMapObj) {
			bossMapObj.spriteController.PlayEffect("DangerStart", "DangerEnd", 0);
		}
	}

	private void PlayAnim_Dead() {
		if(this.bossMapObj) {
			bossMapObj.spriteController.PlayEffect("DeadStart", "DeadEnd", 1);
		}
	}

	/// 有効フラグ
	public void Enable(bool enable) {
		if(this.bossMapObj) {
			//! nguiのactive側で機能がオフられる感じ
			this.bossMapObj.show = enable;
		}
	}

	/// <summary>
	/// The controller is bound to the parent player and the Sync phase is entered; UpdatePhase
	/// waits for the animation to end, unbinds it and returns to Idle. Idle then re-checks HP on
	/// the next frame and moves back to Warning or Danger, replaying that animation. Without a map
	/// object nothing happens and the phase is unchanged.
	/// </summary>
	public void PlaySyncAnim(string startLabel, string endLabel, SpriteController parent) {
		if(this.bossMapObj) {
			var ctrl = this.bossMapObj.spriteController;

			ctrl.SetSyncPlayer(parent);
			ctrl.PlayEffect( startLabel, endLabel, 1 );
			ChangePhase ( Phase.Sync );
		}
	}

	private void ResetSyncParent() {
		if(this.bossMapObj) {		
			this.bossMapObj.spriteController.ResetSyncPlayer();
		}
	}

	/// アニメーションスタートしているか
	private bool IsAnimPlaying() {
		if(this.bossMapObj) {
			if(this.bossMapObj.spriteController.isPlay()) {
				return true;
			}
		}
		return false;
	}
	#endregion

	#region interface
	public void AddCharacterUnit(CharacterUnit unit) {
		BossCharacterUnit bossCharacterUnit = new BossCharacterUnit();
		bossCharacterUnit.unit = unit;
		this.bossUnits.Add(bossCharacterUnit);
	}

	public void ChangePhase(Phase phase) {

		// Re-entering the current phase is ignored, so the entry animation is not restarted every
		// frame.
		if(this.phase == phase) {
			return;
		}

		this.phase = phase;
		switch(phase) {
			case Phase.None: {	// 無効状態
			} break;
			case Phase.Appear: {	// 登場
				ActivateBossMapObj(true);
				PlayAnim_Appear();
			} break;
			case Phase.Idle: {	// 待機
				PlayAnim_Idle();
			} break;
			case Phase.Warning: {	// 警戒
				PlayAnim_Warning();
			} break;
			case Phase.Danger: {	// 危険
				PlayAnim_Danger();
			} break;
			case Phase.Dead: {	// 死亡
				PlayAnim_Dead();
				// The death animation starts first, then the parts are handed to KillAllBossUnits.
				KillAllBossUnits();
			} break;
			case Phase.Destroy: {	// 破壊
				// Hides the map object; Update returns true from this phase on.
				ActivateBossMapObj(false);
			} break;
			case Phase.Sync: {	// シンク中
			} break;
		}
	}

	private void UpdatePhase() {
		switch(this.phase) {
			case Phase.None: {		// 無効状態
			} break;
			case Phase.Appear: {	// 登場
				if(false == IsAnimPlaying()) {
					ChangePhase(Phase.Idle);
				}
			} break;
			case Phase.Idle: {		// 待機
				// Death is checked before the thresholds, so a large drop can skip phases. With
				// warning 50 and danger 20, a rate of 35 goes to Warning, 15 goes straight to
				// Danger, and 0 goes to Dead.
				int hpRate = this.bodyHpRate;
				if(hpRate <= 0) {
					ChangePhase(Phase.Dead);
				} else if(hpRate <= this.dangerHpRate) {
					ChangePhase(Phase.Danger);
				} else if(hpRate <= this.warningHpRate) {
					ChangePhase(Phase.Warning);
				}
			} break;
			case Phase.Warning: {	// 警戒
				// From Warning the phase only moves down; healing above the threshold does not
				// return it to Idle.
				int hpRate = this.bodyHpRate;
				if(hpRate <= 0) {
					ChangePhase(Phase.Dead);
				} else if(hpRate <= this.dangerHpRate) {
					ChangePhase(Phase.Danger);
				}
			} break;
			case Phase.Danger: {	// 危険
				int hpRate = this.bodyHpRate;
				if(hpRate <= 0) {
					ChangePhase(Phase.Dead);
				}
			} break;
			case Phase.Dead: {		// 死亡
				// Destroy waits until the death animation stops playing; with no map object
				// IsAnimPlaying is false, so this happens on the next Update.
				if(false == this.IsAnimPlaying()) {
					ChangePhase(Phase.Destroy);
				}
			} break;
			case Phase.Destroy: {	// 破壊
			} break;
			case Phase.Sync: {		// シンク中
				if(false == this.IsAnimPlaying()) {
					ResetSyncParent();
					ChangePhase(Phase.Idle);
				}
			} break;
		}
	}

	/// ボスイベント中か
	public bool IsBossEvent() {
		// Only the entrance and death presentations count as a boss event; Sync does not.
		switch(this.phase) {
			case Phase.Appear:
			case Phase.Dead: {
				/// ボスのポジションから変化する演出中はボスイベント扱い
				return true;
			};
			default: {
				break;
			};
		}
		return false;
	}

	/// 着弾点発光
	public void Flash(Color color, int frame) {
		if(this.bossMapObj != null) {
			// Frames become seconds at 60 per second, so 30 frames gives a 0.5 s flash. Without a
			// map object the call is ignored.
			SetFlash(color, fpsInv * frame);
		}
	}
	private void SetFlash(Color flashColor, float flashTime) {
		this.flashTime 		= 1.0f;		//! 0まで減っていく
		// The duration has a floor of 0.1 s. For example, 3 frames is 0.05 s, which is raised to
		// 0.1, giving an inverse of 10.
		this.flashTimeInverse	= 1.0f / Mathf.Max(0.1f, flashTime);
		this.flashColor 	= flashColor;
	}
	private void UpdateFlash() {
		if (0.0f < this.flashTime) {
			// The timer falls from 1 to 0; once it reaches 0 this block stops writing.
			this.flashTime		= Mathf.Max(0.0f, 
										this.flashTime - Time.deltaTime * flashTimeInverse);
			// Alpha is sin(t·π/2) times the color's alpha times an ease of t. At t = 0 the sine is
			// 0, so the last color written is fully transparent and no tint is left behind.
			float radian		= this.flashTime * (Mathf.PI * 0.5f);
			float scale			= GameUtility.EaseOutCubic(this.flashTime);
			Color color 		= new Color(
										this.flashColor.r,
										this.flashColor.g,
										this.flashColor.b,
										Mathf.Sin(radian) * this.flashColor.a * scale);
			if (this.bossMapObj != null) {
				this.bossMapObj.spriteController.addColor = color;
			}
		}
	}

	/// 先制攻撃シェイク
	public void SafeShakeRight(float scalar, int count, int frame) {
		// Both vectors point along x only, so the y offset is always 0. The count becomes the
		// number of sine cycles over the shake.
		SetShake(Vector2.right * scalar, Vector2.right * (float)count, fpsInv * frame);
	}

	private void SetShake(Vector2 shakeScalar, Vector2 shakeSpeed, float shakeTime) {
		this.shakeTime 		= 1.0f;					//! 0まで減っていく
		this.shakeTimeInverse	= 1.0f / Mathf.Max(0.1f, shakeTime);
		this.shakeScalar 	= shakeScalar;
		this.shakeSpeed 	= shakeSpeed; 
	}
	private void UpdateShake() {
		if (0.0f < this.shakeTime) {
			this.shakeTime		= Mathf.Max(0.0f, 
										this.shakeTime - Time.deltaTime * shakeTimeInverse);
			// radian covers one full turn as the timer runs down, so a speed of 3 makes three
			// oscillations. At t = 0 the sine is 0, so the final write sets the local position
			// back to zero.
			float radian		= this.shakeTime * (Mathf.PI * 2.0f);
			Vector2 position	= new Vector2(
											Mathf.Sin(radian * shakeSpeed.x) * shakeScalar.x,
											Mathf.Sin(radian * shakeSpeed.y) * shakeScalar.y);
			float scale 		= GameUtility.EaseOutCubic(this.shakeTime);
			if (this.bossMapObj != null) {
				this.bossMapObj.spriteController.cachedTransform.localPosition = position * scale;
			}
		}
	}

	#endregion
}
