/*
 * Runs the page layer of the battle scene. It builds one page object per overlay (menu, continue,
 * give-up, character detail, boss boost, settings, shop and age checks) and switches among them
 * with sm.TransitTo or sm.LoadScene and a TransitMode. Each nested page's isOnTransitMode names
 * the modes it answers to; most pages pause the game in Start, and the battle overlays also hide
 * cm.battleMultiStamp while open. The Start coroutine registers the pages once common init is
 * done, then transits to the mode chosen from ed.transitParam inside the cm.SceneFadeOut callback.
 * Button handlers drive the continue flow through the stored yesCallback and noCallback, and the
 * exit methods send clear, give-up, failure or draw results per battle mode; most non-OK responses
 * end in a confirm dialog that loads the boot scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TS;
using Net;
using ExitGames.Client.MultiplayCode;
using GameBattle;

public class BattlePageManager : ManagerPageBase
{
	#region public variables
	/// ---------------------------------------------
	/// public variables

	public Transform rootPageBattleMain;
	public Transform rootPageBattleMenu;
	public Transform rootPageBattleContinue;
	public Transform rootPageBattleContinueConfirm;
	public Transform rootPageBattleContinueConfirm_Rookie;
	public Transform rootPageBattleGiveUp;
	public Transform rootPageBattleCharaDetail;

	public Transform rootPageParentAgreePaymentConfirm;
	public Transform rootPageJewellPurchase;
	public Transform rootPageAgeConfirm;
	public Transform rootPageAgeReconfirm;
	public Transform rootPageAgeError;
	public Transform rootPageAgeRegistryComplete;
	public Transform rootPageBattleBossBoost;
	public Transform rootPageDefeatAllTeamsContirm;
	public Transform rootPageOtherMenuSetting;
	private PageOtherMenuSetting pageOtherMenuSetting;
	private PageBattleBossBoost pageBattleBossBoost;
	private PageDefeatAllTeamsConfirm pageDefeatAllTeamsConfirm;

	public GameObject stageInfoObject;
	public GameObject optionMenuObject;
	public Transform optionMenuRoot;
	public Transform optionAutoRoot;
	public Transform optionSpeedRoot;

	public DataPageBattleBossBoost dataPageBattleBossBoost;
	public DataPageBattleCharaDetail dataPageBattleCharaDetail;
	public DataPageBattleContinue dataPageBattleContinue;
	public DataPageBattleContinueConfirm dataPageBattleContinueConfirm;
	public DataPageBattleContinueConfirm_Rookie dataPageBattleContinueConfirm_Rookie;
	public GiveUpWindow GUP_Labels;
	public DataPageBattleMenu dataPageBattleMenu;
	public DataPageDefeatAllTeamsConfirm dataPageDefeatAllTeamsConfirm;

	/// <summary>
	/// Per-index drop counts read by the give-up page: index i pairs with
	/// mpb.ed.GetUnitDropIconRare(i), and only entries above zero are shown. As a public serialized
	/// field, an array saved with the scene object replaces this 99-slot default, and the give-up
	/// loop follows whatever length the array has.
	/// </summary>
	public int[] battleDropCounts = new int[99];

	#endregion

	#region private variables
	/// ---------------------------------------------
	/// private variables

	/** const **/
	private static readonly Color cShadowColor_Enable	= new Color32 (70,  58,  41, 255);
	/// <summary>
	/// Label outline colours used by MenuButton.SetUseActive: the first for an enabled button, this
	/// one for a disabled button.
	/// </summary>
	private static readonly Color cShadowColor_Disable	= new Color32 (70,  70,  70, 255);

	// 所持石を消費してコンティニューしますか？対象者用
	private Action yesCallback = null;
	/// <summary>
	/// Both callbacks start as null; OpenContinueDialog stores both, while
	/// OpenContinueDialog_RookieConflict stores only yesCallback. ConnectContinue invokes
	/// yesCallback after the server accepts a continue and OnClickContineNo invokes noCallback, so
	/// calling either handler before the matching Open call throws NullReferenceException.
	/// </summary>
	private Action noCallback = null;

	/// <summary>
	/// Inspector-wired collider, sprite and label for one menu button, switched together by
	/// SetUseActive.
	/// </summary>
	[Serializable]
	public class MenuButton
	{
		public BoxCollider	collider;
		public UISprite		sprite;
		public UILabel		label;

		public MenuButton () { }

		/// <summary>
		/// Enabling restores the collider, the normal sprite, white text and the enabled shadow;
		/// disabling turns the collider off, swaps to the _off sprite and greys both the text and
		/// its shadow.
		/// </summary>
		public void SetUseActive (bool enable)
		{
			collider.enabled = enable;
			sprite.spriteName = (enable) ? "00_button_c" : "00_button_c_off";
			label.color       = (enable) ? Color.white : GameUtility.cLightGray;
			label.effectColor = (enable) ? cShadowColor_Enable : cShadowColor_Disable;
		}
	}

	/// <summary>
	/// Overlay for the age check in the shop flow. It pauses the game on Start and, when it
	/// switches on, hands the actual dialog to pm.ppm and closes the multi stamp menu if it is
	/// open.
	/// </summary>
	public class PageAgeConfirm : PageBase
	{
		public PageAgeConfirm (ManagerPageBase mpb, Transform root) : base (mpb, root) {}
		public override void Start ()
		{
			base.Start ();
			GameManager.instance.SetGamePause (true);
		}
		public override void End ()
		{
			base.End ();
		}
		public override void Update ()
		{
			base.Update ();

			// Both conditions must hold, so the dialog is only requested while the page is on and
			// isOnChanged is set.
			if (isOnChanged && isOn) {
				pm.ppm.OpenAgeConfirm ();
			}

			if (isOnChanged && isOn && cm.isOpenMultiStampMenu) {
				cm.CloseMultiStampMenu ();
			}
		}
		/// <summary>
		/// Answers only to Battle_Shop_AgeConfirm; PageBattleMain does not list this mode.
		/// </summary>
		public override bool isOnTransitMode (TransitMode transitMode)
		{
			return TransitMode.Battle_Shop_AgeConfirm == transitMode;
		}
		public void Open ()
		{
			// Reaches the mode through LoadScene on the battle scene, as the age reconfirm,
			// registry complete and parent agree pages do, whereas PageAgeError.Open and
			// PageJewellPurchase.Open call TransitTo.
			mpb.sm.LoadScene (SceneList.SceneBattle, TransitMode.Battle_Shop_AgeConfirm, false);
		}

		/// <summary>
		/// Replaces the base OnChange: it records the new state, clears prevTween and copies isOn
		/// onto every tween; with no tweens the state is still recorded before the early return.
		/// </summary>
		protected override void OnChange (bool isOn)
		{
			this.isOn = isOn;
			prevTween = false;

			if (tweens == null) {
				return;
			}

			foreach (var tween in tweens) {
				tween.isOn = this.isOn;
			}
		}

	}

	/// <summary>
	/// Same flow as PageAgeConfirm, but the dialog comes from pm.ppm.OpenAgeError and Open reaches
	/// Battle_Shop_AgeError through spm.sm.TransitTo instead of LoadScene.
	/// </summary>
	[Serializable]
	public class PageAgeError : PageBase
	{
		public PageAgeError (ManagerPageBase mpb, Transform root) : base (mpb, root) {}
		public override void Start ()
		{
			base.Start ();
			GameManager.instance.SetGamePause (true);
		}
		public override void End ()
		{
			base.End ();
		}
		public override void Update ()
		{
			base.Update ();

			if (isOnChanged && isOn) {
				pm.ppm.OpenAgeError ();
			}

			if (isOnChanged && isOn && cm.isOpenMultiStampMenu) {
				cm.CloseMultiStampMenu ();
			}
		}
		public override bool isOnTransitMode (TransitMode transitMode)
		{
			return TransitMode.Battle_Shop_AgeError == transitMode;
		}
		public void Open ()
		{
			spm.sm.TransitTo (TransitMode.Battle_Shop_AgeError, false);
		}

		protected override void OnChange (bool isOn)
		{
			this.isOn = isOn;
			prevTween = false;

			if (tweens == null) {
				return;
			}

			foreach (var tween in tweens) {
				tween.isOn = this.isOn;
			}
		}

	}

	/// <summary>
	/// Same pattern for Battle_Shop_AgeReconfirm, delegating to pm.ppm.OpenAgeReconfirm.
	/// </summary>
	public class PageAgeReconfirm : PageBase
	{
		public PageAgeReconfirm (ManagerPageBase mpb, Transform root) : base (mpb, root) {}
		public override void Start ()
		{
			base.Start ();
			GameManager.instance.SetGamePause (true);
		}
		public override void End ()
		{
			base.End ();
		}
		public override void Update ()
		{
			base.Update ();

			if (isOnChanged && isOn) {
				pm.ppm.OpenAgeReconfirm ();
			}

			if (isOnChanged && isOn && cm.isOpenMultiStampMenu) {
				cm.CloseMultiStampMenu ();
			}
		}
		public override bool isOnTransitMode (TransitMode transitMode)
		{
			return TransitMode.Battle_Shop_AgeReconfirm == transitMode;
		}
		public void Open ()
		{
			mpb.sm.LoadScene (SceneList.SceneBattle, TransitMode.Battle_Shop_AgeReconfirm, false);
		}

		protected override void OnChange (bool isOn)
		{
			this.isOn = isOn;
			prevTween = false;

			if (tweens == null) {
				return;
			}

			foreach (var tween in tweens) {
				tween.isOn = this.isOn;
			}
		}

	}

	/// <summary>
	/// Same pattern for Battle_Shop_AgeRegistryComplete, delegating to
	/// pm.ppm.OpenAgeRegistryComplete.
	/// </summary>
	public class PageAgeRegistryComplete : PageBase
	{
		public PageAgeRegistryComplete (ManagerPageBase mpb, Transform root) : base (mpb, root) {}
		public override void Start ()
		{
			base.Start ();
			GameManager.instance.SetGamePause (true);
		}
		public override void End ()
		{
			base.End ();
		}
		public override void Update ()
		{
			base.Update ();

			if (isOnChanged && isOn) {
				pm.ppm.OpenAgeRegistryComplete ();
			}

			if (isOnChanged && isOn && cm.isOpenMultiStampMenu) {
				cm.CloseMultiStampMenu ();
			}
		}
		public override bool isOnTransitMode (TransitMode transitMode)
		{
			return TransitMode.Battle_Shop_AgeRegistryComplete == transitMode;
		}
		public void Open ()
		{
			mpb.sm.LoadScene (SceneList.SceneBattle, TransitMode.Battle_Shop_AgeRegistryComplete, false);
		}

		protected override void OnChange (bool isOn)
		{
			this.isOn = isOn;
			prevTween = false;

			if (tweens == null) {
				return;
			}

			foreach (var tween in tweens) {
				tween.isOn = this.isOn;
			}
		}

	}

	/// <summary>
	/// Holds the inspector reference to the label that PageBattleBossBoost.Start fills.
	/// </summary>
	[Serializable]
	public class DataPageBattleBossBoost
	{
		public UILabel bossBoostDetailLabel;
	}
	/// <summary>
	/// Timed boss boost notice: Open stores the BossBoost and transits to Battle_BossBoost, Start
	/// pauses the game and writes the text, and Update returns to Battle_Main by itself after
	/// MAX_TIME seconds. IsOpen lets callers poll whether the notice is still up.
	/// </summary>
	[Serializable]
	public class PageBattleBossBoost : PageBase
	{
		private bool isTransited;          // 遷移処理を通ったフラグ
		private float elapsedTime;         // 経過時間
		private const float MAX_TIME = 2f; // 遷移するまでの時間
		private BossBoost bossBoost;
		private bool isOpen = false; // ウィンドウが開かれたかどうか

		private DataPageBattleBossBoost battleBossBoost { get { return bpm.dataPageBattleBossBoost; } }
		public bool IsOpen { get { return isOpen; } }

		public PageBattleBossBoost (ManagerPageBase mpb, Transform root) : base (mpb, root) {}

		public override void Start ()
		{
			base.Start ();
			GameManager.instance.SetGamePause (true);

			cm.battleMultiStamp.SetActive (false);

			// The timer and the once-only flag are reset here, so each opening gets its own full
			// two seconds and its own single transition.
			isTransited = false;
			elapsedTime = 0f;
			isOpen      = true;

			// Two lines: a fixed header from system_751 and the text built from the bossBoost
			// stored by Open; the format string itself also passes through GetLanguageData first.
			battleBossBoost.bossBoostDetailLabel.text = string.Format (mpb.ed.GetLanguageData ("{0}\n{1}"), mpb.ed.GetLanguageData ("system_751"), mpb.ed.GetBossBoostText (bossBoost, true));
		}

		public override void End ()
		{
			base.End ();

			// isOpen is cleared here too, so IsOpen turns false even when the page is left through
			// another transition than the timer.
			isOpen = false;
			cm.battleMultiStamp.SetActive (true);
		}

		public override void Update ()
		{
			base.Update ();

			// ウィンドウが表示されていないなら何もしない
			if (isOn == false) {
				return;
			}

			// ウィンドウが表示されている時に一度だけ遷移する
			if (isTransited == false) {
				// Time accumulates only while isOn is true; at 60 frames per second roughly 120
				// frames pass before the 2-second limit is reached.
				elapsedTime += Time.deltaTime;

				if (elapsedTime >= MAX_TIME) {
					// The flag is set before the transit request, so later frames while the page
					// is still on do not request Battle_Main again.
					isTransited = true;
					bossBoost = null;
					isOpen    = false;
					mpb.sm.TransitTo (TransitMode.Battle_Main, false);
				}
			}
		}
		public override bool isOnTransitMode (TransitMode transitMode)
		{
			return TransitMode.Battle_BossBoost == transitMode;
		}
		// 「現在のチームのレベルが最大で、全てのチームのレベルがボスブーストのレベルを超えている場合」に表示するウィンドウのオープン
		public void Open (BossBoost _bossBoost)
		{
			// A null BossBoost is ignored: nothing is stored, no transition is requested and
			// IsOpen keeps its previous value.
			if (_bossBoost == null) {
				return;
			}
			bossBoost = _bossBoost;
			// IsOpen becomes true before the transition, so callers see it open at once. Start
			// keeps it true.
			isOpen    = true;

			mpb.sm.TransitTo (TransitMode.Battle_BossBoost, false);
		}
	}

	[Serializable]
	public class DataPageBattleCharaDetail
	{
		public BattleCharaDetail battleCharaDetail;
	}

	/// <summary>
	/// Character detail overlay. It leaves the pause state alone and only keeps
	/// mpb.ed.isBattleCharaDetail true between Start and End; OpenCharaDetail fills
	/// battleCharaDetail before transiting here.
	/// </summary>
	[Serializable]
	public class PageBattleCharaDetail : PageBase
	{
		public PageBattleCharaDetail (ManagerPageBase mpb, Transform root) : base (mpb, root)
		{
			// Runs once, when the manager's Start registers the page: the flag starts false and
			// battleCharaDetail.AddAlphaList is called with bpm.
			mpb.ed.isBattleCharaDetail = false;
			bpm.dataPageBattleCharaDetail.battleCharaDetail.AddAlphaList (bpm);
		}

		public override void Start ()
		{
			base.Start ();
			mpb.ed.isBattleCharaDetail = true;
		}
		public override void End ()
		{
			base.End ();
			mpb.ed.isBattleCharaDetail = false;
		}
		public override void Update ()
		{
			base.Update ();
		}
		public override bool isOnTransitMode (TransitMode transitMode)
		{
			return TransitMode.Battle_CharaDetail == transitMode;
		}
	}

	[Serializable]
	public class DataPageBattleContinue
	{
		public UILabel continueBodyLabel;
	}
	/// <summary>
	/// Continue prompt for Battle_Continue. The body is formatted with a cost of 1 and the current
	/// mpb.ed.getPlayerJewel, matching the one-jewel cost that OnClickContineYes checks.
	/// </summary>
	[Serializable]
	public class PageBattleContinue : PageBase
	{
		public PageBattleContinue (ManagerPageBase mpb, Transform root) : base (mpb, root) {}
		private DataPageBattleContinue battleContinue { get { return bpm.dataPageBattleContinue; } }

		public override void Start ()
		{
			base.Start ();
			GameManager.instance.SetGamePause (true);

			cm.battleMultiStamp.SetActive (false);

			battleContinue.continueBodyLabel.text = string.Format (mpb.ed.GetLanguageData ("system_408"), 1, mpb.ed.getPlayerJewel);
		}
		public override void End ()
		{
			base.End ();

			cm.battleMultiStamp.SetActive (true);
		}
		public override void Update ()
		{
			base.Update ();
		}
		public override bool isOnTransitMode (TransitMode transitMode)
		{
			return TransitMode.Battle_Continue == transitMode;
		}
	}

	[Serializable]
	public class DataPageBattleContinueConfirm
	{
		public UILabel continueBodyLabel;
		public UILabel jewelnumLabel;
	}

	/// <summary>
	/// First step of the standard continue flow; OpenContinueDialog and
	/// OnClickCloseJewelPurchaseWindow both transit here. Its text carries the same cost of 1, and
	/// jewelnumLabel is not written by this page.
	/// </summary>
	[Serializable]
	public class PageBattleContinueConfirm : PageBase
	{
		public PageBattleContinueConfirm (ManagerPageBase mpb, Transform root) : base (mpb, root) {}
		private DataPageBattleContinueConfirm battleContinueConfirm { get { return bpm.dataPageBattleContinueConfirm; } }

		public override void Start ()
		{
			base.Start ();
			GameManager.instance.SetGamePause (true);

			cm.battleMultiStamp.SetActive (false);

			battleContinueConfirm.continueBodyLabel.text = string.Format (mpb.ed.GetLanguageData ("system_580"), 1);
		}
		public override void End ()
		{
			base.End ();

			cm.battleMultiStamp.SetActive (true);
		}
		public override void Update ()
		{
			base.Update ();
		}
		public override bool isOnTransitMode (TransitMode transitMode)
		{
			return TransitMode.Battle_ContinueConfirm == transitMode;
		}
	}

	[Serializable]
	public class DataPageBattleContinueConfirm_Rookie
	{
		public UILabel continueBodyLabel;
		public UILabel jewelnumLabel;
	}

	/// <summary>
	/// Variant opened by OpenContinueDialog_RookieConflict through Battle_Continue_RookieConflict,
	/// with its own text system_1206 and the same cost of 1.
	/// </summary>
	[Serializable]
	public class PageBattleContinueConfirm_Rookie : PageBase
	{
		public PageBattleContinueConfirm_Rookie (ManagerPageBase mpb, Transform root) : base (mpb, root) { }
		private DataPageBattleContinueConfirm_Rookie battleContinueConfirm_Rookie { get { return bpm.dataPageBattleContinueConfirm_Rookie; } }

		public override void Start ()
		{
			base.Start ();
			GameManager.instance.SetGamePause (true);

			cm.battleMultiStamp.SetActive (false);

			battleContinueConfirm_Rookie.continueBodyLabel.text = string.Format (mpb.ed.GetLanguageData ("system_1206"), 1);
		}
		public override void End ()
		{
			base.End ();

			cm.battleMultiStamp.SetActive (true);
		}
		public override void Update ()
		{
			base.Update ();
		}
		public override bool isOnTransitMode (TransitMode transitMode)
		{
			return TransitMode.Battle_Continue_RookieConflict == transitMode;
		}
	}

	/// <summary>
	/// Inspector references for the give-up window; PageBattleGiveUp writes text in Start and
	/// resizes and moves these widgets in Update.
	/// </summary>
	[Serializable]
	public class GiveUpWindow
	{
		public UISprite         bgSprite;
		public UnitDropIconList dropIconList;
		public UILabel          titleLabel;
		public UILabel          detailLabel;
		public UILabel          giveUpLabel;
		public UISprite         yesButton;
		public UISprite         noButton;
	}

	/// <summary>
	/// One window serves Battle_GiveUp, Battle_GiveUpConfirm and Battle_Withdrawal. Text is chosen
	/// in Start and layout in Update, both by the battle mode read from
	/// SingleObject&lt;ExternalData&gt;.instance: Tower and League get a compact layout without
	/// drop icons, every other mode lists the drops collected so far.
	/// </summary>
	[Serializable]
	public class PageBattleGiveUp : PageBase
	{
		public PageBattleGiveUp (ManagerPageBase mpb, Transform root) : base (mpb, root) {}

		private GiveUpWindow dataGiveUpWindow { get { return bpm.GUP_Labels; } }

		public override void Start ()
		{
			base.Start ();
			GameManager gm = GameManager.instance;
			gm.SetGamePause (true);

			// 外部データの初期化
			dataGiveUpWindow.detailLabel.languageID = string.Empty;

			// Only the Tower case clears languageID on the title and give-up labels and writes
			// their text; in League and the default case those labels keep their own languageID
			// and only detailLabel text changes.
			switch (SingleObject<ExternalData>.instance.battleMode) {
			case GameConfig.BattleMode.Tower: // 詰みＳバトルのみ
				dataGiveUpWindow.titleLabel.languageID = string.Empty;
				dataGiveUpWindow.titleLabel.text    = mpb.ed.GetLanguageData ("system_1196"); // この挑戦を断念しますか？
				dataGiveUpWindow.giveUpLabel.languageID = string.Empty;
				dataGiveUpWindow.giveUpLabel.text    = mpb.ed.GetLanguageData ("ui_title_0080"); // 撤退
				dataGiveUpWindow.detailLabel.text    = mpb.ed.GetLanguageData ("system_1197"); // 元の階層まで戻ります
				break;

			case GameConfig.BattleMode.League: // リーグ戦のみ
				dataGiveUpWindow.detailLabel.text    = mpb.ed.GetLanguageData ("system_795"); // 次の対戦相手とバトルを開始します。\nご準備よろしいでしょうか？
				break;

			default:
				dataGiveUpWindow.detailLabel.text    = mpb.ed.GetLanguageData ("system_405"); // このバトルを断念しますか？
				break;
			}

			cm.battleMultiStamp.SetActive (false);
		}
		public override void End ()
		{
			base.End ();

			cm.battleMultiStamp.SetActive (true);
		}

		/// <summary>
		/// Moves a widget vertically in local space, keeping its x and z.
		/// </summary>
		private void SetWidgetPositionY (UIWidget widget, float y)
		{
			var pos = widget.cachedTransform.localPosition;
			pos.y = y;
			widget.cachedTransform.localPosition = pos;
		}


		public override void Update ()
		{
			base.Update ();

			// Layout work runs only while isOnChanged and isOn are both true.
			if (isOnChanged && isOn) {
				switch (SingleObject<ExternalData>.instance.battleMode) {
				case GameConfig.BattleMode.Tower: // 詰みＳバトルのみ
					// Compact layout in local units: a 400-high background, the detail text
					// centred 70 above the origin, the give-up label 30 below it and both buttons
					// at -100. League jumps to this case, so a change here applies to both modes.
					dataGiveUpWindow.bgSprite.height = 400;

					dataGiveUpWindow.detailLabel.height = 130;
					dataGiveUpWindow.detailLabel.pivot = UIWidget.Pivot.Center;
					dataGiveUpWindow.detailLabel.cachedTransform.localPosition = Vector3.up * 70;


					dataGiveUpWindow.giveUpLabel.height = 30;
					dataGiveUpWindow.giveUpLabel.cachedTransform.localPosition = Vector3.down * 30;

					SetWidgetPositionY (dataGiveUpWindow.yesButton, -100);
					SetWidgetPositionY (dataGiveUpWindow.noButton, -100);

					break;

				case GameConfig.BattleMode.League: // リーグ戦のみ
					// Towerと同じ見栄え
					goto case GameConfig.BattleMode.Tower;

				default:

					// Parallel lists with one entry per shown drop: pluralType[k] is the rarity
					// type of some index i and pluralCount[k] its count, kept in index order.
					List<int> pluralType = new List<int> ();
					List<int> pluralCount = new List<int> ();

					for (int i = 0; i < bpm.battleDropCounts.Length; i++) {
						int type = mpb.ed.GetUnitDropIconRare (i);
						// Indices whose GetUnitDropIconRare result is below 1 have no icon and are
						// skipped even when their count is positive.
						if (type < 1) {
							continue;
						}

						int iconCount = 0;
						if (i < bpm.battleDropCounts.Length) {
							iconCount = bpm.battleDropCounts [i];
						}

						// Zero or negative counts are left out, so an index appears only if it has
						// a rarity type and a positive count.
						if (iconCount > 0) {
							pluralType.Add (type);
							pluralCount.Add (iconCount);
						}
					}
					// The background grows by 100 for every full five drop types because the
					// division truncates: 0 to 4 types give 530, 5 to 9 give 630, 10 give 730.
					int count = (pluralType.Count <= 0) ? 0 : pluralType.Count / 5;
					dataGiveUpWindow.bgSprite.height = 530 + count * 100;
					// dropIconList receives both lists in matching order; with nothing collected
					// both are empty.
					dataGiveUpWindow.dropIconList.Init (pluralType, pluralCount);

					break;
				}
			}
		}
		public override bool isOnTransitMode (TransitMode transitMode)
		{
			return ((transitMode == TransitMode.Battle_GiveUp) || (transitMode == TransitMode.Battle_GiveUpConfirm)) ||
				(TransitMode.Battle_Withdrawal == transitMode);
		}
	}

	/// <summary>
	/// Base battle page. Its isOnTransitMode answers to the play mode and to the in-battle overlay
	/// modes; the shop and age modes are not listed.
	/// </summary>
	[Serializable]
	public class PageBattleMain : PageBase
	{
		public PageBattleMain (ManagerPageBase mpb, Transform root) : base (mpb, root) {}
		public override void Start ()
		{
			base.Start ();
			// Start unpauses the game; handlers that go back to Battle_Main, such as
			// OnClickBackButton and ConnectContinue, also unpause explicitly before transiting.
			GameManager.instance.SetGamePause (false);
		}
		public override void End ()
		{
			base.End ();
		}
		public override void Update ()
		{
			base.Update ();
		}
		public override bool isOnTransitMode (TransitMode transitMode)
		{
			return (transitMode == TransitMode.Battle_Main) ||
				(transitMode == TransitMode.Battle_Menu) ||
				(transitMode == TransitMode.Battle_OtherMenu_Setting) ||
				(transitMode == TransitMode.Battle_Continue) ||
				(transitMode == TransitMode.Battle_ContinueConfirm) ||
				(transitMode == TransitMode.Battle_CharaDetail) ||
				(transitMode == TransitMode.Battle_GiveUp) ||
				(transitMode == TransitMode.Battle_GiveUpConfirm) ||
				(transitMode == TransitMode.Battle_BossBoost) ||
			    (transitMode == TransitMode.Battle_DefeatAllTeamsConfirm) ||
				(TransitMode.Battle_Withdrawal == transitMode);
		}
	}

	[Serializable]
	public class DataPageBattleMenu
	{
		public UILabel MissionNameLabel;
		public UILabel MissionPurposeLabel;

		public CommonMissionSpacialRewardItems missionSpacialRewardItems;

		public UIGrid ruleRoot;

		public Tween pageTween;

		public CommonButtonSetting giveUpButtonSetting;
		public CommonButtonSetting retreatButtonSetting;

		///<summary>
		///モードによって撤退オプションを切り替える関数
		///if (Now_Mode != Sroad) { giveUp }
		///if (Now_Mode == Sroad) { retreat }
		/// Note : Sroadと一緒くたにしなければならないギミックを持つBattleModeに関してはこの関数を実行しないように！！
		///</summary>
		public void SetMenuSetting(GameConfig.StageCategory _category)
		{
			switch(_category)
			{
			case GameConfig.StageCategory.SRoad:

				giveUpButtonSetting.gameObject.SetActive(false);
				retreatButtonSetting.gameObject.SetActive(true);

				break;
			default:
				giveUpButtonSetting.gameObject.SetActive(true);
				retreatButtonSetting.gameObject.SetActive(false);

				break;
			}
		}
	}

	[Serializable]
	public class PageBattleMenu : PageBase
	{
		/// <summary>
		/// Pool of rule icons, created on the first Start; its null state also marks that first
		/// Start for the reward tween setup below.
		/// </summary>
		private DataObjectPoolList<MissionRuleIcon> ruleList;

		public PageBattleMenu (ManagerPageBase mpb, Transform root) : base (mpb, root) {}

		private DataPageBattleMenu dataBattleMenu { get { return bpm.dataPageBattleMenu; } }

		public override void Start ()
		{
			base.Start ();
			GameManager.instance.SetGamePause (true);

			cm.battleMultiStamp.SetActive (false);

			// Mission data is read from mpb.ed.userInfo.selectMissionData on every Start, so
			// reopening the menu refreshes the labels.
			SelectMissionData selectMissionData = mpb.ed.userInfo.selectMissionData;
			var missionInfo = mpb.ed.GetMissionInfo ((uint)selectMissionData.mission_id);
            var chapterPublicID = string.Empty;
            var chapterName = string.Empty;
            var purposeText = string.Empty;
			dataBattleMenu.SetMenuSetting ((GameConfig.StageCategory)selectMissionData.category);

			switch ((GameConfig.StageCategory)selectMissionData.category) {
			case GameConfig.StageCategory.SideStory:
			case GameConfig.StageCategory.SideStoryHard:
				// Side stories show CHAPTER with the mission's publicID instead of a stage pair;
				// the purpose line is empty when clearConditionsId is null or empty.
				chapterPublicID = string.Format ("CHAPTER {0}", missionInfo.publicID);
				dataBattleMenu.MissionNameLabel.text = chapterPublicID + "\n" + selectMissionData.name;
                purposeText = (!String.IsNullOrEmpty(missionInfo.clearConditionsId)) ? mpb.ed.GetLanguageData(missionInfo.clearConditionsId) : string.Empty;
				dataBattleMenu.MissionPurposeLabel.text = purposeText;
				break;
			case GameConfig.StageCategory.SRoad:
				chapterName = mpb.ed.GetLanguageData ("common_name_561");
				// The chained assignment also overwrites selectMissionData.name with the
				// common_name_561 text, so later readers of that name get it too.
				dataBattleMenu.MissionNameLabel.text = selectMissionData.name = chapterName;
				purposeText = mpb.ed.GetLanguageData ("system_765");
				dataBattleMenu.MissionPurposeLabel.text = purposeText;
				break;
			default:
				// For stage_public_id 3 and publicID 12 this gives " 03-12", so the label reads
				// "STAGE  03-12" with two spaces, then the mission name on a second line.
				chapterPublicID = string.Format (" {0:D2}-{1:D2}", selectMissionData.stage_public_id, missionInfo.publicID);
				dataBattleMenu.MissionNameLabel.text = "STAGE " + chapterPublicID + "\n" + selectMissionData.name;
                purposeText = (!String.IsNullOrEmpty(missionInfo.clearConditionsId)) ? mpb.ed.GetLanguageData(missionInfo.clearConditionsId) : string.Empty;
				dataBattleMenu.MissionPurposeLabel.text = purposeText;
				break;
			}

			dataBattleMenu.missionSpacialRewardItems.Initialize ((uint)selectMissionData.mission_id, missionInfo);

			// ミッションスペシャル報酬アイテムのアルファのTween初期化
			if (ruleList == null) {
				// This block must stay above the ruleList creation: it relies on ruleList still
				// being null to add the reward widgets to pageTween's alpha list only once, on the
				// first Start.
				foreach (var item in dataBattleMenu.missionSpacialRewardItems.rewardIconParent) {
					var widgets = item.gameObject.transform.GetComponentsInChildren<UIWidget> (true);
					for (var i = 0; i < widgets.Length; ++i) {
						dataBattleMenu.pageTween.AddAlphaList (widgets [i]);
					}
				}
			}

			if (ruleList == null) {
				ruleList = new DataObjectPoolList<MissionRuleIcon> (dataBattleMenu.ruleRoot.gameObject, 1);
			}

			// Looks the mission info up again by the same id rather than reusing missionInfo from
			// above.
			SetMissionRule (mpb.ed.GetMissionInfo ((uint)selectMissionData.mission_id));

			if (mpb.ed.battleMode == GameConfig.BattleMode.League) {
				// 称号なしの設定
				bpm.SetOpponentTitle ();
                bpm.leaguePlate.SetGlossEffect(false);

				// Assigning replaces any earlier callWhenTweenIn, so repeated Starts do not stack
				// callbacks; the gloss is turned off now and back on, with the plate tweens
				// restarted, when the menu tween comes in.
				dataBattleMenu.pageTween.callWhenTweenIn = () => {
                    bpm.leaguePlate.SetGlossEffect(true);
					bpm.leaguePlate.ResetToBeginningAllTween ();
				};
			}
		}

		private void SetMissionRule (MissionInfo missionInfo)
		{
			// Every pooled icon is disabled and released before the new set is taken, so icons
			// from an earlier mission do not stay visible.
			foreach (var rule in ruleList.ObjectPoolList) {
				rule.SetDisable ();
				rule.IsUse = false;
			}

			var missionRuleSpriteNames = MissionEnum.GetMissionRuleSpriteName (missionInfo);
			// With no rule sprites the method returns before Reposition, leaving the grid with all
			// icons disabled.
			if (!missionRuleSpriteNames.Any ()) {
				return;
			}
			for (var i = 0; i < missionRuleSpriteNames.Count; ++i) {
				// Each sprite name takes one icon from FindEntityPool, which is enabled with that
				// sprite and marked IsUse.
				var missionRule = ruleList.FindEntityPool ();
				missionRule.SetEnable (missionRuleSpriteNames [i]);
				missionRule.IsUse = true;
			}

			// The grid is laid out again once the enabled set is final.
			dataBattleMenu.ruleRoot.Reposition ();
		}

		public override void End ()
		{
			base.End ();

			cm.battleMultiStamp.SetActive (true);
		}
		public override void Update ()
		{
			base.Update ();
		}
		public override bool isOnTransitMode (TransitMode transitMode)
		{
			return TransitMode.Battle_Menu == transitMode;
		}
	}

	[Serializable]
	public class DataPageDefeatAllTeamsConfirm
	{
	}
	/// <summary>
	/// Confirmation overlay opened through OpenDefeatAllTeamsConfirmWindow and closed by
	/// OnClickDefeatAllTeamsConfirmOk, which returns to Battle_Main. The data class it reads has no
	/// members.
	/// </summary>
	[Serializable]
	public class PageDefeatAllTeamsConfirm : PageBase
	{
		public PageDefeatAllTeamsConfirm (ManagerPageBase mpb, Transform root) : base (mpb, root) { }

		private DataPageDefeatAllTeamsConfirm defeatAllTeamsConfirm { get { return bpm.dataPageDefeatAllTeamsConfirm; } }

		public override void Start ()
		{
			base.Start ();
			GameManager.instance.SetGamePause (true);

			cm.battleMultiStamp.SetActive (false);
		}
		public override void End ()
		{
			base.End ();

			cm.battleMultiStamp.SetActive (true);
		}
		public override void Update ()
		{
			base.Update ();
		}
		public override bool isOnTransitMode (TransitMode transitMode)
		{
			return TransitMode.Battle_DefeatAllTeamsConfirm == transitMode;
		}
		public void Open ()
		{
			mpb.sm.TransitTo (TransitMode.Battle_DefeatAllTeamsConfirm, false);
		}
	}

	/// <summary>
	/// Shop overlay for buying jewels during battle; unlike the age pages it reaches its dialog
	/// through SingleObject&lt;PurchaseManager&gt;.instance.ppm rather than pm.ppm, and Open uses
	/// TransitTo.
	/// </summary>
	[Serializable]
	public class PageJewellPurchase : PageBase
	{
		public PageJewellPurchase (ManagerPageBase mpb, Transform root) : base (mpb, root) {}
		public override void Start ()
		{
			base.Start ();
			GameManager.instance.SetGamePause (true);
		}
		public override void End ()
		{
			base.End ();
		}
		public override void Update ()
		{
			base.Update ();

			if (isOnChanged && isOn) {
				SingleObject<PurchaseManager>.instance.ppm.OpenJewelPurchaseBattle ();
			}

			if (isOnChanged && isOn && cm.isOpenMultiStampMenu) {
				cm.CloseMultiStampMenu ();
			}
		}
		public override bool isOnTransitMode (TransitMode transitMode)
		{
			return TransitMode.Battle_Shop_JewellPurchase == transitMode;
		}
		public void Open ()
		{
			mpb.sm.TransitTo (TransitMode.Battle_Shop_JewellPurchase, false);
		}

		protected override void OnChange (bool isOn)
		{
			this.isOn = isOn;
			prevTween = false;

			if (tweens == null) {
				return;
			}

			foreach (var tween in tweens) {
				tween.isOn = this.isOn;
			}
		}
	}

	/// <summary>
	/// Settings overlay. Open stores isLanguage and the callback before transiting, and Update
	/// hands them to cm.OpenMenuSettingDialog when the page turns on, so the fields must be set
	/// before the TransitTo call.
	/// </summary>
	[Serializable]
	public class PageOtherMenuSetting : PageBase
	{
		private bool isLanguage;
		private Action callback;

		public PageOtherMenuSetting (ManagerPageBase mpb, Transform root) : base (mpb, root) {}
		public override void Start ()
		{
			base.Start ();
			GameManager.instance.SetGamePause (true);
		}
		public override void End ()
		{
			base.End ();
		}
		public override void Update ()
		{
			base.Update ();

			if (isOnChanged && isOn) {
				cm.OpenMenuSettingDialog (isLanguage, false, callback);
			}
		}
		public override bool isOnTransitMode (TransitMode transitMode)
		{
			return TransitMode.Battle_OtherMenu_Setting == transitMode;
		}
		public void Open (bool _isLanguage, Action _callback)
		{
			isLanguage = _isLanguage;
			callback = _callback;
			mpb.sm.TransitTo (TransitMode.Battle_OtherMenu_Setting, false);
		}

		protected override void OnChange (bool isOn)
		{
			this.isOn = isOn;
			prevTween = false;

			if (tweens == null) {
				return;
			}

			foreach (var tween in tweens) {
				tween.isOn = this.isOn;
			}
		}
	}

	/// <summary>
	/// Parent payment consent overlay, same pattern as the age pages: reached through LoadScene and
	/// delegating to pm.ppm.OpenParentAgreePaymentConfirm.
	/// </summary>
	[Serializable]
	public class PageParentAgreePaymentConfirm : PageBase
	{
		public PageParentAgreePaymentConfirm (ManagerPageBase mpb, Transform root) : base (mpb, root) { }

		public override void Start ()
		{
			base.Start ();
			GameManager.instance.SetGamePause (true);
		}
		public override void End ()
		{
			base.End ();
		}
		public override void Update ()
		{
			base.Update ();

			if (isOnChanged && isOn) {
				pm.ppm.OpenParentAgreePaymentConfirm ();
			}

			if (isOnChanged && isOn && cm.isOpenMultiStampMenu) {
				cm.CloseMultiStampMenu ();
			}
		}
		public override bool isOnTransitMode (TransitMode transitMode)
		{
			return TransitMode.Battle_Shop_ParentAgreePaymentConfirm == transitMode;
		}
		public void Open ()
		{
			mpb.sm.LoadScene (SceneList.SceneBattle, TransitMode.Battle_Shop_ParentAgreePaymentConfirm, false);
		}

		protected override void OnChange (bool isOn)
		{
			this.isOn = isOn;
			prevTween = false;

			if (tweens == null) {
				return;
			}

			foreach (var tween in tweens) {
				tween.isOn = this.isOn;
			}
		}
	}

	#endregion

	#region public method
	/// --------------------------------------------
	/// public method

	// ===== オプションボタンを一時的に消すため ===== ここから
	/// <summary>
	/// オプションボタンを一時的に無くしたマジックナンバーやら
	/// 
	/// レイアウトを階層リーグの見栄えに調整してる
	/// </summary>
	public void ChageToLeagueUI()
	{
		// Fixed local positions for the HP and ATK rows in the league layout; the SPD row is
		// shown, the cost hidden, and both background sprites get league colours.
		detailCharaHp.transform.localPosition = new Vector2 (24, 30.4f);
		detailCharaAtk.transform.localPosition = new Vector2 (24, -2.2f);
		detailCharaSpd.SetActive (true);

		charaCost.SetActive (false);

		charaDetailTopBGImg.color = new Color32 (255, 119, 51, 255);
		charaDetailCernterBGImg.color = new Color32 (255, 203, 121, 255);
	}

	/// <summary>
	/// メニュー項目を階層リーグ用に変更する
	/// </summary>
	public void ChangeLayoutMenuByLeague()
	{
		// Swaps the mission, sub-mission and rule grid objects for the attribute map and opponent
		// info. Awake calls this in League mode, so ed.otherLeagueTeam must already be set by
		// then.
		mission.SetActive (false);
		subMission.SetActive (false);
		missionTypeGrid.SetActive (false);

		menuAttributeMap.SetActive (true);
		menuOtherPlayerInfo.SetActive (true);

		menuOtherPlayerName.text = ed.otherLeagueTeam.playerName;
	}
	/// <summary>
	/// Inspector references used in this file only by ChageToLeagueUI and ChangeLayoutMenuByLeague.
	/// </summary>
	public GameObject detailCharaHp;
	public GameObject detailCharaAtk;
	public GameObject detailCharaSpd;

	public GameObject mission;
	public GameObject subMission;
	public GameObject missionTypeGrid;
	public GameObject charaCost;
	public GameObject menuAttributeMap;
	public GameObject menuOtherPlayerInfo;
	public UILabel menuOtherPlayerName;
	// ===== オプションボタンを一時的に消すため ===== ここまで
	public LeagueLeaguePlate leaguePlate;
	/// <summary>
	/// Recoloured by ChageToLeagueUI for the league layout.
	/// </summary>
	public UISprite charaDetailTopBGImg;
	public UISprite charaDetailCernterBGImg;


	public void SetOpponentTitle()
	{
		// Sets the plate from the opponent's titleId; PageBattleMenu.Start calls this for League
		// battles each time the menu opens.
		leaguePlate.SetLeaguePlate(ed.otherLeagueTeam.titleId);
	}

	/// <summary>
	/// Setup coroutine. It waits a frame at a time until SceneManager.isInitializeCommon is true,
	/// adjusts the PvP layout, registers all sixteen pages, and only in the fade callback transits
	/// to the start mode and sets isReady, so isReady stays false while pages are being created.
	/// </summary>
	private IEnumerator Start ()
	{
		while (!SceneManager.isInitializeCommon) {
			yield return null;
		}

		switch (ed.battleMode) {
		case GameConfig.BattleMode.PvP:
			stageInfoObject.SetActive (false);
			optionMenuObject.SetActive (false);
			// Order matters: speed first takes auto's old position, then auto takes the hidden
			// menu button's position, so both shift one slot. Reversing the two lines would put
			// both at the menu position.
			optionSpeedRoot.localPosition = optionAutoRoot.localPosition;
			optionAutoRoot.localPosition = optionMenuRoot.localPosition;
			break;
		}

		pages.AddPage (new PageBattleMain (this, rootPageBattleMain));
		pages.AddPage (new PageBattleMenu (this, rootPageBattleMenu));
		pages.AddPage (new PageBattleContinue (this, rootPageBattleContinue));
		pages.AddPage (new PageBattleContinueConfirm (this, rootPageBattleContinueConfirm));
		pages.AddPage (new PageBattleGiveUp (this, rootPageBattleGiveUp));
		pages.AddPage (new PageBattleCharaDetail (this, rootPageBattleCharaDetail));

		pages.AddPage (new PageParentAgreePaymentConfirm (this, rootPageParentAgreePaymentConfirm));
		pages.AddPage (new PageJewellPurchase (this, rootPageJewellPurchase));
		pages.AddPage (new PageAgeConfirm (this, rootPageAgeConfirm));
		pages.AddPage (new PageAgeReconfirm (this, rootPageAgeReconfirm));
		pages.AddPage (new PageAgeError (this, rootPageAgeError));
		pages.AddPage (new PageAgeRegistryComplete (this, rootPageAgeRegistryComplete));
		pages.AddPage (new PageBattleContinueConfirm_Rookie (this, rootPageBattleContinueConfirm_Rookie));
		// These three pages are also kept in fields because public methods open them later;
		// calling those methods before this point dereferences a null field.
		pages.AddPage (pageOtherMenuSetting = new PageOtherMenuSetting (this, rootPageOtherMenuSetting));
		pages.AddPage (pageBattleBossBoost = new PageBattleBossBoost (this, rootPageBattleBossBoost));
		pages.AddPage (pageDefeatAllTeamsConfirm = new PageDefeatAllTeamsConfirm (this, rootPageDefeatAllTeamsContirm));

		cm.SceneFadeOut (() => {
			// CheckStartTransitMode picks the first mode from Battle_Main and ed.transitParam.
			TransitPage (CheckStartTransitMode (TransitMode.Battle_Main, ed.transitParam));
			isReady = true;
		});
	}

	/// <summary>
	/// Unity calls OnEnable before Start, so on the first enable this runs only if common init has
	/// already finished, in which case Start also reaches the same fade call; later re-enables
	/// repeat the fade and start transit.
	/// </summary>
	private void OnEnable ()
	{
		if (SceneManager.isInitializeCommon) {
			cm.SceneFadeOut (() => {
				TransitPage (CheckStartTransitMode (TransitMode.Battle_Main, ed.transitParam));
				isReady = true;
			});
		}
	}

	public override void Awake ()
	{
		base.Awake ();
		// SetParam runs before the league check, and the league layout is applied here, before
		// Start registers any page.
		SetParam (SceneList.SceneBattle);

		if (ed.battleMode == GameConfig.BattleMode.League) {
			ChageToLeagueUI ();
			ChangeLayoutMenuByLeague ();
		}
	}

	protected override void Update ()
	{
		base.Update ();
	}

	public void OnClickOptionButton ()
	{
		SingleObject<AudioManager>.instance.SE_UI_play (AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		// The callback closes the dialog and returns to the battle menu, unless ed.transitParam.to
		// is Battle_GameOver, in which case it only closes the dialog.
		pageOtherMenuSetting.Open (true, () => {
			cm.CloseDialog ();
			if ((TransitMode)ed.transitParam.to != TransitMode.Battle_GameOver) {
				sm.TransitTo (TransitMode.Battle_Menu, false);
			}
		});
	}

	// ギブアップ・ステータス引き継ぎ有り
	public void OnClickGiveUpDialogButton ()
	{
		SingleObject<AudioManager>.instance.SE_UI_play (AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		GameManager.instance.GameOverExit ();
	}

	public void OnClickGiveUpButton ()
	{
		SingleObject<AudioManager>.instance.SE_UI_play (AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		sm.TransitTo (TransitMode.Battle_GiveUpConfirm, false);
	}

	public void OnClickGiveUpYesButton ()
	{
		SingleObject<AudioManager>.instance.SE_UI_play (AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		GameManager.instance.GameGiveUpExit ();
	}

	public void OnClickGiveUpNoButton ()
	{
		SingleObject<AudioManager>.instance.SE_UI_play (AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
		// In Tower battles No goes back to Battle_Main when ed.transitParam.to is
		// Battle_Withdrawal_Confirm and to Battle_Menu otherwise; in other modes it returns to the
		// menu, or to Battle_GameOver once IsGameOver is true.
		if (ed.battleMode == GameConfig.BattleMode.Tower) {
			sm.TransitTo ((TransitMode)ed.transitParam.to == TransitMode.Battle_Withdrawal_Confirm ? TransitMode.Battle_Main : TransitMode.Battle_Menu, false);
		} else {
			sm.TransitTo (!GameManager.instance.IsGameOver () ? TransitMode.Battle_Menu : TransitMode.Battle_GameOver, false);
		}
	}

	public override void OnClickBackButton ()
	{
		SingleObject<AudioManager>.instance.SE_UI_play (AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
		GameManager.instance.SetGamePause (false);
		sm.TransitTo (TransitMode.Battle_Main, false);
	}

	public void OnClickContineConfirmYes ()
	{
		SingleObject<AudioManager>.instance.SE_UI_play (AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		sm.TransitTo (TransitMode.Battle_Continue, false);
	}

	public void OnClickContineConfirmNo ()
	{
		SingleObject<AudioManager>.instance.SE_UI_play (AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
		// OnClickContineNo requests Battle_GiveUp and runs noCallback; the TransitTo that follows
		// then requests Battle_GiveUpConfirm. The cancel sound is also played again inside
		// OnClickContineNo.
		OnClickContineNo ();
		sm.TransitTo (TransitMode.Battle_GiveUpConfirm, false);
	}

	public void OnClickContineYes ()
	{
		SingleObject<AudioManager>.instance.SE_UI_play (AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		// Worked case: with 0 jewels wantSpendJewel is -1, so the purchase dialog opens; with 3
		// jewels it is 2 and the continue request is sent. The cast to int happens before the
		// subtraction.
		int haveJewel = (int) ed.getPlayerJewel;

		int needJewel = 1;

		int wantSpendJewel = haveJewel - needJewel;

		if (wantSpendJewel < 0) {
			// Yes closes the dialog and calls um.ToBattleJewelPurchase; No closes it and returns
			// to the Battle_Continue prompt.
			cm.OpenCommonDialog (CommonManager.CommonDialogType.JewelPurchase, (closeDialogYes) => {
				closeDialogYes ();
				um.ToBattleJewelPurchase ();
			}, (closeDialogNo) => {
				closeDialogNo ();
				sm.TransitTo (TransitMode.Battle_Continue, false);
			});
		} else {
			// Normal battles pass 1 and every other mode passes 2 as the mode argument of
			// nm.Continue.
			uint battleMode = ed.battleMode != GameConfig.BattleMode.Normal ? 2u : 1u;
			ConnectContinue (ed.userInfo.hash, battleMode);
		}
	}

	/// <summary>
	/// Sends the continue request. On OK it runs yesCallback, unpauses and returns to Battle_Main,
	/// so one of the OpenContinueDialog methods must have stored yesCallback first. Any other
	/// status opens a network error dialog whose yes calls this method again with the same hash and
	/// mode and whose no loads the boot scene.
	/// </summary>
	private void ConnectContinue (string _hash, uint _mode)
	{
		nm.Continue (_hash, _mode, (res) => {
			StatusCode statusCode = (StatusCode) res.status_code;
			
			switch (statusCode) {
			case StatusCode.OK:
				yesCallback ();
				GameManager.instance.SetGamePause (false);
				sm.TransitTo (TransitMode.Battle_Main, false);
				break;
			default:
				cm.OpenCommonDialog (CommonManager.CommonDialogType.NetworkConnectError, (dialogYes) => {
					dialogYes ();
					ConnectContinue (_hash, _mode);
				}, (dialogNo) => {
					dialogNo ();
					SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneBoot, TransitMode.Boot_Top, false);
				});
				break;
			}
		});
	}

	/// <summary>
	/// Stores only yesCallback, closes any common dialog, pauses and shows the rookie continue
	/// page; noCallback keeps whatever an earlier OpenContinueDialog stored.
	/// </summary>
	public void OpenContinueDialog_RookieConflict (Action _yesCallback)
	{
		yesCallback = _yesCallback;

		cm.CloseDialog ();
		GameManager.instance.SetGamePause (true);
		sm.TransitTo (TransitMode.Battle_Continue_RookieConflict, false);
	}

	/// <summary>
	/// Entry point of the standard continue flow: both callbacks are stored first, then
	/// Battle_ContinueConfirm is shown with the game paused.
	/// </summary>
	public void OpenContinueDialog (Action _yesCallback, Action _noCallback)
	{
		yesCallback = _yesCallback;
		noCallback  = _noCallback;

		cm.CloseDialog ();
		GameManager.instance.SetGamePause (true);
		sm.TransitTo (TransitMode.Battle_ContinueConfirm, false);
	}

	public void OnClickContineNo ()
	{
		SingleObject<AudioManager>.instance.SE_UI_play (AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
		sm.TransitTo (TransitMode.Battle_GiveUp, false);
		noCallback();
	}

	public void OnClickMenuOpen ()
	{
		// Acts only while the target mode is Battle_Main or Battle_Menu; in any other mode the tap
		// is ignored.
		switch ((TransitMode)ed.transitParam.to) {
		case TransitMode.Battle_Main:
		case TransitMode.Battle_Menu:
			break;
		default:
			return;
		}

		// A false return from SetGamePause(true) aborts before the sound plays, so no transition
		// is made.
		if (!GameManager.instance.SetGamePause (true)) {
			return;
		}

		SingleObject<AudioManager>.instance.SE_UI_play (AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		// From Battle_Main this opens the menu; when the menu is already the target, sm.LoadScene
		// is called with no arguments instead.
		if ((TransitMode)ed.transitParam.to != TransitMode.Battle_Menu) {
			sm.TransitTo (TransitMode.Battle_Menu, false);
		} else {
			sm.LoadScene ();
		}

	}

	public void OnClickAuto ()
	{
		SingleObject<AudioManager>.instance.SE_UI_play (AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		GameManager.instance.ChangeAuto ();
	}

	public void OnClickCloseCharaDetail ()
	{
		SingleObject<AudioManager>.instance.SE_UI_play (AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		sm.TransitTo (TransitMode.Battle_Main, false);
	}

	/// <summary>
	/// A plain transit to Battle_Main with no sound and no unpause call of its own.
	/// </summary>
	public void StartBattleMainMode ()
	{
		sm.TransitTo (TransitMode.Battle_Main, false);
	}

	/// <summary>
	/// Returning from the jewel shop re-pauses and goes back to the continue confirmation, not to
	/// the continue prompt.
	/// </summary>
	public void OnClickCloseJewelPurchaseWindow ()
	{
		GameManager.instance.SetGamePause (true);
		sm.TransitTo (TransitMode.Battle_ContinueConfirm, false);
	}

	#region クリア・ギブアップ・ドロー・ディスコネクトリザルト

	/// <summary>
	/// Sends the clear result for the current battle mode. Each branch posts to the server and
	/// moves on only inside the response callback, where a non-OK status shows a NetworkConflict
	/// confirm that loads the boot scene; PvP hands its response to ResponsePvPResult and League
	/// goes through RequestRtPVPResultAPI.
	/// </summary>
	public void ClearBattleExit ()
	{
		var gameManager = GameManager.instance;

		switch (ed.battleMode) {
		case GameConfig.BattleMode.Normal:

			// The team copy is taken before the request goes out; on OK it is stored as
			// missionResultData.beforeCharas.
			List<CharaData> beforeSoloCharas = CopyMissionTeamCharaData();

			// The first battle in the app reports through FirstPlay and goes to the downloader
			// scene instead of the result screen.
			if (ed.IsInAppFirstBattle) {
				ed.nm.FirstPlay ((res) => {
					StatusCode statusCode = (StatusCode) res.status_code;
					switch (statusCode) {
					case StatusCode.OK:
						BattleInterruptedData.Destroy ();
						SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneDownLoader, TransitMode.DownLoader_DownLoader, false);
						break;
					default:
						cm.OpenConfirmDialog (CommonManager.ConfirmDialogType.NetworkConflict, (dialogYes) => {
							dialogYes ();
							SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneBoot, TransitMode.Boot_Top, false);
						});
						break;
					}
				});
			} else {
				ed.nm.ResultSolo (ed.userInfo.hash, ed.getSubMissionAchievements.ToArray (), ed.userInfo.selectMissionData.getCoin, gameManager.excludeDrops, gameManager.excludeGems, (res) => {
					StatusCode statusCode = (StatusCode) res.status_code;
					switch (statusCode) {
					case StatusCode.OK:
						SetMissionResultData (beforeSoloCharas);
						BattleInterruptedData.Destroy ();
						// Epilogue story mode is set for the mission: in the first callback a
						// story play wipes into the story player and otherwise the result scene
						// loads; the second callback always loads the result scene.
						ed.SetMissionStoryMode ((uint)ed.userInfo.selectMissionData.mission_id, GameConfig.StoryMode.Epilogue, () => {
							if (ed.userInfo.isStoryPlay) {
								cm.TransitionWipeIn (() => SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneStoryPlayer, TransitMode.StoryPlayer_Top, false));
							} else {
								SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneBattleResult, TransitMode.BattleResult_MainRewardPrepare, false);
							}
						}, () => {
							SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneBattleResult, TransitMode.BattleResult_MainRewardPrepare, false);
						});
						break;
					default:
						cm.OpenConfirmDialog (CommonManager.ConfirmDialogType.NetworkConflict, (dialogYes) => {
							dialogYes ();
							SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneBoot, TransitMode.Boot_Top, false);
						});
						break;
					}
				});
			}
			break;

		case GameConfig.BattleMode.Multi:

			// Host and guest report through different requests: the host uses the hash from
			// nm.startMultiHostData plus sub-mission, coin and left-player data, the guest only
			// its own hash and the left players.
			if (ed.GetMissionPlayMode () == ExternalData.MissionPlayMode.MultiHost) { // ホスト
				List<CharaData> beforeHostCharas = CopyMissionTeamCharaData ();

				ed.nm.ResultMultiHost (ed.nm.startMultiHostData.hash, ed.getSubMissionAchievements.ToArray (), ed.userInfo.selectMissionData.getCoin, SingleObject<MultiplayManager>.instance.leftPlayerIdList, gameManager.excludeDrops, gameManager.excludeGems, (res) => {
					StatusCode statusCode = (StatusCode) res.status_code;
					switch (statusCode) {
					case StatusCode.OK:
						SetMissionResultData (beforeHostCharas);
						SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneBattleResult, TransitMode.BattleResult_MainRewardPrepare, false);
						break;
					default:
						cm.OpenConfirmDialog (CommonManager.ConfirmDialogType.NetworkConflict, (dialogYes) => {
							dialogYes ();
							SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneBoot, TransitMode.Boot_Top, false);
						});
						break;
					}
				});
			} else { // ゲスト
				List<CharaData> beforeGuestCharas = CopyMissionTeamCharaData ();

				ed.nm.ResultMultiGuest (ed.userInfo.hash, SingleObject<MultiplayManager>.instance.leftPlayerIdList, gameManager.excludeDrops, gameManager.excludeGems, (res) => {
					StatusCode statusCode = (StatusCode) res.status_code;
					switch (statusCode) {
					case StatusCode.OK:
						SetMissionResultData (beforeGuestCharas);
						// Guests go to the guest reward page with the mission result data just
						// filled by SetMissionResultData.
						BattleResultPageManager.TransitToResultGuestReward (ed.missionResultData);
						break;
					default:
						cm.OpenConfirmDialog (CommonManager.ConfirmDialogType.NetworkConflict, (dialogYes) => {
							dialogYes ();
							SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneBoot, TransitMode.Boot_Top, false);
						});
						break;
					}
				});
			}
			break;

		case GameConfig.BattleMode.PvP:
			// ed.damageTo and ed.damageFrom are sent in the pvpPlayerHp and espPlayerHp positions;
			// this clear path passes 1u where FailedBattleExit passes 2u.
			int pvpPlayerHp = ed.damageTo;
			int espPlayerHp = ed.damageFrom;
			ed.nm.Result (ed.userInfo.hash, 1u, pvpPlayerHp, espPlayerHp, ResponsePvPResult);


			break;
		case GameConfig.BattleMode.Tower:
			// interruptedEnemySets is set and the team copied before the request. On OK the
			// recorded map count is the mission's mapCount, whereas the give-up and failure paths
			// record mapIndex.
			ed.interruptedEnemySets = ed.userInfo.enemySets;
			List<CharaData> beforeCharas = CopyTowerTeamAllCharaData ();
			ed.nm.ResultSRoad (ed.userInfo.hash, ed.GetUsedTowerTeam (), ed.GetTowerAnalysis (), ed.getSubMissionAchievements.ToArray (), ed.userInfo.selectMissionData.getCoin, (uint)gameManager.getMaxCombo, (res) => {

				StatusCode statusCode = (StatusCode) res.status_code;
				switch (statusCode) {
				case StatusCode.OK:
					SetTowerResultData (ed.GetMissionInfo (ed.missionId).mapCount, beforeCharas);
					BattleInterruptedData.Destroy ();

					ed.SetMissionStoryMode ((uint)ed.userInfo.selectMissionData.mission_id, GameConfig.StoryMode.Epilogue, () => {
						if (ed.userInfo.isStoryPlay) {
							cm.TransitionWipeIn (() => SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneStoryPlayer, TransitMode.StoryPlayer_Top, false));
						} else {
							SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneBattleResult, TransitMode.BattleResult_MainRewardPrepare, false);
						}
					}, () => {
						SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneBattleResult, TransitMode.BattleResult_MainRewardPrepare, false);
					});
					break;
				default:
					cm.OpenConfirmDialog (CommonManager.ConfirmDialogType.NetworkConflict, (dialogYes) => {
						dialogYes ();
						SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneBoot, TransitMode.Boot_Top, false);
					});
					break;
				}
			});
			break;
		case GameConfig.BattleMode.League:
			// A null or empty hash is sent as the literal "empty"; the give-up, failure and draw
			// paths pass ed.userInfo.hash unchanged.
			string hash = String.IsNullOrEmpty (ed.userInfo.hash) ? "empty" : ed.userInfo.hash;
			uint winner = 1;
			uint giveup = 0;
			uint turn = (uint) gameManager.getTurn;
			uint combo = (uint) gameManager.getMaxCombo;

			var resultCode = gameManager.resultCode;
			// giveup stays 0 for a plain win, becomes 1 when the result code matches EnemyGiveUp
			// and 2 when it matches EnemyDisconnect; EnemyGiveUp is tested first, so it wins if
			// both match.
			if (GameManager.IsResultMatch(resultCode, GameManager.ResultCode.EnemyGiveUp)) {
				giveup = 1;
			} else if (GameManager.IsResultMatch(resultCode, GameManager.ResultCode.EnemyDisconnect)) {
				giveup = 2;
			}

			// The league result is recorded locally as Win before the request is sent.
			ed.SetLeagueResultData (winner, giveup, turn, combo);
			ed.leagueResultData = ed.GetLeagueResultData (GameConfig.LeagueResultType.Win, false);
			RequestRtPVPResultAPI (hash, winner, giveup, turn, combo);
			break;
		}
	}

	/// <summary>
	/// Handles the PvP clear response: OK goes to the arena result, ClosedPvp gets its own confirm
	/// and any other status the NetworkConflict confirm; both confirms load the boot scene.
	/// </summary>
	private void ResponsePvPResult (CommonData resultRes)
	{
		switch ((StatusCode) resultRes.status_code) {
		case StatusCode.OK:
			SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneArena, TransitMode.Arena_ResultPrepare, false);
			break;
		case StatusCode.ClosedPvp:
			cm.OpenConfirmDialog (CommonManager.ConfirmDialogType.ClosedPvp, (dialogYes) => {
				dialogYes ();
				SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneBoot, TransitMode.Boot_Top, false);
			});
			break;
		default:
			cm.OpenConfirmDialog (CommonManager.ConfirmDialogType.NetworkConflict, (dialogYes) => {
				dialogYes ();
				SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneBoot, TransitMode.Boot_Top, false);
			});
			break;
		}
	}

	/// <summary>
	/// Sends a voluntary give-up for the current battle mode. Normal, multi host and Tower wait for
	/// the server and then call TransitToGiveUp; multi guests and PvP only clear local mission
	/// state and leave without a request; League goes through RequestRtPVPResultAPI.
	/// </summary>
	public void GiveUpBattleExit ()
	{
		switch (ed.battleMode) {
		case GameConfig.BattleMode.Normal:
			SingleObject<NetworkManager>.instance.GiveUp (2, ed.userInfo.hash, 1, (res) => {
				StatusCode statusCode = (StatusCode) res.status_code;
				switch (statusCode) {
				case StatusCode.OK:
					BattleInterruptedData.Destroy ();
					TransitToGiveUp ();
					break;
				default:
					cm.OpenConfirmDialog (CommonManager.ConfirmDialogType.NetworkConflict, (dialogYes) => {
						dialogYes ();
						SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneBoot, TransitMode.Boot_Top, false);
					});
					break;
				}
			});
			break;
		case GameConfig.BattleMode.Multi:
			if (ed.GetMissionPlayMode () == ExternalData.MissionPlayMode.MultiHost) { // ホスト
				// The host passes 1 as the first argument here and 2 in FailedBattleExit; the last
				// argument is 2 for the host and 1 for Normal in both methods.
				SingleObject<NetworkManager>.instance.GiveUp (1, ed.nm.startMultiHostData.hash, 2, (res) => {
					StatusCode statusCode = (StatusCode) res.status_code;
					switch (statusCode) {
					case StatusCode.OK:
						TransitToGiveUp ();
						break;
					default:
						cm.OpenConfirmDialog (CommonManager.ConfirmDialogType.NetworkConflict, (dialogYes) => {
							dialogYes ();
							SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneBoot, TransitMode.Boot_Top, false);
						});
						break;
					}
				});
			} else { // ゲスト
				// Guests reset the multi player list and the mission hash and save userInfo before
				// going home.
				ed.ResetMultiPlayerListData ();
				ed.userInfo.ResetMissionHash ();
				ed.userInfo.Save ();
				cm.CloseMultiStampMenu ();
				SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneHome, TransitMode.Home_Home, false);
			}
			break;
		case GameConfig.BattleMode.PvP:
			ed.userInfo.ResetMissionHash ();
			ed.userInfo.Save ();
			SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneArena, TransitMode.Arena_Top, false);
			break;
		case GameConfig.BattleMode.Tower:
			ed.interruptedEnemySets = ed.userInfo.enemySets;
			var beforeCharas = CopyTowerTeamAllCharaData ();
			// mapIndex is narrowed to ushort for the request and also stored as clearMap on OK;
			// the fourth argument is 1 here and 2 in FailedBattleExit.
			ed.nm.GiveUpSRoad (ed.userInfo.hash, ed.GetUsedTowerTeam (), ed.GetTowerAnalysis (), 1, (ushort)GameManager.instance.mapIndex, (res) => {
				StatusCode statusCode = (StatusCode) res.status_code;
				switch (statusCode) {
				case StatusCode.OK:
					SetTowerResultData (GameManager.instance.mapIndex, beforeCharas);
					BattleInterruptedData.Destroy ();
					TransitToGiveUp ();
					break;
				default:
					cm.OpenConfirmDialog (CommonManager.ConfirmDialogType.NetworkConflict, (dialogYes) => {
						dialogYes ();
						SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneBoot, TransitMode.Boot_Top, false);
					});
					break;
				}
			});

			break;

		case GameConfig.BattleMode.League:
			var gameManager = GameManager.instance;
			// League give-up reports type 2 with giveup 1, and isSendGiveUp is set on GameManager
			// before the request.
			uint gameOver = 2;
			uint giveup = 1;
			uint turn = (uint) gameManager.getTurn;
			uint combo = (uint) gameManager.getMaxCombo;

			gameManager.isSendGiveUp = true;

			ed.SetLeagueResultData (gameOver, giveup, turn, combo);
			ed.leagueResultData = ed.GetLeagueResultData (GameConfig.LeagueResultType.Lose, false);

			RequestRtPVPResultAPI (ed.userInfo.hash, gameOver, giveup, turn, combo);
			break;

		}
	}

	/// <summary>
	/// Marks the league result as a friend battle and loads the friend result page only for a
	/// status that IsLeagueResponseOk accepts; other statuses do nothing here.
	/// </summary>
	private void ToFriendBattleResult (CommonData cd)
	{
		if (NetworkManager.IsLeagueResponseOk ((StatusCode)cd.status_code)) {
			ed.leagueResultData.battleKind = ExternalData.LeagueBattleKind.FriendBattle;
			SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneLeagueResult, TransitMode.LeagueResult_FriendBattle, false);
		}
	}

	/// <summary>
	/// Decides what happens when the team falls. Missions with the NoContinue rule send game over
	/// at once. Normal battles and multi hosts get a continue dialog whose yes callback calls
	/// SendContinue; PvP, Tower and League always send game over.
	/// </summary>
	public void ContinueBattle ()
	{
		if (!IsValidContinue ()) {
			SingleObject<BattleInfoConnecter>.instance.SendGameOver ();
			return;
		}

		switch (ed.battleMode) {
		// For Multi: the host shares the Normal path; when GameManager.instance.battleMode is not
		// Multi the PvP path sends game over; a guest with GameManager in Multi does nothing here.
		case GameConfig.BattleMode.Multi:
			if (ed.GetMissionPlayMode () == ExternalData.MissionPlayMode.MultiHost) {
				goto case GameConfig.BattleMode.Normal;
			}
			if (GameManager.instance.battleMode != GameConfig.BattleMode.Multi) {
				goto case GameConfig.BattleMode.PvP;
			}

			break; // マルチのゲストなら コンティニューのステートに遷移しないため
		case GameConfig.BattleMode.Normal:
			// With isRookieProductRelease set and no jewel left, the rookie continue page is used
			// and no noCallback is stored; otherwise the standard dialog gets an empty no
			// callback.
			if (SingleObject<NetworkManager>.instance.isRookieProductRelease &&
			    ed.getPlayerJewel < 1u) {

				OpenContinueDialog_RookieConflict (() => {
					SingleObject<BattleInfoConnecter>.instance.SendContinue ();
				});

			} else {
				OpenContinueDialog (
					() => {
						SingleObject<BattleInfoConnecter>.instance.SendContinue ();
					}, () => {
					});
			}

			break;
		case GameConfig.BattleMode.PvP:
			SingleObject<BattleInfoConnecter>.instance.SendGameOver ();
			break;
		case GameConfig.BattleMode.Tower:
			SingleObject<BattleInfoConnecter>.instance.SendGameOver ();
			break;
		case GameConfig.BattleMode.League:
			SingleObject<BattleInfoConnecter>.instance.SendGameOver ();
			break;
		}
	}

	/// <summary>
	/// True unless the selected mission carries MissionEnum.Rule.NoContinue.
	/// </summary>
	private bool IsValidContinue ()
	{
		return (!MissionEnum.CheckRule (ed.userInfo.selectMissionData, MissionEnum.Rule.NoContinue));
	}

	/// <summary>
	/// Sends a loss after the battle is lost. It follows GiveUpBattleExit, except that the multi
	/// host passes 2 as first argument, PvP posts a Result with 2u, Tower passes 2, the guest path
	/// does not reset the multi player list, and League derives giveup from the player's own result
	/// code.
	/// </summary>
	public void FailedBattleExit ()
	{
		switch (ed.battleMode) {
		case GameConfig.BattleMode.Normal:
			SingleObject<NetworkManager>.instance.GiveUp (2, ed.userInfo.hash, 1, (res) => {
				StatusCode statusCode = (StatusCode) res.status_code;
				switch (statusCode) {
				case StatusCode.OK:
					BattleInterruptedData.Destroy ();
					TransitToGiveUp ();
					break;
				default:
					cm.OpenConfirmDialog (CommonManager.ConfirmDialogType.NetworkConflict, (dialogYes) => {
						dialogYes ();
						SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneBoot, TransitMode.Boot_Top, false);
					});
					break;
				}
			});
			break;
		case GameConfig.BattleMode.Multi:
			if (ed.GetMissionPlayMode () == ExternalData.MissionPlayMode.MultiHost) { // ホスト
				SingleObject<NetworkManager>.instance.GiveUp (2, ed.nm.startMultiHostData.hash, 2, (res) => {
					StatusCode statusCode = (StatusCode) res.status_code;
					switch (statusCode) {
					case StatusCode.OK:
						TransitToGiveUp ();
						break;
					default:
						cm.OpenConfirmDialog (CommonManager.ConfirmDialogType.NetworkConflict, (dialogYes) => {
							dialogYes ();
							SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneBoot, TransitMode.Boot_Top, false);
						});
						break;
					}
				});
			} else { // ゲスト
				ed.userInfo.ResetMissionHash ();
				ed.userInfo.Save ();
				cm.CloseMultiStampMenu ();
				SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneHome, TransitMode.Home_Home, false);
			}
			break;
		case GameConfig.BattleMode.PvP:
			var pvpPlayerHp = ed.damageTo;
			var espPlayerHp = ed.damageFrom;
			// Unlike the clear path, which routes through ResponsePvPResult, this callback
			// destroys BattleInterruptedData on OK and has no ClosedPvp case.
			ed.nm.Result (ed.userInfo.hash, 2u, pvpPlayerHp, espPlayerHp, (resultRes) => {
				StatusCode statusCode = (StatusCode) resultRes.status_code;
				switch (statusCode) {
				case StatusCode.OK:
					BattleInterruptedData.Destroy ();
					SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneArena, TransitMode.Arena_ResultPrepare, false);
					break;
				default:
					cm.OpenConfirmDialog (CommonManager.ConfirmDialogType.NetworkConflict, (dialogYes) => {
						dialogYes ();
						SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneBoot, TransitMode.Boot_Top, false);
					});
					break;
				}
			});
			break;
		case GameConfig.BattleMode.Tower:
			ed.interruptedEnemySets = ed.userInfo.enemySets;
			var beforeCharas = CopyTowerTeamAllCharaData ();
			ed.nm.GiveUpSRoad (ed.userInfo.hash, ed.GetUsedTowerTeam (), ed.GetTowerAnalysis (), 2, (ushort)GameManager.instance.mapIndex, (res) => {
				StatusCode statusCode = (StatusCode) res.status_code;
				switch (statusCode) {
				case StatusCode.OK:
					SetTowerResultData (GameManager.instance.mapIndex, beforeCharas);
					BattleInterruptedData.Destroy ();
					TransitToGiveUp ();
					break;
				default:
					cm.OpenConfirmDialog (CommonManager.ConfirmDialogType.NetworkConflict, (dialogYes) => {
						dialogYes ();
						SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneBoot, TransitMode.Boot_Top, false);
					});
					break;
				}
			});

			break;
		case GameConfig.BattleMode.League:
			var gameManager = GameManager.instance;
			uint type = 2;
			uint giveup = 0;
			uint turn = (uint) gameManager.getTurn;
			uint combo = (uint) gameManager.getMaxCombo;

			var resultCode = gameManager.resultCode;
			// giveup is 1 for the GiveUp result code and 2 for Disconnect, tested in that order;
			// otherwise it stays 0.
			if (GameManager.IsResultMatch(resultCode, GameManager.ResultCode.GiveUp)) {
				giveup = 1;
			} else if (GameManager.IsResultMatch(resultCode, GameManager.ResultCode.Disconnect)) {
				giveup = 2;
			}

			ed.SetLeagueResultData (type, giveup, turn, combo);
			ed.leagueResultData = ed.GetLeagueResultData (GameConfig.LeagueResultType.Lose, false);
			RequestRtPVPResultAPI (ed.userInfo.hash, type, giveup, turn, combo);
			break;
		}
	}

	/// <summary>
	/// Reports a draw through the league request with type 3 and giveup 0, whatever ed.battleMode
	/// is.
	/// </summary>
	public void DrawBattleExit ()
	{
		var gameManager = GameManager.instance;
		uint type = 3u;
		uint giveup = 0;
		uint turn = (uint) gameManager.getTurn;
		uint combo = (uint) gameManager.getMaxCombo;

		ed.SetLeagueResultData (type, giveup, turn, combo);
		ed.leagueResultData = ed.GetLeagueResultData (GameConfig.LeagueResultType.Draw, false);
		RequestRtPVPResultAPI (ed.userInfo.hash, type, giveup, turn, combo);
	}

	/// <summary>
	/// Picks the return scene from ed.stageTypeIndex: Story and any unlisted category go to the
	/// normal story stage list, the hard and side story categories to their own lists, Event and
	/// Trial to the event lists, and SRoad to the battle result scene.
	/// </summary>
	private void TransitToGiveUp ()
	{
		switch ((GameConfig.StageCategory)ed.stageTypeIndex) {
		case GameConfig.StageCategory.Story:
		default:
			SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneMission, TransitMode.Mission_Story_Stage_Normal, false);
			break;
		case GameConfig.StageCategory.StoryHard:
			SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneMission, TransitMode.Mission_Story_Stage_Hard, false);
			break;
		case GameConfig.StageCategory.Event:
			SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneMission, TransitMode.Mission_Event_Stage, false);
			break;
		case GameConfig.StageCategory.Trial:
			SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneMission, TransitMode.Mission_Event_Stage_Trial, false);
			break;
		case GameConfig.StageCategory.SRoad:
			SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneBattleResult, TransitMode.BattleResult_MainRewardPrepare, false);
			break;
		case GameConfig.StageCategory.SideStory:
			SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneMission, TransitMode.Mission_Story_Stage_SideStoryNormal, false);
			break;
		case GameConfig.StageCategory.SideStoryHard:
			SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneMission, TransitMode.Mission_Story_Stage_SideStoryHard, false);
			break;
		}
	}

	/// <summary>
	/// 戦闘終了時にAP/JP/ドロップ報酬があった時にドロップ報酬計算に必要な現在のキャラデータをコピってリストを作成
	/// </summary>
	/// <returns>The mission team chara data.</returns>
	private List<CharaData> CopyMissionTeamCharaData ()
	{
		List<CharaData> result = new List< CharaData > ();

		// マルチプレイ
		if (ed.battleMode == GameConfig.BattleMode.Multi) {
			// Multi drops null entries and those IsExsistCharaData rejects, so surviving members
			// are packed together before padding.
			foreach (var charaData in ed.getMultiTeamCharaData) {
				if (charaData == null) {
					continue; // pass
				}
				if (!ed.IsExsistCharaData (charaData.chara_no)) {
					continue; // deleted unit.
				}

				result.Add (new CharaData (charaData));
			}

			// 削除済みなどで 編成が０体の時へ
			int entryCount = (ed.multi_player_list.multi_guest.Count != 2) ? // ゲストが２人ではないなら４人目がいる
			                 4 : 2;

			// Example: three surviving members with multi_guest.Count 3 give an entryCount of 4,
			// so one null is added; with Count 2 the target is 2 and a list already that long is
			// left as is.
			for (int index_team = result.Count; index_team < entryCount; index_team++) {
				result.Add (null);
			}
		}
		// シングルプレイ
		else {
			// Single play keeps null slots in place and builds a new CharaData from each other
			// entry, so the list length equals the team's slot count.
			foreach (var charaData in ed.getCurrentTeamCharaDatas) {
				result.Add (charaData != null ? new CharaData (charaData) : null);
			}
		}
		return result;
	}


	private void SetMissionResultData (List<CharaData> beforeCharas)
	{
		ed.missionResultData.beforeCharas = beforeCharas;
	}

	private List<CharaData> CopyTowerTeamAllCharaData ()
	{
		// The 3 is only the starting capacity; the list takes as many entries as
		// GetTowerTeamAllCharaDatas returns, nulls included.
		var result = new List<CharaData> (3);

		foreach (var cd in ed.GetTowerTeamAllCharaDatas ()) {
			result.Add (cd == null ? null : new CharaData (cd));
		}

		return result;
	}

	/// <summary>
	/// Fills sroadResultData with the before-team snapshot, the map count to show (mapCount on
	/// clear, mapIndex on give-up or failure) and the best combo from GameManager.
	/// </summary>
	private void SetTowerResultData (int clearMap, List<CharaData> beforeCharas)
	{
		ed.sroadResultData.beforeCharas = beforeCharas;
		ed.sroadResultData.clearMap = clearMap;
		ed.sroadResultData.maxHit = GameManager.instance.getMaxCombo;
	}

	/// <summary>
	/// リーグ専用リザルト情報の作成
	/// </summary>
	/// <param name="hash">Hash.</param>
	/// <param name="type">Type.</param>
	/// <param name="giveup">Giveup.</param>
	/// <param name="turn">Turn.</param>
	/// <param name="combo">Combo.</param>
	private void RequestRtPVPResultAPI (string hash, uint type, uint giveup, uint turn, uint combo)
	{
		// With league result data present and an opponent season different from the current one,
		// nothing is sent: a LeagueRefresh confirm takes the player home instead.
		if (ed.isLeagueResultData && ed.opponentPlayerData.seasonId != ed.getCurrentLeagueSeasonId) {
			cm.OpenConfirmDialog (CommonManager.ConfirmDialogType.LeagueRefresh, (closeDialog) => {
				closeDialog ();
				SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneHome, TransitMode.Home_Home, false);
			});
			return;
		}

		// Friend battles stop the MultiplayManager connection and send only hash, type and giveup
		// to the practice result.
		if (ed.isFriendBattle) {
			SingleObject<MultiplayManager>.instance.ConnectStop ();
			ed.nm.RtPvP2PracticeResult (hash, type, giveup, (res) => {
				if (NetworkManager.IsLeagueResponseOk ((StatusCode)res.status_code)) {
					SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneLeagueResult, TransitMode.LeagueResult_FriendBattle, false);
				}
			});
		} else if (!ed.isCompleteLeagueTutorialBattle) {
			// Both remaining branches send the same RtPvP2Result with turn, combo and
			// GetLeagueResultInfo(false) and load the rank-exp result page. In every branch a
			// status that IsLeagueResponseOk rejects loads no scene here.
			ed.nm.RtPvP2Result (hash, type, giveup, turn, combo, ed.GetLeagueResultInfo (false), (res) => {
				if (NetworkManager.IsLeagueResponseOk ((StatusCode)res.status_code)) {
					SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneLeagueResult, TransitMode.LeagueResult_PlayerRankExp, false);
				}
			});
		} else {
			ed.nm.RtPvP2Result (hash, type, giveup, turn, combo, ed.GetLeagueResultInfo (false), (res) => {
				if (NetworkManager.IsLeagueResponseOk ((StatusCode)res.status_code)) {
					SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneLeagueResult, TransitMode.LeagueResult_PlayerRankExp, false);
				}
			});
		}
	}

	public void OnClickOpenMultiStampMenu ()
	{
		// Opens the stamp menu only when CommonManager has an instance and its pageManager is set.
		if (SingleObject<CommonManager>.isInstance && SingleObject<CommonManager>.instance.pageManager) {
			SingleObject<CommonManager>.instance.pageManager.OpenMultiStampMenu ();
		}
	}

	public void OpenBossBoostWindow (BossBoost _bossBoost)
	{
		pageBattleBossBoost.Open (_bossBoost);
	}

	/// <summary>
	/// True from the boss boost page's Open until its timer runs out or its End runs.
	/// </summary>
	public bool IsOpenBossBoostWindow ()
	{
		return pageBattleBossBoost.IsOpen;
	}

	public void OnClickDefeatAllTeamsConfirmOk ()
	{
		sm.TransitTo (TransitMode.Battle_Main, false);
	}

	public void OpenDefeatAllTeamsConfirmWindow ()
	{
		pageDefeatAllTeamsConfirm.Open ();
	}

	public bool IsOpenDefeatAllTeamsConfirmWindow ()
	{
		// Reads this manager's transitMode, so it is true only while the current mode is
		// Battle_DefeatAllTeamsConfirm.
		return TransitMode.Battle_DefeatAllTeamsConfirm == transitMode;
	}

	public void OpenCharaDetail (CharaData _charaData, CharacterUnit unit, Skill skill, Skill sskill)
	{
		// The data is set on battleCharaDetail before the transit, so the page shows this unit
		// when it opens.
		dataPageBattleCharaDetail.battleCharaDetail.SetCharaData (_charaData, unit, skill, sskill);
		sm.TransitTo (TransitMode.Battle_CharaDetail, false);
	}

	public void CloseCharaDetail ()
	{
		// Same target as OnClickCloseCharaDetail, without the sound.
		sm.TransitTo (TransitMode.Battle_Main, false);
	}

	#endregion

	#endregion
}
