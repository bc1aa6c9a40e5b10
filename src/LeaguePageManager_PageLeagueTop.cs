/*
 * Fills and animates the league top page. DataPageLeagueTop holds the scene references the page
 * writes into and creates the stage banner. PageLeagueTop.Start runs a few resets on every entry,
 * but the data fetch, season setup, button creation, popup queue start and accordion setup run
 * only once, guarded by isInitialized. SetUIBySeason runs six setters, each of which switches on
 * ed.selectedSeasonType to pick texts, badges and gauges. Update then drives the accordion
 * progress, the Final-season time label, the campaign tween cycle and the maintenance fallback
 * every frame. The campaign animation is a chain of two tweens: the last one's callback raises
 * isCampAnimEnd, and CheckCampaignAnimCycle polls that flag to restart the chain.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using ExitGames.Client.MultiplayCode;
using Net;

public partial class LeaguePageManager : ManagerPageBase {

	/// <summary>
	/// Serialized bundle of page widgets; the only object it creates itself is the stage banner,
	/// instantiated once at runtime.
	/// </summary>
	[Serializable] public class DataPageLeagueTop {

		/// <summary>チャンピオングランプリシーズンの完了一次予選条件</summary>
		public enum CompletePrelimType {
			/// <summary>S10到達</summary>
			AchieveS10 = 0,
			/// <summary>準々決勝進出</summary>
			AchieveJoinFinal = 1,
			/// <summary>最大値</summary>
			Max = 2,
		}

		/// <summary>
		/// Kept out of serialization because it is filled at runtime by CreateBanner; its non-null
		/// value is what stops a second instantiation.
		/// </summary>
		[NonSerialized] public BannerLeagueStageBase stageBanner;
		public Transform stageBannerRoot;
		public UIProgressBar bg;
		public LeagueMenuButton newsButton;
		public LeagueMenuButton rewardButton;
		public LeagueMenuButton rankingButton;
		public LeagueMenuButton recordButton;
		public GameObject seasonInfo;
		public TextureString seasonTypeTexture;
		public UILabel openNumber;
		public UILabel limitTime;		// 開放期間
		public UILabel nextSeason;
		public GameObject porposeDialogButton;	// オススメ確認ダイアログボタン

		public GameObject finalLeagueInfo;	// チャンピオングランプリ参加回数表示
		public UILabel needTitlePoint;		// 次の勤務評定に到達するために必要なポイント
		public UILabel remainJoinNumber;	// チャンピオングランプリ出場可能回数
		public UISlider remainTitleBar;		// 参加到達ゲージ
		public GameObject remainUpdateButton;	// 参加回数更新ボタン
		public GameObject remainUpdateButtonForS10; // S10用の更新ボタン
		public GameObject leaguePlatePrefab;	// 昇進プレート prefab
		public Transform leaguePlateAnchor;		// 昇進プレート親

		public UILabel pointString; // ポイント表記文字
		public UILabel currentPoint; // 現在のポイント表示
		public GameObject currentRankingInfo;	// 現在のチャンピオングランプリ順位表示
		public UILabel currentRank;	// 現在の順位
		public UISlider titleSlider;	// 対戦評定ゲージ
		public UILabel cautionLabel;	// ポイントについての説明文
		public UILabel adviceLabel;	// アドバイス
		public GameObject successJoinFinal;	// チャンピオングランプリから一時予選へ移行成功
		public GameObject maxLabel;	// 上限ポイントに達したときの表示
		public UILabel specialRule;	// 特殊ルールで限定されている部分
		public GameObject itemUpdateIcon;	 // カードや装備、特技更新アイコン

		public TweenAlpha campaignTweenAlpha;
		public TweenPosition campaginTweenPosition;
		public UILabel campaignLabel;
		public GameObject campaignInfo;	// キャンペーン期間

		public TokkouButton tokkouButton;

		public GameObject schedule;	 // 巡業予定

		public Transform confirmButtonAnchor;
		public GameObject confirmButtonPrefab;

		public Transform friendBattleButtonAnchor;
		public GameObject friendBattleButtonPrefab;

		public UILabelScrollerLangIds adviceTelopLabel; // テロップ模様のアドバイス
		public GameObject adviceTelop; // テロップ模様のアドバイス
		public List<GameObject> maintenanceDisableList;	// メンテナンスによって影響を受けるタブ

		public UILabel remainJoinLabelForS10; // S10の表示文字
		public GameObject completePrelimBadge; // チャレンジ完了バッジ
		public TextureString badgeTexture;
		public GameObject s10LimitBattleBadge; // S10進出バッジ

		public void CreateBanner(Transform _parent) {
			// 生成済みの場合は生成しない
			if (this.stageBanner != null) {
				return;
			}

			// If the prefab fails to load, stageBanner stays null, and InitializeBanner then
			// returns without doing anything.
			UnityEngine.Object prefab = UnityEngine.Resources.Load("Prefabs/RTPVPChamp/BannerLeagueStage", typeof(GameObject));
			if (prefab != null) {
				this.stageBanner = (Instantiate(prefab) as GameObject).GetComponent<BannerLeagueStageBase>();
				// Parenting, then zero local position and unit scale, so the banner sits at the
				// anchor's origin whatever transform the prefab carried.
				this.stageBanner.transform.parent	  = _parent;
				this.stageBanner.transform.localPosition = Vector3.zero;
				this.stageBanner.transform.localScale	= Vector3.one;
			}
		}

		public void InitializeBanner(RTPvPChampSeasonData.SeasonType _seasonType, float _maxBannerWidth, float _maxBannerHeight) {
			// Depends on CreateBanner having run first; Start calls the two methods in that order.
			if (this.stageBanner == null) {
				return;
			}

			if (this.stageBanner != null) {
				float bannerWidth	= _maxBannerWidth;
				float bannerHeight = _maxBannerHeight;
				this.stageBanner.InitializeBanner(_seasonType, 14);
			}
		}
	}

	[Serializable]
	public class PageLeagueTop : PageBase {

		/// <summary>
		/// Start can run again when the page is re-entered; every line after the check on this flag
		/// runs only on the first call.
		/// </summary>
		private bool isInitialized;	// OnStart と Start の実行順を調整するためのフラグ
		private LeagueLeaguePlate leaguePlate; // 表示している昇進プレート

		// 利用可能なサイズ
		private const float maxBannerWidth = 750.0f;
		private const float maxBannerHeight = 400.0f;

		// サイズ調整ようのオフセット
		private const int bannerMarginXSize = 0;
		private const int bannerMarginYSize = 0;
		private const float detailMarginYOffset = 6.0f;

		/// <summary>
		/// Opening multiplies this by 18 for the background and 12 for the buttons. At 60 fps
		/// (deltaTime ≈ 0.0167) that is 0.15 and 0.1 per frame, so the background fills in about 7
		/// frames and the buttons in about 10.
		/// </summary>
		private const float AccordionSpeed = 0.5f;

		private LeagueConfirmButton confirmButton;
		private LeagueFriendBattleButton friendBattleButton;

		private RTPvPChampCycleData cycleData;	// RT開催情報
		private RTPvPChampTitleData titleData;	// 評定情報

		private RtPvP2OpenData openData;	// 開放中のシーズンデータ
		private Net.RtPvP2Data rtpvpData;   // プレイヤーのRT対戦情報

		/// <summary>アコーディオン開閉状態を表します。</summary>
		private enum AccordionStatus {
			Closed,
			Opening,
			Opend,
			Closing,
		}

		/// <summary>現在のアコーディオンの状態です。</summary>
		private AccordionStatus accordionStatus = AccordionStatus.Closed;

		/// <summary>現在のアコーディオン背景の進行度合いです。</summary>
		private float bgT = 0f;
		/// <summary>現在のアコーディオンボタンの進行度合いです。</summary>
		private float buttonT = 0f;

		/// <summary>メニューボタンの数を表します。</summary>
		private const int MenuListButtonsCount = 4;

		/// <summary>現在のアコーディオン背景のUIProgressBarです。</summary>
		private UIProgressBar bg;
		/// <summary>現在のリストのLeagueMenuButtonの配列です。</summary>
		private LeagueMenuButton[] menuListButtons;

		/// <summary>
		/// Cycles from 0 to campaignCount - 1 and wraps through the modulo in SetCampaignAnim.
		/// </summary>
		private int campaignIdx;	// 表示中のキャンペーン文字列の番号
		private int campaignCount;	// キャンペーン文字列の数
		/// <summary>
		/// Raised by the final tween callback and cleared by CheckCampaignAnimCycle after it
		/// restarts the chain.
		/// </summary>
		private bool isCampAnimEnd;	// キャンペーンアニメの一周が完了したか
		private List<string> campaignStringList = new List<string>();	// キャンペーン表示文字列

		public PageLeagueTop(ManagerPageBase mpb, Transform root) : base(mpb, root) {
			this.isInitialized = false;
		}

		private DataPageLeagueTop dataPageLeagueTop {
			get { return lgpm.dataPageLeagueTop; }
		}

		private ExternalData ed {
			get { return mpb.ed; }
		}

		public override void Start() {
			base.Start();
			// These flags are reset on every entry, before the once-only guard, so a return from
			// battle starts clean.
			mpb.leaguePageManager.isStartBattleEffect = false;
			mpb.leaguePageManager.isClickMatchingButton = false;

			cm.CloseLeagueMatching();

			// ランクマ移行でoffになっていることがあるので家戻ってきたら戻す
			SingleObject<MultiplayManager>.instance.RestoreToOriginalRegion();

			// Only this one transit target turns the common system collider off; other entries
			// leave it as it is.
			if (mpb.ed.transitParam.to == 3738u) {	// PVP終了後一時予選への昇進失敗シーンへの遷移時のみ
				cm.pageManager.dataPageCommon.SystemColliderEnable(false);
			}

			cm.SetTransitMaskCollider(false);

			// RTPvPChampのExternalDataを消す(Start時にしか消さない)
			ed.ClearLeagueExternalDataEveryTime();

			if (this.isInitialized) {
				return;
			}

			// cycleData is null when nothing is open. Cycle and player data are fetched before
			// SetUIBySeason because its setters read both, and the whole season UI is skipped when
			// there is no open data.
			this.openData		= mpb.ed.getLeagueOpenData;
			bool existOpenData   = (this.openData != null);

			// 開催情報
			this.cycleData	 = existOpenData ? ed.GetLeagueCycleData(this.openData.rtpvp2_id) : null;
			this.rtpvpData	 = ed.GetLeagueInfo(this.cycleData);

			// シーズンごとのUI設定
			if (existOpenData) {
				SetUIBySeason();
			}

			// 挑戦の卵メッセージに表示するボタン設定
			if (this.confirmButton == null) {
				// The matching button's callback calls OnClickMatching_MatchingButton with a null
				// argument.
				this.confirmButton = ResourceManager.CreateObject<LeagueConfirmButton>(
				   this.dataPageLeagueTop.confirmButtonPrefab, this.dataPageLeagueTop.confirmButtonAnchor);
				this.confirmButton.Initialize(
					()=>{ lgpm.OnClickMatching_MatchingButton(null); },
					TransitMode.League_Top,
					mpb
				);
			}

			// フレンドバトルのボタン
			if (this.friendBattleButton == null) {
				this.friendBattleButton = ResourceManager.CreateObject<LeagueFriendBattleButton>(
					this.dataPageLeagueTop.friendBattleButtonPrefab, this.dataPageLeagueTop.friendBattleButtonAnchor);
				this.friendBattleButton.Initialize(
					() => { lgpm.OnClickFriendBattle(); }
				);
			}

			// 特攻マーク
			ed.DeleteCacheExistTokkou();  //キャッシュを削除して再度取得させる
			// The delegate is evaluated each time the button asks and returns true only in the
			// Closed state, so Opening, Opend and Closing all give false.
			dataPageLeagueTop.tokkouButton.Init(
				GameConfig.StageCategory.RTPvPChamp,
				null,
				() => {
					return ((accordionStatus == AccordionStatus.Closed) ? true : false);
				}
			);

			// 初回実行のみしたい処理 ここから
			if (!ed.isCompleteBeginnerAchievement) {
				// The button is only hidden here when the beginner achievement is incomplete;
				// nothing in this method shows it again.
				this.dataPageLeagueTop.porposeDialogButton.SetActive(false);
			}

			// バナー作成
			this.dataPageLeagueTop.CreateBanner(this.dataPageLeagueTop.stageBannerRoot);

			// バナー生成
			this.dataPageLeagueTop.InitializeBanner(ed.selectedSeasonType, maxBannerWidth, maxBannerHeight);

			this.isInitialized = true;

			// For the three transit targets 3740, 3741 and 3742 the popup queue is not started.
			if (mpb.ed.transitParam.to != 3740u && mpb.ed.transitParam.to != 3741u && mpb.ed.transitParam.to != 3742u) {
				// キュー処理開始
				mpb.um.POPUP_StartLeagueQueues();
			}
			//--------------------


			// カードや装備、特技更新アイコンの表示状態を更新する
			this.dataPageLeagueTop.itemUpdateIcon.SetActive(false);
			if(mpb.ed.IsLeagueItemUpdate(mpb.ed.selectedSeasonId)){
				this.dataPageLeagueTop.itemUpdateIcon.SetActive(true);
			}

			// Comes last; it also leaves the accordion Closed, with zero progress, and commits
			// that state at once.
			InitializeAccordion();
		}

		public override void End() {
			base.End();
		}

		public override void Update() {
			base.Update();
			// Nothing runs while the page is off, so the accordion and tweens freeze until it is
			// on again.
			if (this.isOn) {
				// アコーディオン更新
				UpdateAccordion();

				UpdateFinalGuerrillaTime();

				// キャンペーンアニメの周期チェック更新
				CheckCampaignAnimCycle();

				// RTPvP 開催情報が無い場合にはページの入場を拒絶する
				// 基本はオープニング画面から封鎖されているので、タイミングによって起きる通信不整合
				if (ed.IsLeagueMaintenanceOnlyUseTeam()) {
					this.ResetAccordion();
					ed.MaintenanceFunc(this.dataPageLeagueTop.maintenanceDisableList.ToArray());
				}
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode) {
			bool onMyTransit = false;

			// Nine transit modes count as this page's own; any other mode returns false.
			switch (transitMode) {
				case TransitMode.League_Top:
				case TransitMode.League_TopNotAchieved:
				case TransitMode.League_TopNotAchievedDescription:
				case TransitMode.League_TopAchievementBeginner:
				case TransitMode.League_TopLocked:
				case TransitMode.League_TopUnlock:
				case TransitMode.League_SelectReward:
				case TransitMode.League_SelectRanking:
				case TransitMode.League_SelectFriendBattle:
					onMyTransit = true;
					break;
				default:
					break;
			}
			return onMyTransit;
		}
		private void SetAdviceTelopInfo() {
			// The old ids are cleared first so that a later call does not append duplicates. The
			// telop is only ever switched on here, and Final adds no ids.
			dataPageLeagueTop.adviceTelopLabel.ResetLangId();

			switch (ed.selectedSeasonType) {
			// 一日目
			//--------------------
			case RTPvPChampSeasonData.SeasonType.Academy:
				dataPageLeagueTop.adviceTelop.SetActive(true);
				dataPageLeagueTop.adviceTelopLabel.AddLangId("system_1119");
				break;
			//--------------------

			// ２日目
			//--------------------
			case RTPvPChampSeasonData.SeasonType.Exhibition:
				if (!ed.isEndPrelim) {
					dataPageLeagueTop.adviceTelop.SetActive(true);
					dataPageLeagueTop.adviceTelopLabel.AddLangId("system_1122");
				}
				break;
			//--------------------

			// ３日目
			//--------------------
			case RTPvPChampSeasonData.SeasonType.Prelim:
				if (ed.isJoinS10LimitBattle) {
					dataPageLeagueTop.adviceTelop.SetActive(true);
					dataPageLeagueTop.adviceTelopLabel.AddLangId("system_1167");

					// Appended after system_1167, so the scroller carries both ids when the prelim
					// title is also complete.
					if (ed.isCompletePrelimTitle) {
						dataPageLeagueTop.adviceTelopLabel.AddLangId("system_1172");
					}
				}
				break;
			//--------------------
			}
		}

		// [GUILD-6467] アコーディオン部分に特殊ルール情報を表示
		private void SetSpecialRuleInfo() {
			// 文字更新
			dataPageLeagueTop.specialRule.text = this.ed.GetLinkSpecialRuleString();
		}

		private void SetTitleRankingInfo() {
			// 昇進プレート生成
			leaguePlate = ResourceManager.CreateObject<LeagueLeaguePlate>(this.dataPageLeagueTop.leaguePlatePrefab, this.dataPageLeagueTop.leaguePlateAnchor);
			// 昇進プレート生成
			leaguePlate.SetLeaguePlate(ed.selectedSeasonId, rtpvpData.title_id);

			switch (this.ed.selectedSeasonType) {
			// 一日目
			//--------------------
			case RTPvPChampSeasonData.SeasonType.Academy:
				// ポイント表示
				dataPageLeagueTop.pointString.text = ed.GetLanguageData("common_name_641");
				dataPageLeagueTop.currentPoint.text = ed.GetLanguageData("system_664", this.rtpvpData.title_pt);
				// The gauge is full once title_id reaches the last title id; otherwise it takes
				// the ratio from ed. For example, at the last title it shows 1.0 whatever the
				// stored percentage is.
				dataPageLeagueTop.titleSlider.value = ((this.rtpvpData.title_id >= this.mpb.ed.selectedLeagueLastTitleId) ? 1.0f : (this.mpb.ed.selectedLeaguePercentageToNextTitle));
				dataPageLeagueTop.adviceLabel.text = ed.GetLanguageData("system_1120");
				break;
			//--------------------

			// ２日目
			//--------------------
			case RTPvPChampSeasonData.SeasonType.Exhibition:
				// ポイント表示
				dataPageLeagueTop.pointString.text = ed.GetLanguageData("common_name_641");
				dataPageLeagueTop.currentPoint.text = ed.GetLanguageData("system_664", this.rtpvpData.title_pt);
				// Exhibition shows points only: the gauge and ranking are hidden and the caution
				// text is shown.
				dataPageLeagueTop.titleSlider.gameObject.SetActive(false);
				dataPageLeagueTop.currentRankingInfo.SetActive(false);
				dataPageLeagueTop.cautionLabel.gameObject.SetActive(true);
				dataPageLeagueTop.adviceLabel.text = ed.GetLanguageData("system_1125");
				break;
			//--------------------

			// ３日目
			//--------------------
			case RTPvPChampSeasonData.SeasonType.Prelim:
				// ポイント表示
				dataPageLeagueTop.pointString.text = ed.GetLanguageData("common_name_641");
				dataPageLeagueTop.currentPoint.text = ed.GetLanguageData("system_664", this.rtpvpData.title_pt);
				dataPageLeagueTop.titleSlider.value = ((this.rtpvpData.title_id >= this.mpb.ed.selectedLeagueLastTitleId) ? 1.0f : (this.mpb.ed.selectedLeaguePercentageToNextTitle));
				dataPageLeagueTop.titleSlider.gameObject.SetActive(true);
				dataPageLeagueTop.currentRankingInfo.SetActive(false);
				dataPageLeagueTop.cautionLabel.gameObject.SetActive(false);

				// Priority order: joined final first, then prelim title complete, then the default
				// advice.
				if (this.ed.isCompleteJoinFinal) {
					dataPageLeagueTop.adviceLabel.text = ed.GetLanguageData("system_1168");
				} else if (this.ed.isCompletePrelimTitle) {
					dataPageLeagueTop.adviceLabel.text = ed.GetLanguageData("system_1169");
				} else {
					dataPageLeagueTop.adviceLabel.text = ed.GetLanguageData("system_1124");
				}
				// The target title id depends on region (prelimTitleId or prelimTitleId_Global).
				// If the needed points are 5000, 5000 or more shows maxLabel. The label is only
				// ever switched on here.
				if (rtpvpData.title_pt >= this.ed.GetLeagueNecessaryTitlePoint(ed.isJPResion ? cycleData.prelimTitleId : cycleData.prelimTitleId_Global)) {
					this.dataPageLeagueTop.maxLabel.SetActive(true);
				}
				break;
			//--------------------

			// ４日目
			//--------------------
			case RTPvPChampSeasonData.SeasonType.Final:
				// ポイント表示
				dataPageLeagueTop.pointString.text = ed.GetLanguageData("common_name_678");
				dataPageLeagueTop.currentPoint.text = ed.GetLanguageData("system_664", this.rtpvpData.ranking_pt);
				dataPageLeagueTop.titleSlider.gameObject.SetActive(false);
				dataPageLeagueTop.currentRankingInfo.SetActive(true);
				dataPageLeagueTop.cautionLabel.gameObject.SetActive(false);
				this.UpdateCurrentRanking();
				dataPageLeagueTop.adviceLabel.text = ed.GetLanguageData("system_1121");
				break;
			//--------------------
			}
		}

		private void SetSeasonInfo() {
			// The index assumes the season type's integer value runs 0..3 in the same order as
			// seasonTypeStrings.
			dataPageLeagueTop.seasonTypeTexture.fileName = seasonTypeStrings[(int)this.ed.selectedSeasonType];

			switch (ed.selectedSeasonType) {
			// 一日目 RT練習中
			//--------------------
			case RTPvPChampSeasonData.SeasonType.Academy:
				this.DispCycleNumber(false);	// シーズン開催回数非表示
				dataPageLeagueTop.limitTime.gameObject.SetActive(false);
				dataPageLeagueTop.nextSeason.text = ed.GetLanguageData("{0} {1}",
																  ed.GetLanguageData("system_1118"),
																  ed.GetOpenLeagueSeasonString(openData)
				);
				dataPageLeagueTop.nextSeason.transform.localPosition = new Vector3(dataPageLeagueTop.nextSeason.transform.localPosition.x, 10.4f, dataPageLeagueTop.nextSeason.transform.localPosition.z);
				break;
			//--------------------

			// 二日目 ファーストステージ
			//--------------------
			case RTPvPChampSeasonData.SeasonType.Exhibition:
				{
					bool isEndPrelim = ed.isEndPrelim;
					this.DispCycleNumber(false);	// シーズン開催回数非表示
					// One second is subtracted so that an opening at an exact minute, e.g.
					// 12:00:00, is handed on as 11:59:59. op_date_f is used once the prelim has
					// ended, op_date_p before that.
					dataPageLeagueTop.limitTime.text = ed.GetLanguageData("system_425",
																		  TimeUtility.CalcTimeDifference(
																			  isEndPrelim ? // 一次予選進出＝セカンドステージ開始
																			  openData.op_date_f.AddSeconds(-1.0f) :
																			  openData.op_date_p.AddSeconds(-1.0f)
																		  ).ToString("yyyy/MM/dd HH:mm")
					);
					dataPageLeagueTop.nextSeason.text = string.Format("{0} {1}",
																	  ed.GetLanguageData("system_1118"),
																	  ed.GetLanguageData(isEndPrelim ? "help_13_12" : "help_13_11")
					);
				}
				break;
			//--------------------

			// 三日目以降
			// 3日目 B規定 予選中
			// 4日目 B規定 決勝中
			case RTPvPChampSeasonData.SeasonType.Prelim:
				this.DispCycleNumber(true);  // シーズン開催回数表示
				dataPageLeagueTop.limitTime.text = ed.GetLanguageData(
					"system_425",   // 終了予定日時
					TimeUtility.CalcTimeDifference(this.openData.ed_date_p).ToString("yyyy/MM/dd HH:mm")
				);
				dataPageLeagueTop.nextSeason.text = string.Format("{0} {1}",
																  ed.GetLanguageData("system_1118"),
																  ed.GetLanguageData("help_13_10")
				);

				//　S10チャレンジが成功と失敗を区別する文字列
				if (ed.isJoinS10LimitBattle) {
					dataPageLeagueTop.s10LimitBattleBadge.SetActive(true);
					if (ed.isCompleteJoinFinal) {
						dataPageLeagueTop.badgeTexture.fileName = completePrelimBadgeNames[1];
					} else if (ed.isCompletePrelimTitle) {
						dataPageLeagueTop.badgeTexture.fileName = completePrelimBadgeNames[0];
					}
				} else {
					dataPageLeagueTop.s10LimitBattleBadge.SetActive(false);
				}
				break;
			//--------------------

			// 四日目B規定 順位確定
			//--------------------
			case RTPvPChampSeasonData.SeasonType.Final:
				this.DispCycleNumber(true);  // シーズン開催回数表示
				// Fills limitTime from the guerrilla open state; Update keeps refreshing it every
				// frame afterwards.
				UpdateFinalGuerrillaTime();
				dataPageLeagueTop.limitTime.transform.localPosition = new Vector3(dataPageLeagueTop.limitTime.transform.localPosition.x, 9.0f, dataPageLeagueTop.limitTime.transform.localPosition.z);
				dataPageLeagueTop.nextSeason.gameObject.SetActive(false);

				//ゲリラ開催情報取得(スケジュール欄の出し分け用)
				if (ed.IsGuerrilla(this.openData.hours) && ed.isCompleteJoinFinal) {
					dataPageLeagueTop.schedule.SetActive(true);
				}
				break;
				//--------------------
			}
		}

		private void UpdateFinalGuerrillaTime() {
			// Return early outside Final, or without open data, since openData.hours and ed_date_f
			// are read below.
			if (this.ed.selectedSeasonType != RTPvPChampSeasonData.SeasonType.Final || this.openData == null) {
				return;
			}
			bool isOpened = false;
			// isOpened selects the key: while a session is open, the time shown is its end;
			// otherwise it is the next opening.
			System.DateTime openTime = ed.GetGuerrillaOpenState(openData.hours, TimeUtility.GetNow(), openData.ed_date_f, out isOpened);
			dataPageLeagueTop.limitTime.text = ed.GetLanguageData(
					isOpened ?
					"system_425" :	// 終了予定日時
					"system_1127",		// 次の開催
					TimeUtility.CalcTimeDifference(openTime).ToString("yyyy/MM/dd HH:mm")
			);
		}

		private void SetFinalJoinInfo() {
			// Only Prelim shows either element; every other season hides both badge and info.
			switch (ed.selectedSeasonType) {
			case RTPvPChampSeasonData.SeasonType.Prelim:
				dataPageLeagueTop.completePrelimBadge.SetActive(false);
				dataPageLeagueTop.finalLeagueInfo.SetActive(false);

				// チャンピオングランプリ参加残回数
				UpdateRemainJoinCount();

				// S10チャレンジしていれば勤務評定が切り替わる
				if (ed.isJoinS10LimitBattle) {
					// S10 勤務評価達成していればサプレッサ１進出
					if (ed.isCompleteJoinFinal) {
						dataPageLeagueTop.completePrelimBadge.SetActive(true);
						dataPageLeagueTop.finalLeagueInfo.SetActive(false);
					} else {
						dataPageLeagueTop.completePrelimBadge.SetActive(true);
						dataPageLeagueTop.finalLeagueInfo.SetActive(false);
					}
				} else {
					//--------------------

					// 次の勤務評価まで必要な評価ポイントとその割合
					dataPageLeagueTop.finalLeagueInfo.SetActive(true);
					RTPvPChampTitleData nextLeagueTitleData = ed.GetLeagueTitleData(ed.isJPResion ? cycleData.prelimTitleId : cycleData.prelimTitleId_Global);
					int nextTitlePoint = (int)nextLeagueTitleData.titlePoint;
					int currentTitlePoint = (int)rtpvpData.title_pt;
					// The remaining points are clamped to 0..100000000, so a surplus never shows
					// as negative. For example, a target of 3000 with 3500 earned gives -500,
					// which shows as 0.
					dataPageLeagueTop.needTitlePoint.text = ed.GetLanguageData("system_1128", Mathf.Clamp((float)(nextTitlePoint - currentTitlePoint), 0f, 100000000f));
					// Bar fill equals title_pt divided by the target. For example, 1500 of 3000
					// gives 0.5.
					dataPageLeagueTop.remainTitleBar.value = ( 1.0f / (float)nextLeagueTitleData.titlePoint ) * ( rtpvpData.title_pt );
				}
				break;

			default:
				dataPageLeagueTop.completePrelimBadge.SetActive(false);
				dataPageLeagueTop.finalLeagueInfo.SetActive(false);
				break;
			}
		}

		private void InitializeAccordion() {
			// アコーディオンボタン 初期化
			this.bg = this.dataPageLeagueTop.bg;
			// SetUp returns the button it configured. News needs both the finished tutorial battle
			// and a non-zero news id, while the record button is added without SetUp.
			this.menuListButtons = new LeagueMenuButton[LeaguePageManager.PageLeagueTop.MenuListButtonsCount] {
				this.dataPageLeagueTop.newsButton.SetUp(this.ed.isCompleteLeagueTutorialBattle && ed.GetLeagueCurrentNewsId() != 0),
				this.dataPageLeagueTop.rewardButton.SetUp(this.ed.isCompleteLeagueTutorialBattle),
				this.dataPageLeagueTop.rankingButton.SetUp(this.ed.isCompleteLeagueTutorialBattle),
				this.dataPageLeagueTop.recordButton,
			};

			this.accordionStatus = AccordionStatus.Closed;
			this.buttonT = 0.0f;
			this.bgT = 0.0f;
			// Commit at once so the background and buttons start fully transparent before the
			// first Update.
			CommitAccordion();
		}

		/// <summary> 現在アコーディオン移動中かのチェックを行います。</summary>
		private bool IsMovingAccordion() {
			return (this.accordionStatus == AccordionStatus.Closing || this.accordionStatus == AccordionStatus.Opening);
		}

		/// <summary>アコーディオンの開開状態をチェックします。</summary>
		public bool IsOpendAccordion() {
			return (this.accordionStatus == AccordionStatus.Opend);
		}

		/// <summary>アコーディオンの状態を更新します。</summary>
		private void UpdateAccordion() {
			if (!this.IsMovingAccordion()) {
				return;
			}

			switch (this.accordionStatus) {
			case AccordionStatus.Opening:
				this.bgT += Time.deltaTime * AccordionSpeed * 18f;
				if (1.0f <= this.bgT) {
					// The buttons start advancing in the same frame in which the background
					// reaches 1.
					this.buttonT += Time.deltaTime * AccordionSpeed * 12f;
					if (1.0f <= this.buttonT) {
						this.accordionStatus = AccordionStatus.Opend;
					}
				}

				break;
			case AccordionStatus.Closing:
				this.buttonT -= Time.deltaTime * AccordionSpeed * 12f;
				if (0.0f >= this.buttonT) {
					this.bgT -= Time.deltaTime * AccordionSpeed * 18f;
					if (0.0f >= this.bgT) {
						this.accordionStatus = AccordionStatus.Closed;
					}
				}
				break;
			}

			// The clamps absorb the last step's overshoot so the committed values stay within
			// 0..1.
			this.bgT = Mathf.Clamp(this.bgT, 0.0f, 1.0f);
			this.buttonT = Mathf.Clamp(this.buttonT, 0.0f, 1.0f);

			CommitAccordion();
		}
		private void CommitAccordion() {
			// One value drives both the fill and the transparency of the background.
			this.bg.value = this.bgT;
			this.bg.alpha = this.bgT;
			foreach (LeagueMenuButton menuListButton in this.menuListButtons) {
				menuListButton.UpdateAlpha(buttonT);
			}
		}

		/// <summary>アコーディオンの開開を開始します。</summary>
		public void StartAccordion() {
			// SE 再生
			SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_TAB_CHOICE, SingleObject<ExternalData>.instance.getSEVolume, false );

			// A press while Opening counts as open and reverses to Closing from the current
			// progress, with no reset. The sound plays on every press.
			bool isOpend = (
				   this.accordionStatus == AccordionStatus.Opening
				|| this.accordionStatus == AccordionStatus.Opend
			);
			this.accordionStatus = (isOpend ? AccordionStatus.Closing : AccordionStatus.Opening);
		}

		/// <summary>アコーディオンをリセットします。</summary>
		private void ResetAccordion() {
			// Jumps straight to closed, skipping the animation; Update uses this while the
			// maintenance check holds.
			this.accordionStatus = AccordionStatus.Closed;
			this.bgT = 0.0f;
			this.buttonT = 0.0f;
			this.CommitAccordion();
		}

		public void InitializeCampaignAnim() {
			// Before the tutorial battle is finished the campaign area is hidden and the strings
			// are not built.
			if (!ed.isCompleteLeagueTutorialBattle) {
				dataPageLeagueTop.campaignInfo.SetActive(false); // キャンペーン期間を非表示
				return; // キャンペーンアニメ表示はチュートリアル完了後のため処理を抜ける
			}

			campaignStringList.Clear();
			Dictionary<GameConfig.RtPvP2CampaignType, ExternalData.RtPvP2CampaignData> campaignDataList = ed.GetRtPvP2CampaignData(ed.selectedSeasonType);
			foreach (KeyValuePair<GameConfig.RtPvP2CampaignType, ExternalData.RtPvP2CampaignData> kvp in campaignDataList) {
				ExternalData.RtPvP2CampaignData campaignData = kvp.Value;

				// The end time comes from the campaign's hours, weeks and end date, computed
				// against the current time.
				DateTime endTime = ed.GetEndGuerrilla(campaignData.hours, campaignData.weeks, TimeUtility.GetNow(), campaignData.ed_date);
				campaignStringList.Add(string.Format("{0}\n{1}",
													 ed.GetLanguageData(GameConfig.rtpvpCampaignUIList[kvp.Key].text, campaignData.correction),
													 ed.GetLanguageData("system_425", endTime.ToString("yyyy/MM/dd HH:mm"))	// 終了予定日時
				)); // XXX% UP  ～ 終了予定日時
			}
			campaignCount = campaignStringList.Count;
			campaignIdx = 0;

			// No strings hides the area, one string is shown as static text without enabling the
			// tweens, and two or more start the cycle.
			if (campaignCount == 0) {	// キャンペーンNo.が取得できてない場合はアニメ表示しない
				dataPageLeagueTop.campaignInfo.SetActive(false);
				return;
			} else if (campaignCount == 1) {	// 取得できてるキャンペーンが1種類の場合はアニメさせない
				dataPageLeagueTop.campaignLabel.text = campaignStringList[campaignIdx]; // 取得した文字列を表示
				return;
			}

			dataPageLeagueTop.campaginTweenPosition.enabled = true;
			dataPageLeagueTop.campaignTweenAlpha.enabled = true;
			dataPageLeagueTop.campaignLabel.text = campaignStringList[campaignIdx]; // 取得した文字列を表示
			SetCampaignAnim();
		}
		private void SetCampaignAnim() {
			// Stage one waits 3 s, then slides from 0 to -45 while fading from 1 to 0 over 0.2 s.
			// Its callback swaps the text and starts stage two, which waits 0.5 s, then slides
			// from 45 back to 0 while fading in.
			SetCampaignTweenInfo(
								new Vector3(0, 0, 0),
								new Vector3(-45f, 0, 0),
								1f,
								0f,
								3f,
								() => {
				// Pre-increment, then wrap. With 3 strings, index 2 becomes 3 % 3 = 0.
				dataPageLeagueTop.campaignLabel.text = campaignStringList[(campaignIdx = ++campaignIdx % campaignCount)]; // 取得した文字列を表示
				// Clears stage one's handler before stage two adds its own; otherwise the
				// text-swapping handler would run again when stage two ends.
				dataPageLeagueTop.campaginTweenPosition.RemoveAllOnFinished();
				// 右に戻す、停止作業
				SetCampaignTweenInfo(
					new Vector3(45f, 0, 0),
					new Vector3(0f, 0, 0),
					0f,
					1f,
					0.5f,
					() => {
						isCampAnimEnd = true;
					}
				);
			}
			);
		}

		/// <summary>キャンペーンアニメのFromToを設定する</summary>
		private void SetCampaignTweenInfo(Vector3 posFrom, Vector3 posTo, float alphaFrom, float alphaTo, float delay, System.Action callback = null) {
			// Both tweens share the delay and a 0.2 s duration, but only the position tween
			// carries the callback.
			TweenAlpha tweenA = dataPageLeagueTop.campaignTweenAlpha;
			TweenPosition tweenP = dataPageLeagueTop.campaginTweenPosition;
			tweenP.from = posFrom;
			tweenP.to = posTo;
			tweenA.from = alphaFrom;
			tweenA.to = alphaTo;
			tweenP.delay = tweenA.delay = delay;
			tweenP.duration = tweenA.duration = 0.2f;
			tweenP.AddOnFinished(() => {
				if (callback != null) {
					callback();
				}
			});

			// Each tween is reset to the beginning so the new from-values apply before it plays
			// forward.
			tweenP.ResetToBeginning();
			tweenP.PlayForward();
			tweenA.ResetToBeginning();
			tweenA.PlayForward();
		}

		// キャンペーンアニメのサイクル
		public void CheckCampaignAnimCycle() {
			// Polled from Update; the flag only rises after stage two has finished.
			if (!isCampAnimEnd) {
				return;
			}

			// Stage two's completion handler is cleared before the chain restarts, so handlers do
			// not pile up across cycles.
			dataPageLeagueTop.campaginTweenPosition.RemoveAllOnFinished();
			SetCampaignAnim();
			isCampAnimEnd = false; // cycleが完了したためfalseに切り替え
		}

		public void UpdateRemainJoinCount() {
			// Both labels get the same string; the update buttons are shown only while join
			// attempts remain.
			dataPageLeagueTop.remainJoinNumber.text = ed.GetFinalJoinRemainString(mpb.ed.selectedCycleId);
			dataPageLeagueTop.remainJoinLabelForS10.text = ed.GetFinalJoinRemainString(mpb.ed.selectedCycleId);
			if (!ed.isRemainFinalJoinCount) {
				dataPageLeagueTop.remainUpdateButton.SetActive(false);
				dataPageLeagueTop.remainUpdateButtonForS10.SetActive(false);
			} else {
				dataPageLeagueTop.remainUpdateButton.SetActive(true);
				dataPageLeagueTop.remainUpdateButtonForS10.SetActive(true);
			}
		}

		public void UpdateCurrentRanking() {
			// The rank is formatted into the common_name_423 text.
			dataPageLeagueTop.currentRank.text = ed.GetLanguageData("common_name_423", rtpvpData.ranking);
		}

		public void DispCycleNumber(bool isDisp) {
			dataPageLeagueTop.openNumber.gameObject.SetActive(isDisp);

			// Visibility is set first. The text is only written when the label is shown and cycle
			// data exists; otherwise it keeps its previous content.
			if (!isDisp || cycleData == null) {
				return;
			}
			uint seasonOpenNumber = this.cycleData.cycleNo;
			dataPageLeagueTop.openNumber.text = string.Format(ed.GetLanguageData("common_name_820"), seasonOpenNumber);
		}

		// シーズンによってUI設定
		public void SetUIBySeason() {
			// Called from Start only when open data exists; each setter switches on the season
			// type on its own.
			SetSeasonInfo();
			// キャンペーンアニメの設定
			InitializeCampaignAnim();
			// チャンピオングランプリ参加回数
			SetFinalJoinInfo();
			// 肩書、ランキング等
			SetTitleRankingInfo();
			// 特殊ルール
			SetSpecialRuleInfo();
			// テロップ模様のアドバイス
			SetAdviceTelopInfo();
		}
		/// <summary>
		/// Season title textures, in season order, indexed by the season type cast to int.
		/// </summary>
		private static readonly string[] seasonTypeStrings = {
			"ninkai2_academy_txt",									// RT練習中
			"ninkai2_training_time_txt",                            // ファーストステージ
			"ninkai2_qualifier_league_txt",                         // B規定 予選中
			"ninkai2_five_kage_league_txt"                          // B規定 フィナーレ
		};

		/// <summary>
		/// Index 0 is used when the prelim title is complete, index 1 when the final has been
		/// joined.
		/// </summary>
		private static readonly string[] completePrelimBadgeNames = {
			"ninkai2_reach_tier_s_level_10_txt",      // 勤務評定S10到達
		   "ninkai2_qualified_for_five_kage_league_txt",      // サプレッション進出
	   };
	}

	/// <summary>
	/// A null parent runs the callback at once. Otherwise the callback runs only when
	/// isStartBattleEffect was false; nothing else yields, so the coroutine finishes in its first
	/// step.
	/// </summary>
	IEnumerator CheckPromoteStage(Transform parent, PromoteFinishEffectInfo info, System.Action callback) {
		if (parent == null) {
			callback();
			yield break;
		}
		if (!isStartBattleEffect) {
			isStartBattleEffect = true;
			isStartBattleEffect = false;
			callback();
			isStopBackAction = false;
		}
	}

}
