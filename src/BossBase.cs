/// BossUnit　や BossBodyMap　の元になるクラス
public class BossBase 
{

       #region definition
	/// 陣営
	public enum Camp {
		Friend,								//! 味方陣営ボス
		Foe,								//! 敵陣営ボス
	};

	/// ボスパーツ
	public enum Parts {
		Invalid = 0,						//! 無効
		Body,								//! ボスの本体
		Destructible,						//! 後から破壊できるオブジェクト	
	};
	#endregion

	#region member variable
	protected Camp				camp;					//! 陣営
	protected int				warningHpRate;			//! 警戒状態に入るＨＰ割合
	protected int				dangerHpRate;			//! 危険状態に入るＨＰ割合
	protected MapObjSort        bossMapObj;             //! ボスの本体に紐付いてるマップオブジェクト
	protected System.Collections.Generic.List<BossCharacterUnit> bossUnits;        //! 各ボスのパーツキャラクターユニット群
	#endregion

	protected GameManager gm {get{return GameManager.instance;}}

	#region constructor

	/// <summary>
	/// The two rates are percentages of body HP (0 to 100) compared with bodyHpRate; dangerHpRate
	/// is expected to be below warningHpRate.
	/// </summary>
	public BossBase(Camp camp, int warningHpRate, int dangerHpRate) {

		this.camp = camp;
		this.warningHpRate = warningHpRate;
		this.dangerHpRate = dangerHpRate;

		this.bossMapObj = null;
		this.bossUnits = new System.Collections.Generic.List<BossCharacterUnit>();
	}
	#endregion

	#region Interface
	public static bool IsValidParts(Parts part) {
		return part != Parts.Invalid;
	}

	/// <summary>
	/// Units are killed before the list is cleared, so KillAllBossUnits still sees every part.
	/// </summary>
	public void Destroy() {

		KillAllBossUnits();

		this.bossMapObj = null;
		this.bossUnits.Clear();
	}

	public void KillAllBossUnits() {
	}
	#endregion
}
