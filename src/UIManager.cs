/*
 * Acts as the controller behind buttons, menus and popups that is shared across scenes. Footer,
 * menu, unit-selection and shop handlers turn taps into SceneManager loads and transits, and
 * ExternalData holds the selections, team slots and flags these handlers read and write. Home
 * popups run through a FIFO of actions that only advances when something calls
 * DequeuePOPUP_Action, so each queued popup must hand control on when it finishes. Purchases and
 * mission starts chain NetworkManager requests whose callbacks decide the next screen or dialog.
 * The later members drive multiplayer: each connect method registers a per-update callback on
 * MultiplayManager for league matching, friend battles or mission rooms, and shared fields such as
 * isInRoom, isFailed, retryRoomListCount and the friend battle room id carry state between those
 * ticks and the Failed* dialog helpers.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using Net;
using ExitGames.Client.MultiplayCode;
using ExitGames.Client.Photon.LoadBalancing;
using Prime31;
using Prime31.IAP;

/// <summary>
/// UIとしての機能を提供するシングルトンクラス
/// </summary>
public class UIManager : SingleObject<UIManager>
{
	/// <summary>
	/// Pending home popups in run order. An entry leaves the queue only through
	/// DequeuePOPUP_Action, which runs it, and only one entry runs per call. Each entry must
	/// therefore lead, directly or through what it opens, to the next dequeue, or the chain stops
	/// there.
	/// </summary>
	private Queue<System.Action> popUpActions = new Queue<System.Action> ();

	/// <summary>
	/// Set true by the final POPUP_End entry and cleared by ResetEndHomePopupAction, so
	/// isEndHomePopupAction tells callers that the whole home popup chain has been consumed.
	/// </summary>
	private bool _isEndHomePopupAction = false;

	/// <summary>
	/// Each of these accessors reads SingleObject&lt;T&gt;.instance on every call; nothing is
	/// cached in this class.
	/// </summary>
	public SceneManager sm {
		get { return SingleObject<SceneManager>.instance; }
	}

	public NetworkManager nm {
		get { return SingleObject<NetworkManager>.instance; }
	}

	public ExternalData ed {
		get { return SingleObject<ExternalData>.instance; }
	}

	public CommonManager cm {
		get { return SingleObject<CommonManager>.instance; }
	}

	public PurchaseManager pm {
		get { return SingleObject<PurchaseManager>.instance; }
	}

	public TutorialManager tm {
		get { return SingleObject<TutorialManager>.instance; }
	}

	public WebViewManager wm {
		get { return SingleObject<WebViewManager>.instance; }
	}

	//animation中にでたメッセージ表示確認用
	public bool isEndHomePopupAction
	{
		get { return _isEndHomePopupAction; }
	}
	/// <summary>
	/// ユニット一覧シーンで共通で使うスクロール位置を初期化するデリゲート
	/// </summary>
	public System.Action ResetUnitMenuScroll = null;

	/// <summary>
	/// Clears the end-of-chain flag. Call it before starting a new popup chain so
	/// isEndHomePopupAction does not still report an earlier run.
	/// </summary>
	public void ResetEndHomePopupAction()
	{
		_isEndHomePopupAction = false;
	}

	public void EnqueuePOPUP_Action (System.Action _callback)
	{
		popUpActions.Enqueue (_callback);
	}

	/// <summary>
	/// Runs the next queued popup and does nothing on an empty queue. The action is removed before
	/// it runs, so an action that calls this method again moves straight on to the following entry.
	/// </summary>
	public void DequeuePOPUP_Action ()
	{
		if (popUpActions.Any ()) {
			var dequeuePopUpAction = popUpActions.Dequeue ();
			dequeuePopUpAction ();
		}
	}

	/// <summary>
	/// Same as the parameterless overload, except that an empty queue runs _callback instead, so a
	/// caller can continue with its own step once every popup is done. _callback must be non-null
	/// whenever the queue is empty.
	/// </summary>
	public void DequeuePOPUP_Action (System.Action _callback)
	{
		if (popUpActions.Any ()) {
			var dequeuePopUpAction = popUpActions.Dequeue ();
			dequeuePopUpAction ();
		} else {
			_callback ();
		}
	}

	/// <summary>
	/// Drops any pending popups without running them; the emptiness check only skips the Clear
	/// call.
	/// </summary>
	public void InitializePOPUP ()
	{
		if (popUpActions.Any () == false) {
			return;
		}
		popUpActions.Clear ();
	}

	/// <summary>
	/// Builds the home popup chain in a fixed order and starts it. Each POPUP_ method enqueues only
	/// when its own condition holds, so the chain is whatever subset applies.
	/// POPUP_DescriptionDisplay_NotOherPopup must come after the others because it checks whether
	/// anything was queued, and POPUP_End must be last so its flag is set only after every earlier
	/// entry has run.
	/// </summary>
	public void POPUP_StartQueues ()
	{
		POPUP_NewsOrEventNews ();
		POPUP_LotteryWinDialog ();
		//アイテム受け取りで採用
		POPUP_NewsDisplay ();
		//ここでほかの吹き出しがおわり。
		POPUP_DescriptionDisplay();
		POPUP_CloseToExpireGemLimited ();
		POPUP_CloseToExpireGashaTicket ();
		POPUP_BeginnerAchievement ();
		POPUP_AchievementRankB ();
		POPUP_AchievementRankA ();
		POPUP_ChangeFrameInfo ();
		//これはほかのPOPUPが終わった後	
		POPUP_DescriptionDisplay_NotOherPopup();
		// Appended last. When reached, it sets the end flag and dequeues again, which finds the
		// queue empty and stops.
		POPUP_End();
		
		// Starts the chain by running the first entry. If nothing else applied, the first entry is
		// the daily-free description or the POPUP_End entry.
		DequeuePOPUP_Action ();
	}

	/// <summary>
	/// Separate short chain for the achievement rank popups, checked from category 2 up to 4. It
	/// has no POPUP_End entry, so it never sets isEndHomePopupAction.
	/// </summary>
	public void POPUP_StartAchievementQueues ()
	{
		POPUP_AchievementRankC ();
		POPUP_AchievementRankB ();
		POPUP_AchievementRankA ();
		DequeuePOPUP_Action ();
	}

	/// <summary>
	/// Runs only what is already queued and enqueues nothing itself, so league popups such as
	/// POPUP_LeagueResetTitle must be enqueued before this is called.
	/// </summary>
	public void POPUP_StartLeagueQueues ()
	{
		DequeuePOPUP_Action ();
	}

	public void POPUP_CloseToExpireGemLimited ()
	{
		// The same nowTime both selects the gems and later stamps their alert date, so the
		// recorded date is the enqueue time even when the popup shows some time later.
		DateTime nowTime = TimeUtility.GetNow ();
		var expireidList = ed.GetCloseToExpireLimitedGemList (nowTime);
		// When nothing is close to expiring, no entry is added and the chain is unaffected.
		if (! expireidList.Any ()) {
			return;
		}
		EnqueuePOPUP_Action (() => { StartCoroutine (CloseToExpireGemLimitedCoroutine (expireidList, nowTime)); });
	}

	/// <summary>
	/// Runs as the queued action. It waits until no description page and no active webview page is
	/// open, shows the expiring gems, then records the alert date for every listed id through
	/// ExternalData.
	/// </summary>
	private IEnumerator CloseToExpireGemLimitedCoroutine (List<uint> _expireidList, DateTime _nowTime)
	{
		// Re-checked every frame through yield return null, so the message opens on the first
		// frame in which neither page is active.
		while (SingleObject<TutorialManager>.instance.isDescriptionPageActive || SingleObject<WebViewManager>.instance.wvpm.isOpenWebviewActivePage) {
			yield return null;
		}

		SingleObject<TutorialManager>.instance.OpenLimitedGemMessage (_expireidList);
		foreach (var expireId in _expireidList) {
			ed.UpdateCloseToExpireAlertDate (expireId, _nowTime);
		}
	}

	/// <summary>
	/// Mirrors POPUP_CloseToExpireGemLimited for gacha tickets, using its own list getter and
	/// alert-date setter.
	/// </summary>
	public void POPUP_CloseToExpireGashaTicket ()
	{
		DateTime nowTime = TimeUtility.GetNow ();
		var expireidList = ed.GetCloseToExpireGashaTicketList (nowTime);
		if (! expireidList.Any ()) {
			return;
		}
		EnqueuePOPUP_Action (() => { StartCoroutine (CloseToExpireGashaTicketCoroutine (expireidList, nowTime)); });
	}

	private IEnumerator CloseToExpireGashaTicketCoroutine (List<uint> _expireidList, DateTime _nowTime)
	{
		while (SingleObject<TutorialManager>.instance.isDescriptionPageActive || SingleObject<WebViewManager>.instance.wvpm.isOpenWebviewActivePage) {
			yield return null;
		}

		SingleObject<TutorialManager>.instance.OpenLimitedGashaTicketMessage (_expireidList);
		foreach (var expireId in _expireidList) {
			ed.UpdateCloseToExpireAlertDate_GashaTicket (expireId, _nowTime);
		}
	}

	/// <summary>
	/// Queues the news or event-news webview. Without a webview page manager nothing is queued.
	/// Before the first webview open, news is always queued. After that, an already open webview
	/// gets a placeholder entry; otherwise news wins over event news when both flags are set, and
	/// with neither flag nothing is queued.
	/// </summary>
	public void POPUP_NewsOrEventNews ()
	{
		if (wm.wvpm == null) {
			return;
		}

		if (! ed.isFirstOpenWebview) {
			EnqueuePOPUP_Action (wm.wvpm.POPUP_News);
			return;
		}

		if (wm.wvpm.pageWebview.isOn) {
			// Placeholder entry that returns without dequeuing, so later entries wait until some
			// other code calls DequeuePOPUP_Action.
			EnqueuePOPUP_Action (() => { return; });
		} else if (ed.isNewsOpen) {
			EnqueuePOPUP_Action (wm.wvpm.POPUP_News);
		} else if (ed.isEventNewsOpen) {
			EnqueuePOPUP_Action (wm.wvpm.POPUP_EventNews);
		}
	}

	/// <summary>
	/// Queues the beginner achievement dialog in two cases: when it has not yet been marked as
	/// seen, or when every beginner achievement (category 1) is complete but the reward is still
	/// unclaimed.
	/// </summary>
	public void POPUP_BeginnerAchievement ()
	{
		if (! ed.IsBeginnerAchievement) {
			EnqueuePOPUP_Action (OpenBeginnerAchievement);
			return;
		}

		ExternalData.AchievementProgress progress = ed.getAchievementProgress (1);
		if (progress.isAllcomplete && ! progress.isGetReward) {
			EnqueuePOPUP_Action (OpenBeginnerAchievement);
		}
	}

	public void POPUP_AchievementRankC ()
	{
		// Queues the category 2 rank dialog when some category 2 entry has a start description
		// text id other than "0" and IsSawAchievementOpenRank(2) is true. The B and A variants
		// below do the same for categories 3 and 4.
		if (ed.achievementsCategoryDataList.Exists (data => 
		data.category == 2 
		&& data.startDescriptionTextId != "0" 
		&& ed.IsSawAchievementOpenRank (2))){
			EnqueuePOPUP_Action (() => {
				OpenRankAchievement (2);
			});
		}
	}

	public void POPUP_AchievementRankB ()
	{
		if (ed.achievementsCategoryDataList.Exists (data => 
		data.category == 3 
		&& data.startDescriptionTextId != "0" 
		&& ed.IsSawAchievementOpenRank (3))){
			EnqueuePOPUP_Action (() => {
				OpenRankAchievement (3);
			});
		}
	}

	public void POPUP_AchievementRankA ()
	{
		if (ed.achievementsCategoryDataList.Exists (data => 
		data.category == 4 
		&& data.startDescriptionTextId != "0" 
		&& ed.IsSawAchievementOpenRank (4))){
			EnqueuePOPUP_Action (() => {
				OpenRankAchievement (4);
			});
		}
	}

	/// <summary>
	/// Shows the league frame change window only for a real change. The frame id is read before
	/// UpdateLeagueFrameId runs, and the window's close callback advances the queue.
	/// </summary>
	public void POPUP_ChangeFrameInfo ()
	{
		uint beforeFrameId = ed.getFrameInfoData.frame_id;
		
		if (ed.userInfo.UpdateLeagueFrameId (ed.getFrameInfoData)) {
			// A previous frame id of 0 means this is the first frame assignment, which is applied
			// without a popup.
			if (beforeFrameId != 0) {
				EnqueuePOPUP_Action (() => {
					cm.OpenChangeFrameInfoWindow (ed.getFrameInfoData
					, () => { DequeuePOPUP_Action(); });
				});
			}
		}
	}
	
	/// <summary>
	/// Queues the pending news window when the tutorial page manager reports that one should open.
	/// </summary>
	public void POPUP_NewsDisplay()
	{
		//次のお知らせがあったら
		if (tm.tpm.IsOpenNowNewsWindow()) {
			EnqueuePOPUP_Action(tm.tpm.OpenNowNewsWindow);
		}	
	}

	/// <summary>
	/// Queues the next description balloon. Like the expiry popups, it waits in a coroutine until
	/// the description and webview pages are closed.
	/// </summary>
	public void POPUP_DescriptionDisplay()
	{
		//次の吹き出しがあったら
		if (tm.tpm.IsOpenNowDescriptionWindow()) {
			EnqueuePOPUP_Action(() => { StartCoroutine (DescriptionDisplayCoroutine ());});
		}	
	}

	private IEnumerator DescriptionDisplayCoroutine ()
	{
		while (SingleObject<TutorialManager>.instance.isDescriptionPageActive || SingleObject<WebViewManager>.instance.wvpm.isOpenWebviewActivePage) {
			yield return null;
		}
		tm.tpm.OpenNowDescriptionWindow();
	}

	/// <summary>
	/// Queues the league title reset notice once per season, only when the season id is positive,
	/// the season is in its preliminary phase, and the id is not yet in
	/// leagueTitleResetDialogSeasonId. When the entry runs, the id is added and saved before the
	/// window opens, so it counts as shown even if the window is never closed. The close callback
	/// advances the queue.
	/// </summary>
	public void POPUP_LeagueResetTitle ()
	{
		uint seasonId = ed.getCurrentLeagueSeasonId;
		if (! ed.userInfo.leagueTitleResetDialogSeasonId.Contains (ed.getCurrentLeagueSeasonId)
		    && ed.GetOpenLeagueSeasonType (ed.getLeagueOpenData) == RTPvPChampSeasonData.SeasonType.Prelim
		    && seasonId > 0) {
			EnqueuePOPUP_Action (() => {
				ed.userInfo.leagueTitleResetDialogSeasonId.Add (seasonId);
				ed.userInfo.Save ();
				cm.OpenLeagueResetWindow (seasonId, 3u, () => { DequeuePOPUP_Action(); });
			});
		}
	}
	
	/// <summary>
	/// Queues the lottery win display only when ExternalData returns a non-empty message; the
	/// message text is captured when the entry is enqueued.
	/// </summary>
	public void POPUP_LotteryWinDialog ()
	{
		var lotteryMessage = ed.GetLotteryWinMessage ();
		if (string.IsNullOrEmpty (lotteryMessage)) {
			return;
		}
		EnqueuePOPUP_Action (() => {
			tm.OpenLotteryWinDisplay (lotteryMessage);
		});
	}

	/// <summary>
	/// Destroys every direct child of _transform whose name equals objectName; grandchildren are
	/// not searched. Object.Destroy takes effect after the current update, so removing children
	/// while iterating the transform does not disturb the loop.
	/// </summary>
	public void DestroyChildObject (Transform _transform, string objectName)
	{
		foreach (Transform mark in _transform) {
			if (mark.name == objectName) {
				GameObject.Destroy (mark.gameObject);
			}
		}
	}

	/// <summary>
	/// ほかのpopupが無くなったので、最後がいい
	/// </summary>
	public void POPUP_DescriptionDisplay_NotOherPopup()
	{
		//次がなかったら
		if (popUpActions.Any ()) {
			// A pending entry means another popup already applies, so the daily-free description
			// is skipped this time.
			return;
		}
		
		// Without a free gacha table in the startup data there is nothing to describe.
		if(nm.startUpData.m_gasha_free==null){
			return;
		}
		
		// The keys are copied to an array first. The first free gacha id for which isPlayFreeGasha
		// is true queues one description window and ends the method, so at most one entry is
		// added.
		string[] keyList = nm.startUpData.m_gasha_free.Keys.ToArray ();
		foreach (string key in keyList) {
			int gashaId = nm.startUpData.m_gasha_free [key];
			if (! ed.isPlayFreeGasha (gashaId)) {
				continue;
			}

			EnqueuePOPUP_Action(tm.tpm.OpenNowDailyOnceDescriptionWindow);
			return;
		}
	}
	/// <summary>
	/// Final entry of the home chain: it marks the chain finished, then dequeues, which does
	/// nothing on an empty queue. Enqueue it after every other popup of the chain.
	/// </summary>
	public void POPUP_End()
	{
		EnqueuePOPUP_Action(()=>{ 
			_isEndHomePopupAction = true;
			DequeuePOPUP_Action();
		});
	}

	//フッター
	public enum FooterType
	{
		/// <summary>
		/// Member order matters. OnClickFooter casts the leading digit of the button's object name
		/// to this enum, so Home is 0, Unit 1 and so on up to Other at 5.
		/// </summary>
		Home,
		Unit,
		Gacha,
		Shop,
		Friend,
		Other,
	}

	/// <summary>
	/// Lights a footer button on press, except when the current scene is one of the button's scenes
	/// and isForceFlash is off; that button is already the lit tab and is left as is. Without a
	/// SceneManager instance or a current scene, the button always lights.
	/// </summary>
	public void OnPressFooter (CommonFooterObject _footerObject)
	{
		if (SingleObject<SceneManager>.isInstance) {
			var sceneParam = sm.nowScene;
			if (sceneParam != null) {
				for (int i = 0; i < _footerObject.scene.Length; i++) {
					if (sceneParam.scene == _footerObject.scene [i].ToString () && ! _footerObject.isForceFlash) { // ずっと点灯させる
						return;
					}
				}
			}

		}
		_footerObject.SetFlashOn ();
	}

	/// <summary>
	/// Release counterpart of OnPressFooter. It turns the light off, except on the tab for the
	/// current scene (when isForceFlash is off), which stays lit.
	/// </summary>
	public void OnReleaseFooter (CommonFooterObject _footerObject)
	{
		if (SingleObject<SceneManager>.isInstance) {
			var sceneParam = sm.nowScene;
			if (sceneParam != null) {
				for (int i = 0; i < _footerObject.scene.Length; i++) {
					if (sceneParam.scene == _footerObject.scene [i].ToString () && ! _footerObject.isForceFlash) { // ずっと点灯させる
						return;
					}
				}
			}
		}

		_footerObject.SetFlashOff (); // off
	}

	/// <summary>
	/// Footer tap dispatcher. The first character of the tapped object's name must be a digit
	/// giving a FooterType value; for example, a name starting with "2" selects Gacha, and
	/// int.Parse throws on any other character. Taps are ignored during a scene transit or while
	/// ed.isMatched is true.
	/// </summary>
	public void OnClickFooter (GameObject _gameObject)
	{
		string footerType = _gameObject.name.Substring (0, 1);
		int type = int.Parse (footerType);
		if (sm.isTransiting) {
			return;
		}

		if (ed.isMatched) {
			return;
		}
		// A non-null CurrentRoom means the player is waiting in a multiplayer room. That state is
		// kept and passed to every LoadScene below; otherwise any multiplay connection is dropped
		// before leaving.
		bool isMultiStandby = SingleObject<MultiplayManager>.instance.CurrentRoom != null;
		if (isMultiStandby == false) {
			sm.DisconnectMultiPlay ();
		}

		// Any footer navigation resets the webview page type. The guard covers the case where no
		// WebViewManager or page manager exists yet.
		if (SingleObject<WebViewManager>.isInstance && SingleObject<WebViewManager>.instance.wvpm != null) {
			SingleObject<WebViewManager>.instance.wvpm.ResetWebviewType ();
		}
		
		SingleObject<AudioManager>.instance.SE_UI_play (AudioManager.SE_Type.SE_SELECT,SingleObject<ExternalData>.instance.getSEVolume);

		switch ((FooterType)type) {
		case FooterType.Home:

			// During the tutorial, the Home tab advances the tutorial script instead of loading
			// the home scene.
			if (SingleObject<TutorialManager>.instance.isTutorialPlay) {
				SingleObject<TutorialManager>.instance.PlayNextEvent ();
			} else {
				sm.LoadScene (SceneList.SceneHome, TransitMode.Home_Home, false, isMultiStandby);
			}
				
			break;

		case FooterType.Unit:
			// During the tutorial, this advances the tutorial page and still loads the unit menu.
			if (SingleObject<TutorialManager>.instance.isTutorialPlay) {
				SingleObject<TutorialManager>.instance.PlayNextPage ();

				sm.LoadScene (SceneList.SceneUnitMenu, TransitMode.UnitMenu_Top, false, isMultiStandby);
			} else {
				// When a league cycle is open, league resources are loaded first. The unit menu
				// opens only from the success callback; a failure shows the network conflict
				// dialog and stays on the current screen.
				bool hasSeasonId = ed.getOpenLeagueCycleId > 0;
				if(hasSeasonId){
					//リソースがあるか
					StartCoroutine(ed.rm.LoadLeagueResources(ed.getOpenLeagueCycleId, ed.getCurrentLeagueSeasonId, 
					        () => {
						cm.ConnectClose();
						sm.LoadScene (SceneList.SceneUnitMenu, TransitMode.UnitMenu_Top, false, isMultiStandby);
					},() => {
						SingleObject<CommonManager>.instance.OpenConfirmDialog (CommonManager.ConfirmDialogType.NetworkConflict, (closeDialog) => {
							closeDialog ();
						});
					}));
				}else{
					sm.LoadScene (SceneList.SceneUnitMenu, TransitMode.UnitMenu_Top, false, isMultiStandby);
				}
			}

			break;

		case FooterType.Gacha:
			// Gacha loads in both cases; during the tutorial the tutorial also moves to its next
			// page first.
			if(SingleObject<TutorialManager>.instance.isTutorialPlay){
				SingleObject<TutorialManager>.instance.PlayNextPage ();
			}
			sm.LoadScene (SceneList.SceneGacha, TransitMode.Gasha_Top, false, isMultiStandby);
			break;

		case FooterType.Shop:
			sm.LoadScene (SceneList.SceneShop, TransitMode.Shop_MenuTop, false, isMultiStandby);
			break;	

		case FooterType.Friend:
			sm.LoadScene (SceneList.SceneFriendMenu, TransitMode.Friend_Menu_Top, false, isMultiStandby);
			break;	

		case FooterType.Other:
			sm.LoadScene (SceneList.SceneOtherMenu, TransitMode.OtherMenu_Top, false, isMultiStandby);
			break;

		}
	}

	/// <summary>
	/// スタバの右上の戻るボタン
	/// </summary>
	public void OnClickBackButton ()
	{
		// Plays the cancel sound, then calls SceneManager's parameterless LoadScene overload.
		SingleObject<AudioManager>.instance.SE_UI_play (AudioManager.SE_Type.SE_CANCEL_AUDIO,SingleObject<ExternalData>.instance.getSEVolume);
		sm.LoadScene ();
	}

	/// <summary>
	/// ソロでミッション開始
	/// </summary>
	public void OnClickSelectMissionStageSolo ()
	{
		// The start button on the cached location page is disabled while the request runs, and it
		// is re-enabled only when the response status is not 200.
		ManagerPageBase mpb = sm.GetSceneCache (SceneList.SceneLocation);
		if (mpb != null) {
			mpb.locationPageManager.SetMissionStartButtonActive (false);
		}
		uint missionId = ed.userInfo.missionId;
		MissionInfo info = ed.GetMissionInfo (missionId);
		ed.subMissionAchievementInfo = new ExternalData.SubMissionAchievementInfo (info.subMission);
		ed.userInfo.SaveCurrentTeamLuck (TransitMode.Transit_NONE);
		// Starts a solo mission with the chosen friend's support data. The luck value is sent as
		// friendData.luck + 1, so a stored 2 goes out as 3, and an empty ushort array is passed as
		// the second argument.
		nm.StartSolo (missionId, new ushort[0], ed.userInfo.friendData.player_id, ed.userInfo.friendData.chara_id, ed.userInfo.friendData.chara_level, ed.userInfo.friendData.skill_level, ed.userInfo.friendData.ability_count, ed.userInfo.friendData.luck + 1u, ed.userInfo.friendData.add_friend_point, (res) => {
			if (res.status_code != 200 && mpb != null) {
				mpb.locationPageManager.SetMissionStartButtonActive (true);
			}
			// A mission-OK status continues into battle. It masks input, clears the mission's new
			// mark and enables the transit back button, and once the header stamina update for
			// info.stamina finishes it loads the battle loader.
			if (NetworkManager.IsMissionResponseOk ((StatusCode)res.status_code)) {
				cm.SetTransitMaskCollider (true);
				ed.userInfo.DeleteNewMission (ed.userInfo.missionId);
				sm.SetTransitBackButton (true);
				cm.HeaderStaminaInfoUpdate (info.stamina, () => {
					sm.LoadScene (SceneList.SceneBattleLoader, TransitMode.BattleLoader_PageTop, false);
				});
			}
		});
	}

	/// <summary>
	/// マルチ(ホスト)でミッション開始
	/// </summary>
	public void OnClickSelectMissionStageMultiHost ()
	{
		// Host start sequence. The start button is disabled and the transit mask raised before
		// anything else.
		ManagerPageBase mpb = sm.GetSceneCache (SceneList.SceneLocation);
		if (mpb != null) {
			mpb.locationPageManager.SetMissionStartButtonActive (false);
		}
		cm.SetTransitMaskCollider (true);
		uint missionId = (uint)ed.userInfo.selectMissionData.mission_id;
		MissionInfo info = ed.GetMissionInfo (missionId);
		ed.subMissionAchievementInfo = new ExternalData.SubMissionAchievementInfo (info.subMission);
		ed.userInfo.SaveCurrentTeamLuck (TransitMode.Location_Top_mission_Host_standby);
		// Everything else waits for the header stamina update. The room is made invisible, so it
		// stops being listed in the lobby, and the update callback is removed so
		// MultiplayCallbackHost stops tracking guest changes while the start request runs.
		cm.HeaderStaminaInfoUpdate (info.stamina, () => {
			SingleObject<MultiplayManager>.instance.CurrentRoom.IsVisible = false;
			SingleObject<MultiplayManager>.instance.SetUpdateCallback (null);
			// Guest ids are copied into an array sized to the guest dictionary. A null guest is
			// skipped, which leaves a trailing slot at 0.
			int guestCount = ed.multi_player_list.multi_guest.Count;
			ulong[] guestPlayerIds = new ulong[guestCount];
			int guestIndex = 0;
			foreach (Net.MultiJoinPlayerData guest in ed.multi_player_list.multi_guest.Values) {
				if (guest != null) {
					guestPlayerIds [guestIndex++] = guest.player_id;
				}
			}

			// Fewer than two players in the room means there is no guest. Closing the dialog lifts
			// the mask and restores room visibility and the host callback, so the room keeps
			// recruiting.
			if (SingleObject<MultiplayManager>.instance.PlayerCountInRoom < 2) {
				cm.OpenConfirmDialog (CommonManager.ConfirmDialogType.MultiNoMember, (closeDialogOK) => {
					closeDialogOK ();
					cm.SetTransitMaskCollider (false);
					SingleObject<MultiplayManager>.instance.CurrentRoom.IsVisible = true;
					SingleObject<MultiplayManager>.instance.SetUpdateCallback (MultiplayCallbackHost);
				});
				return;
			}

			nm.StartMultiHost (missionId, new List<ushort> ().ToArray (), guestPlayerIds, (res) => {
				cm.SetTransitMaskCollider (false);
				// On success each guest gets its own ResStartSolo: u_status, hash and enemy_sets
				// are shared from the host response, the drops are the guest's own, and date is
				// the host's specialAttackStartTime. The dictionary is keyed by player id as a
				// decimal string, the same key MultiplayCallbackGuest looks up.
				if (NetworkManager.IsConflictResponseOk ((StatusCode)res.status_code)) {
					SingleObject<MultiplayManager>.instance.StandbyToBattle ();
					Dictionary<string, Net.GuestPlayerinfoData> guestPlayerInfoList = nm.startMultiHostData.guest_player_info_list;
					Dictionary<string, NetworkManager.ResStartSolo> guestInfoDictionary = new Dictionary<string, NetworkManager.ResStartSolo> ();
					foreach (Net.GuestPlayerinfoData guestInfo in guestPlayerInfoList.Values) {
						string playerIdStr = guestInfo.player_id.ToString ();
						guestInfoDictionary.Add (playerIdStr, new NetworkManager.ResStartSolo ());
						guestInfoDictionary [playerIdStr].u_status = nm.startMultiHostData.u_status;
						guestInfoDictionary [playerIdStr].hash = nm.startMultiHostData.hash;
						guestInfoDictionary [playerIdStr].enemy_sets = nm.startMultiHostData.enemy_sets;
						guestInfoDictionary [playerIdStr].drop_units = guestInfo.drop_units;
						guestInfoDictionary [playerIdStr].drop_gems = guestInfo.drop_gems;
						guestInfoDictionary [playerIdStr].date = ed.userInfo.specialAttackStartTime;
					}
					string jsonStr = StringUtil.Serialize (guestInfoDictionary);
					SingleObject<MultiplayManager>.instance.SendGuestInfoList (jsonStr, (uint)Environment.TickCount);
					sm.LoadScene (SceneList.SceneBattle, TransitMode.Battle_Main, false);
					ed.userInfo.DeleteNewMission (ed.userInfo.missionId);
				}
			}, (failedRes) => {
				// Failure callback: any status that IsMissionResponseOk rejects restores the start
				// button and removes the mask.
				if (! NetworkManager.IsMissionResponseOk ((StatusCode)failedRes.status_code)) {
					if (mpb != null) {
						mpb.locationPageManager.SetMissionStartButtonActive (true);
					}
					cm.SetTransitMaskCollider (false);
				}
			});
		});
	}

	/// <summary>
	/// マルチ(ゲスト)でミッション開始
	/// </summary>
	public void OnClickSelectMissionStageMultiGuest ()
	{
		// A guest can start only while the host is still in the room. Otherwise the room is
		// treated as broken up, the connection is stopped, and the player returns to the guest
		// setting screen.
		if (SingleObject<MultiplayManager>.instance.IsHostPlayerExist) {
			nm.StartMultiGuest ((res) => {
				// On success, team luck is saved under the host-standby mode, lobby updates stop,
				// and the multiplay state moves to battle before the battle scene loads.
				ed.userInfo.SaveCurrentTeamLuck (TransitMode.Location_Top_mission_Host_standby);
				ed.userInfo.DeleteNewMission (ed.userInfo.missionId);
				SingleObject<MultiplayManager>.instance.SetUpdateCallback (null);
				SingleObject<MultiplayManager>.instance.StandbyToBattle ();
				sm.LoadScene (SceneList.SceneBattle, TransitMode.Battle_Main, false);
			}, (failedRes) => {
				ManagerPageBase mpb = sm.GetSceneCache (SceneList.SceneLocation);
				if (! NetworkManager.IsMissionResponseOk ((StatusCode)failedRes.status_code)) {
					if (mpb != null) {
						mpb.locationPageManager.SetMissionStartButtonActive (true);
					}
					cm.SetTransitMaskCollider (false);
				}
			});
		} else {
			cm.OpenConfirmDialog (CommonManager.ConfirmDialogType.MultiGuestRoomBreakUp, (dialogYes) => {
				dialogYes ();
				SingleObject<MultiplayManager>.instance.ConnectStop ();
				sm.TransitTo (TransitMode.Location_Top_mission_Guest_Setting, false);
			});
		}
	}

	//ユニットメニュータイプ
	public enum UnitMenuType
	{
		/// <summary>
		/// These values are the int _menuId of OnClickSelectUnitMenu, so member order is the menu
		/// id order, from Location 0 to TokkouChara 8.
		/// </summary>
		Location,
		Mix,
		Evolve,
		ExceedLimit,
		Sell,
		UnitList,
		Album,
		Material,
		TokkouChara
	}

	/// <summary>
	/// ユニット画面
	/// </summary>
	public void OnClickSelectUnitMenu (int _menuId, System.Action<int> callback = null)
	{
		// Any leftover unit selection is cleared first, so every unit menu starts with nothing
		// selected.
		ed.ClearAllSelectCharaData ();
		ed.ClearSelectCharaData ();
		SingleObject<AudioManager>.instance.SE_UI_play (AudioManager.SE_Type.SE_SELECT,SingleObject<ExternalData>.instance.getSEVolume);

		switch ((UnitMenuType)_menuId) {
		case UnitMenuType.Location:
			sm.LoadScene (SceneList.SceneLocation, TransitMode.Location_Top, false);
			break;
		
		case UnitMenuType.Mix:
			sm.LoadScene (new TransitParam (SceneList.SceneUnit, TransitMode.Unit_MixSelect));
			break;

		case UnitMenuType.Evolve:
			sm.LoadScene (new TransitParam (SceneList.SceneUnit, TransitMode.Unit_EvolveSelect));

			break;

		case UnitMenuType.ExceedLimit:
			sm.LoadScene (new TransitParam (SceneList.SceneUnit, TransitMode.Unit_ExceedLimitSelect));

			break;

		case UnitMenuType.Sell:
			sm.LoadScene (new TransitParam (SceneList.SceneUnit, TransitMode.Unit_SellAddMulti));

			break;

		case UnitMenuType.UnitList:
			sm.LoadScene (SceneList.SceneUnit, TransitMode.Unit_Top, false);
			break;

		case UnitMenuType.Material:
			sm.LoadScene (SceneList.SceneUnit, TransitMode.Unit_Material, false);
			break;

		case UnitMenuType.Album:
			sm.LoadScene (new TransitParam (SceneList.SceneUnit, TransitMode.Unit_Album_Top));
			break;

		case UnitMenuType.TokkouChara:
			// The tokkou list is stored on ExternalData for the screen opened later. An empty list
			// shows a dialog, hands _menuId back through callback when one was given, and loads no
			// scene.
			ed.tokkouStageInChara = ed.GetTokkouStageInChara ();
			if (ed.tokkouStageInChara.Count == 0) {
				cm.OpenConfirmDialog (CommonManager.ConfirmDialogType.NotExistTokkouChara, (dialog) => {
					dialog ();
					if (callback != null) {
						callback (_menuId);
					}
				});

				return;
			}
			// Input stays masked while LoadTokkouStageBanner downloads banners; the list opens
			// once the download finishes.
			sm.SetTransitMaskCollider(true);

			StartCoroutine(LoadTokkouStageBanner());
			break;
		}
	}

	/// <summary>
	/// Waits for the event-mission banner download, then opens the tokkou character list.
	/// loadStoryFinished is set to true at once, so its loop never waits and only the event banner
	/// gates the opening.
	/// </summary>
	private IEnumerator LoadTokkouStageBanner ()
	{
		bool loadEventFinished = false;
		bool loadStoryFinished = false;

		loadStoryFinished = true;

		SingleObject<SystemOnDemand>.instance.DownloadBanner (() => { loadEventFinished = true; }, GameConfig.BannerType.EventMission);

		yield return new WaitWhile (() => {
			return ! loadEventFinished;
		});

		while (! loadStoryFinished) {
			yield return null;
		}

		cm.OpenTokkouCharaListWithStage ();
	}

	/// <summary>
	/// Same wait as LoadTokkouStageBanner, but it ends by opening the tokkou stage screen for the
	/// single character entry passed in.
	/// </summary>
	private IEnumerator LoadNewsTokkouStageBanner (ExternalData.TokkouCharaWithStage tokkouChara)
	{
		bool loadEventFinished = false;
		bool loadStoryFinished = false;

		loadStoryFinished = true;

		SingleObject<SystemOnDemand>.instance.DownloadBanner (() => { loadEventFinished = true; }, GameConfig.BannerType.EventMission);

		yield return new WaitWhile (() => {
			return ! loadEventFinished;
		});

		while (! loadStoryFinished) {
			yield return null;
		}

		cm.OpenNewsTokkouCharaStage (tokkouChara);
	}

	/// <summary>
	/// Re-fetches the tokkou list and reopens it. An empty list shows the dialog instead and, when
	/// set, runs ResetUnitMenuScroll after it closes.
	/// </summary>
	public void ReopenTokkouCharaListWithStage ()
	{
		ed.tokkouStageInChara = ed.GetTokkouStageInChara ();
		if (ed.tokkouStageInChara.Count == 0) {
			cm.OpenConfirmDialog (CommonManager.ConfirmDialogType.NotExistTokkouChara, (dialog) => {
				dialog ();
				if (ResetUnitMenuScroll != null) {
					ResetUnitMenuScroll ();
				}
			});

			return;
		}

		cm.OpenTokkouCharaListWithStage ();
	}

	//ショップメニュータイプ
	public enum ShopMenuType
	{
		/// <summary>
		/// These members are the int _menuId values of OnClickSelectShopMenu, and
		/// LoadSceneFromTransitParam casts them back to ints, so their order must stay fixed.
		/// </summary>
		JewellPurchase,	//宝石購入
		RecoverStamina,	//スタミナ回復
		RecoverArenaPoint,//闘技場ポイント回復
		UnitListExtend,
		FriendListExtend,
		NekobaaShop,
		TrialCoinShop,
		LeagueCoinShop,
		LimitedCoinShop,
	}

	/// <summary>
	/// ショップ画面
	/// </summary>
	public void OnClickSelectShopMenu (int _menuId)
	{
		SingleObject<AudioManager>.instance.SE_UI_play (AudioManager.SE_Type.SE_SELECT,SingleObject<ExternalData>.instance.getSEVolume);

		switch ((ShopMenuType)_menuId) {
		case ShopMenuType.JewellPurchase:
			sm.TransitTo(TransitMode.Shop_CheckJewellPurchase);
			break;

		case ShopMenuType.RecoverStamina:
			sm.LoadScene (SceneList.SceneShop, TransitMode.Shop_StaminaRecovery, false);
			break;

		case ShopMenuType.UnitListExtend:
			// With no extension room left (limit below 1), a limit dialog returns the player to
			// the shop top instead of opening the extension screen.
			if (ed.getCharaListAddLimit < 1) {
				cm.OpenConfirmDialog (CommonManager.ConfirmDialogType.ShopCharaListLimit, (closeDialog) => {
					closeDialog ();
					sm.TransitTo (TransitMode.Shop_MenuTop);
				});
			} else {
				sm.LoadScene (SceneList.SceneShop, TransitMode.Shop_UnitListExtend, false);
			}
			break;

		case ShopMenuType.FriendListExtend:
			if (ed.getFriendListAddLimit < 1) {
				cm.OpenConfirmDialog (CommonManager.ConfirmDialogType.ShopFriendListLimit, (closeDialog) => {
					closeDialog ();
					sm.TransitTo (TransitMode.Shop_MenuTop);
				});
			} else {
				sm.LoadScene (SceneList.SceneShop, TransitMode.Shop_FriendListExtend, false);
			}
			break;

		case ShopMenuType.RecoverArenaPoint:
			sm.LoadScene (SceneList.SceneShop, TransitMode.Shop_RecoverArenaPoint, false);
			break;

		case ShopMenuType.NekobaaShop:
			// Fetches the shop list first. On success, the first shop kind with products, checked
			// for keys 1, 2 and 3 of GetNekobaaProductCount in that order, decides which top
			// opens. If all three counts are 0, nothing loads.
			nm.JewelShopList ((res) => {
				if (NetworkManager.IsJewelShopResponseOk ((StatusCode)res.status_code)) {
					Dictionary<uint, int> productCounts = nm.GetNekobaaProductCount ();

					if (productCounts [1u] > 0) {
						sm.LoadScene (SceneList.SceneNekobaa, TransitMode.Shop_NekobaaTop, false);
						return;
					}
					if (productCounts [2u] > 0) {
						sm.LoadScene (SceneList.SceneNekobaa, TransitMode.Shop_TrialCoinTop, false);
						return;
					}
					if (productCounts [3u] > 0) {
						sm.LoadScene (SceneList.SceneNekobaa, TransitMode.Shop_LeagueCoinTop, false);
						return;
					}
				}
			});
			break;

		case ShopMenuType.TrialCoinShop:
			nm.JewelShopList ((res) => {
				if (NetworkManager.IsJewelShopResponseOk ((StatusCode)res.status_code)) {
					sm.LoadScene (SceneList.SceneNekobaa, TransitMode.Shop_TrialCoinTop, false);
				}
			});
			break;

		case ShopMenuType.LeagueCoinShop:
			nm.JewelShopList ((res) => {
				if (NetworkManager.IsJewelShopResponseOk ((StatusCode)res.status_code)) {
					sm.LoadScene (SceneList.SceneNekobaa, TransitMode.Shop_LeagueCoinTop, false);
				}
			});
			break;

		case ShopMenuType.LimitedCoinShop:
			nm.JewelShopLimitedList ((res) => {
				if (NetworkManager.IsJewelShopResponseOk ((StatusCode)res.status_code)) {
					// Opens the first limited shop only when key 0 of the limited product counts
					// is positive.
					if (nm.GetNekobaaProductLimitedCount () [(ushort)0] > 0) {
						sm.LoadScene (SceneList.SceneNekobaa, TransitMode.Shop_LimitedCoinFirst, false);
					}	
				}
			});
			break;

		}
	}


	/// <summary>
	/// その他画面
	/// </summary>
	public enum OtherMenuType
	{
		/// <summary>
		/// Member order defines the int _menuId values, so inserting a member shifts every later
		/// id.
		/// </summary>
		Setting,
		Support,
		Help_Main,
		ConfirmJewellNum,
		ConfirmLogin,
		ChangePlayerName,
		DataTakeOver,
		Agreement_Top,
		PrivacyPolicy,
		CopyRight,
		RightsExpression,
		GoToTitle,
		Help_Sub,
		Help_Description,
		ConfirmAgreement,
		ConfirmBirthDay,
		ConfirmQuotient,
		ConfirmSettlement,
		PrivacyOptions
	}

	public void OnClickSelectOtherMenu (int _menuId)
	{
		// Every entry needs the cached other-menu scene. Without it the tap is ignored, before the
		// sound plays.
		ManagerPageBase mpb = sm.GetSceneCache (SceneList.SceneOtherMenu);
		if (mpb == null) {
			return;
		}
		SingleObject<AudioManager>.instance.SE_UI_play (AudioManager.SE_Type.SE_SELECT,SingleObject<ExternalData>.instance.getSEVolume);

		switch ((OtherMenuType)_menuId) {
		case OtherMenuType.Setting: // 設定
			// Opens the settings page in place; its close callback returns to the other-menu top.
			mpb.otherMenuPageManager.pageOtherMenuSetting.Open (false, () => {
				sm.TransitTo (TransitMode.OtherMenu_Top);
			});

			break;

		case OtherMenuType.Support: // サポート
			Application.OpenURL (ed.getSupportURL);
			break;

		case OtherMenuType.Help_Main:
			sm.TransitTo (TransitMode.OtherMenu_HelpMain);
			break;

		case OtherMenuType.ConfirmJewellNum:
			// The jewel count screen opens only after the Date request returns StatusCode.OK.
			mpb.nm.Date (res => {
				StatusCode status = ((StatusCode)res.status_code);
				if (status == StatusCode.OK) {
					sm.TransitTo (TransitMode.OtherMenu_JewelConfirm);
				}			
			});
			break;

		case OtherMenuType.ConfirmLogin:
			sm.TransitTo (TransitMode.OtherMenu_LoginConfirm);
			break;

		case OtherMenuType.ChangePlayerName:
			sm.TransitTo (TransitMode.OtherMenu_Rename);
			break;

		case OtherMenuType.DataTakeOver:
			sm.TransitTo (TransitMode.OtherMenu_Inherit_Top);
			break;
		
		case OtherMenuType.CopyRight:
			sm.TransitTo (TransitMode.OtherMenu_CopyRight);
			break;

		case OtherMenuType.Agreement_Top:
			//UI切り替え
			if (SystemConfig.isJapanRom) {
				sm.TransitTo (TransitMode.OtherMenu_Agreement_Top);
			} else {
				Application.OpenURL (ed.agreementURL);
			}

			break;

		case OtherMenuType.PrivacyPolicy:
			if (SystemConfig.isJapanRom) {
				sm.TransitTo (TransitMode.OtherMenu_PrivacyPolicy);
			} else {
				Application.OpenURL (ed.privacyPolicyURL);
			}

			break;
		
		case OtherMenuType.RightsExpression:
			sm.TransitTo (TransitMode.OtherMenu_RightsExpression);
			break;
		case OtherMenuType.GoToTitle:

			// Asks for confirmation before returning to the boot scene.
			CheckTitleMoveDialog ();
			break;

		case OtherMenuType.Help_Sub:
			sm.TransitTo (TransitMode.OtherMenu_HelpSub);
			break;

		case OtherMenuType.Help_Description:
			sm.TransitTo (TransitMode.OtherMenu_HelpDescription);
			break;

		case OtherMenuType.ConfirmAgreement:
			// Each of the three Confirm* agreement entries opens a CommonManager agreement view
			// with its own data and closes it from the view's callback.
			cm.AgreementOpen (ed.GetAgreementData (), () => {
				cm.AgreementClose ();
			});			
			break;

		case OtherMenuType.ConfirmBirthDay:
			sm.TransitTo (TransitMode.OtherMenu_BithDayConfirm);
			break;

		case OtherMenuType.ConfirmQuotient:
			cm.AgreementOpen (ed.GetQuotientData (), () => {
				cm.AgreementClose ();
			});			
			break;

		case OtherMenuType.ConfirmSettlement:
			cm.AgreementOpen (ed.GetSettlementData (), () => {
				cm.AgreementClose ();
			});			
			break;

		case OtherMenuType.PrivacyOptions:
			Application.OpenURL (ed.GetGDPRPrivacyOptionsURL ());
			break;
			
		}
	}

	/// <summary>
	/// 反転遷移(チーム編成(ロケーション)から呼ばれるメソッド)
	/// </summary>
	public void OnClickUnitMemberAllChangeButton ()
	{
		// Copies the current mission team into the multi-select list and stores the team being
		// edited on the cached location page. It then opens the multi-select unit screen in the
		// mode that matches the mission play mode. For guests, a raw transit id of 1504 in
		// ed.transitParam.to selects the guest_mode variant.
		ed.SetUnitAddMultiDeckMembers ();
		ManagerPageBase mpb = sm.GetSceneCache (SceneList.SceneLocation);
		if (mpb != null) {
			mpb.locationPageManager.editTeam = ed.getCurrentMissionTeamNo;
		}
		switch (ed.GetMissionPlayMode ()) {
		case ExternalData.MissionPlayMode.Solo:
			sm.LoadScene (SceneList.SceneUnit, TransitMode.Unit_LocationAddMulti_Mission_Solo, false);
			break;
		case ExternalData.MissionPlayMode.MultiHost:
			sm.LoadScene (SceneList.SceneUnit, TransitMode.Unit_LocationAddMulti_Mission_Host, false);
			break;
		case ExternalData.MissionPlayMode.MultiGuest:
			if (ed.transitParam.to == 1504u) {
				sm.LoadScene (SceneList.SceneUnit, TransitMode.Unit_LocationAddMulti_Mission_Guest_mode, false);
			} else {
				sm.LoadScene (SceneList.SceneUnit, TransitMode.Unit_LocationAddMulti_Mission_Guest, false);
			}
			break;
		default:
			sm.LoadScene (SceneList.SceneUnit, TransitMode.Unit_LocationAddMulti, false);
			break;
		}
	}
	
	/// <summary>
	/// 反転遷移(チーム編成(アリーナ)から呼ばれるメソッド)
	/// </summary>
	public void OnClickUnitPvPMemberAllChangeButton ()
	{
		// Arena version: only the PvP deck is copied into the selection, and no team number is
		// stored.
		ed.SetUnitPvPAddMultiDeckMembers ();
		sm.LoadScene (SceneList.SceneUnit, TransitMode.Unit_PvPAddMulti, false);
	}
	
	public void OnClickUnitTowerMemberAllChangeButton ()
	{
		// Tower version: stores ed.currentTowerTeamNo on the cached tower page, so
		// OnClickTowerAddMultiCommit writes back to the same team.
		ed.SelectTowerTeamAllCharacterDatas ();
		ManagerPageBase mpb = sm.GetSceneCache (SceneList.SceneTower);
		if (mpb != null) {
			mpb.towerPageManager.editTeamNo = ed.currentTowerTeamNo;
		}
		sm.LoadScene (SceneList.SceneUnit, TransitMode.Unit_TowerAddMulti, false);
	}

	/// <summary>
	/// 反転遷移(チーム編成(リーグ)から呼ばれるメソッド)
	/// </summary>
	public void OnClickUnitLeagueMemberAllChangeButton ()
	{
		// League version: the edit team number is carried back by OnClickLeagueAddMultiCommit
		// through SetCurrentLeagueTeamNo.
		ed.SelectLeagueTeamAllCharacterDatas ();
		ManagerPageBase mpb = sm.GetSceneCache (SceneList.SceneLeague);
		if (mpb != null) {
			mpb.leaguePageManager.editTeamNo = ed.currentLeagueTeamNo;
		}
		sm.LoadScene (SceneList.SceneUnit, TransitMode.Unit_LeagueAddMulti, false);
	}

	/// <summary>
	/// ユニット詳細(装備つけて遷移)() from Edit
	/// </summary>
	public void RefreshUnitList (SceneList _scene)
	{
		// Asks the cached scene's GameObject to run UpdateUnitAddMulti through SendMessage; with
		// no cached page nothing happens. SendMessage calls the method on every component of that
		// object and, with default options, logs an error if none has it. The Refresh* methods
		// below differ only in the message name.
		ManagerPageBase mpb = sm.GetSceneCache (_scene);
		if (mpb != null) {
			mpb.gameObject.SendMessage ("UpdateUnitAddMulti");
		}
	}
	
	public void RefreshUnitPvPList (SceneList _scene)
	{
		ManagerPageBase mpb = sm.GetSceneCache (_scene);
		if (mpb != null) {
			mpb.gameObject.SendMessage ("UpdateUnitPvPAddMulti");
		}
	}
	
	public void RefreshUnitTowerList (SceneList _scene)
	{
		ManagerPageBase mpb = sm.GetSceneCache (_scene);
		if (mpb != null) {
			mpb.gameObject.SendMessage ("UpdateUnitTowerAddMulti");
		}
	}

	public void RefreshUnitLeagueList (SceneList _scene)
	{
		ManagerPageBase mpb = sm.GetSceneCache (_scene);
		if (mpb != null) {
			mpb.gameObject.SendMessage ("UpdateUnitLeagueAddMulti");
		}
	}

	public void RefreshMixUnitList (SceneList _scene)
	{
		ManagerPageBase mpb = sm.GetSceneCache (_scene);
		if (mpb != null) {
			mpb.gameObject.SendMessage ("UpdateUnitMixAddMulti");
		}
	}

	public void RefreshSellUnitList (SceneList _scene)
	{
		ManagerPageBase mpb = sm.GetSceneCache (_scene);
		if (mpb != null) {
			mpb.gameObject.SendMessage ("UpdateUnitSellMulti");
		}
	}

	//材料/カードの混成(選択完了から呼ばれるメソッド)
	public void OnClickMixAddMultiCommit ()
	{
		// If ed.selectCharaData was picked as a material, it is removed from the selection before
		// returning to the mix screen.
		if (ed.IsExistSelectChara (ed.selectCharaData)) {
			ed.RemoveSelectChara (ed.selectCharaData);
		}

		sm.LoadScene (SceneList.SceneMix, TransitMode.Mix_Top, false);
	}

	/// <summary>
	/// ユニット一覧(編成に戻る)
	/// </summary>
	public void OnClickAddMultiCommit ()
	{
		// Leader slot check: without a selection in location 1, a dialog is shown and nothing
		// changes.
		if (! CanAddMultiCommit ()) {
			return;
		}
		// The team number being edited is taken from the cached location page before the old
		// members are removed.
		ManagerPageBase mpb = sm.GetSceneCache (SceneList.SceneLocation);
		if (mpb != null) {
			ed.SetCurrentMissionTeam (mpb.locationPageManager.editTeam);
		}
		
		ed.RemoveAllCurrentTeamCharaNos ();
		
		// Selection slots 1 to 5 are written to team locations, with slot 5 stored as location 6;
		// locations 1 to 4 and 6 are used, so a character in slot 5 lands in location 6. Slots
		// whose character no longer exists in the player's data are skipped.
		for (int _index = 0; _index < 5; _index ++) {
			if (ed.selectCharaList.Exists (p => p.location_id == _index + 1)) {
				ExternalData.SelectUICharaData item = ed.selectCharaList.Find (p => p.location_id == _index + 1);
				if (! ed.IsExsistCharaData (item.chara_no)) {
					continue;
				}
				
				ulong charaNo = item.chara_no;
				int index = _index + 1;
				if (index == 5) {
					ed.SetMissionTeamLocation (charaNo, 6);
				} else {
					ed.SetMissionTeamLocation (charaNo, index);
				}
			}
		}

		// Both member-changed flags are raised together. The selection is then cleared so it
		// cannot carry over into the next unit screen.
		ed.isMemberChange = ed.isMemberChangeConnectSkillAnimFlag = true;
		
		ed.ClearAllSelectCharaData ();

		// Returns to the location setup that matches the play mode. For guests, a raw transit id
		// of 1216 picks the guest_mode setting.
		switch (ed.GetMissionPlayMode ()) {
		case ExternalData.MissionPlayMode.Solo:
			sm.LoadScene (SceneList.SceneLocation, TransitMode.Location_Top_mission_Solo_Setting, false);
			break;
		case ExternalData.MissionPlayMode.MultiHost:
			sm.LoadScene (SceneList.SceneLocation, TransitMode.Location_Top_mission_Host_Setting, false);
			break;
		case ExternalData.MissionPlayMode.MultiGuest:
			if (ed.transitParam.to == 1216u) {
				sm.LoadScene (SceneList.SceneLocation, TransitMode.Location_Top_mission_Guest_mode_Setting, false);
			} else {
				sm.LoadScene (SceneList.SceneLocation, TransitMode.Location_Top_mission_Guest_Setting, false);
			}
			break;
		default:
			sm.LoadScene (SceneList.SceneLocation, TransitMode.Location_Top, false);
			break;
		}
	}
	
	/// <summary>
	/// ＰｖＰ編成(編成に戻る)
	/// </summary>
	public void OnClickPvPAddMultiCommit ()
	{
		// Arena counterpart: the same leader check, then slots 1 to 3 map straight to PvP
		// locations 1 to 3.
		if (! CanAddMultiCommit ()) {
			return;
		}
		
		ed.RemoveAllCurrentPvPTeamCharaNos ();

		for (int _index = 0; _index < 3; _index ++) {
			if (ed.selectCharaList.Exists (p => p.location_id == _index + 1)) {
				ExternalData.SelectUICharaData item = ed.selectCharaList.Find (p => p.location_id == _index + 1);
				if (! ed.IsExsistCharaData (item.chara_no)) {
					continue;
				}
				
				ulong charaNo = item.chara_no;
				int index = _index + 1;
				ed.SetPvPTeamLocation (charaNo, index);
			}
		}
		ed.isMemberChange = ed.isMemberChangeConnectSkillAnimFlag = true;
		
		ed.ClearAllSelectCharaData ();
		sm.LoadScene (SceneList.SceneArena, TransitMode.Arena_Location, false);
	}
	
	/// <summary>
	/// ＴｏｗｅｒＭａｐ編成(編成に戻る)
	/// </summary>
	public void OnClickTowerAddMultiCommit ()
	{
		// Tower counterpart. CanTowerAddMultiCommit always passes, so even an empty selection is
		// committed. Slots 1 to 6 map to locations 1 to 6, and each character goes through
		// RemoveTowerTeamCharaData before it is placed in the current team.
		if (! CanTowerAddMultiCommit ()) {
			return;
		}

		ManagerPageBase mpb = sm.GetSceneCache (SceneList.SceneTower);
		if (mpb != null) {
			ed.currentTowerTeamNo = mpb.towerPageManager.editTeamNo;
		}
	
		ed.RemoveAllTowerTeamCharaNos (ed.currentTowerTeamNo);
		
		for (int i = 0; i < 6; i ++) {
			if (ed.selectCharaList.Exists (p => p.location_id == i + 1)) {
				ExternalData.SelectUICharaData selectData = ed.selectCharaList.Find (p => p.location_id == i + 1);
				if (! ed.IsExsistCharaData (selectData.chara_no)) {
					continue;
				}
				
				ulong charaNo = selectData.chara_no;
				int towerTeamLocationId = i + 1;
				ed.RemoveTowerTeamCharaData (charaNo);
				ed.SetTowerTeamCharaData (charaNo, towerTeamLocationId, ed.currentTowerTeamNo);
			}
		}
		ed.isMemberChange = ed.isMemberChangeConnectSkillAnimFlag = true;
		
		ed.ClearAllSelectCharaData ();
		sm.LoadScene (SceneList.SceneTower, TransitMode.Tower_BrigadeTeamTop, false);
	}

	/// <summary>
	/// リーグ編成(編成に戻る)
	/// </summary>
	public void OnClickLeagueAddMultiCommit ()
	{
		// League counterpart with six slots mapped one to one, after the same leader check.
		if (!CanAddMultiCommit()) {
			return;
		}

		ManagerPageBase mpb = sm.GetSceneCache (SceneList.SceneLeague);
		if (mpb != null) {
			ed.SetCurrentLeagueTeamNo (mpb.leaguePageManager.editTeamNo);
		}
		ed.RemoveAllCurrentLeagueTeamCharaNos();
		
		for (int loactionIndex = 0; loactionIndex < 6; loactionIndex ++) {
			if (ed.selectCharaList.Exists (p => p.location_id == loactionIndex + 1)) {
				ExternalData.SelectUICharaData item = ed.selectCharaList.Find (p => p.location_id == loactionIndex + 1);
				if (! ed.IsExsistCharaData (item.chara_no)) {
					continue;
				}
				
				ulong charaNo = item.chara_no;
				int locationId = loactionIndex + 1;
				ed.SetLeagueTeamLocation (charaNo, locationId);
			}
		}
		ed.isMemberChange = ed.isMemberChangeConnectSkillAnimFlag = true;

		ed.ClearAllSelectCharaData ();
		sm.LoadScene (SceneList.SceneLeague, TransitMode.League_BrigadeTeam, false);
	}

	public void OnClickSellAddMultiCommit ()
	{
		// GetSelectRareMaterials(3) returns the selected materials that need the rare warning, and
		// the same 3 is formatted into that warning's text. When any are returned, the warning
		// comes before the usual sale confirmation.
		List<Net.CharaMaterialData> rares = ed.GetSelectRareMaterials (3);
		if (rares.Count > 0) {
			ShowRareConfirmDialog (rares);
		} else {
			ShowSellConfirmDialog ();
		}
	}

	/// <summary>
	/// Returns true only when some selection sits in location 1. Otherwise, including when the list
	/// is empty, it shows the no-leader dialog and returns false.
	/// </summary>
	private bool CanAddMultiCommit ()
	{
		if (ed.selectCharaList.Count > 0) {
			foreach (var chara in ed.selectCharaList) {
				if (chara.location_id == 1) {
					return true;
				}
			}
		}
		
		cm.OpenConfirmDialog (CommonManager.ConfirmDialogType.LocationMultiNoLeader, (closeDialog) => {
			closeDialog ();
		});
		return false;
	}

	/// <summary>
	/// Always true, so tower commits have no leader requirement.
	/// </summary>
	private bool CanTowerAddMultiCommit ()
	{
		return true;
	}

	/// <summary>
	/// 売却レアアラート表示
	/// </summary>
	public void ShowRareConfirmDialog (List<Net.CharaMaterialData> _charas)
	{
		// Needs the cached unit scene. Confirming continues into ShowSellConfirmDialog; cancelling
		// closes the confirm page and returns to the sell selection.
		ManagerPageBase mpb = sm.GetSceneCache (SceneList.SceneUnit);
		
		if (mpb == null) {
			return;
		}

		string titleText = ed.GetLanguageData ("common_name_248");
		string explanationText = string.Format (ed.GetLanguageData ("system_790"), 3);
		mpb.unitPageManager.pageSellRareConfirm.Open (_charas, titleText, explanationText, () => {
			ShowSellConfirmDialog ();
		}, () => {
			cm.pageManager.pageMixRareConfirm.Close ();
			SingleObject<SceneManager>.instance.TransitTo (TransitMode.Unit_SellAddMulti);
		}
		);
	}

	/// <summary>
	/// 売却最終確認ダイアログ表示
	/// </summary>
	public void ShowSellConfirmDialog ()
	{
		// The selected character numbers and material maps are captured when the dialog opens,
		// while getSellCoin is read only when the player confirms. After a successful sale, the
		// selection is cleared, the unit list is forced to rebuild its icons, and the sell screen
		// reloads.
		ManagerPageBase mpb = sm.GetSceneCache (SceneList.SceneUnit);
			
		if (mpb == null) {
			return;
		}

		List<ulong> sellCharaNoList = ed.selectCharaNoList;
		Dictionary<string, Net.CharaMaterialData> sellMaterialCharaList = ed.selectMaterialNoList;
		List<Net.CharaMaterialData> materialCharaList = ed.selectMaterialCharaList;
		string titleText = ed.GetLanguageData ("system_817");
		string explanationText = ed.GetLanguageData ("system_818");

		mpb.unitPageManager.pageSellConfirm.Open (materialCharaList, titleText, explanationText, () => {
			nm.Sale (sellCharaNoList.ToArray (), sellMaterialCharaList, ed.getSellCoin, (res) => {
				if (NetworkManager.IsConflictResponseOk ((StatusCode)res.status_code)) {

					OnClickSellAddMultiUnitsClear (() => {
						cm.pageManager.pageCharaListConfirm.Close ();
						UnitPageManager unitPageMgr = (UnitPageManager)mpb.sm.GetSceneCache (SceneList.SceneUnit);
						if (unitPageMgr != null) {
							unitPageMgr.dataPageTop.forceInitIcons = true;
						}
						
						sm.LoadScene (SceneList.SceneUnit, TransitMode.Unit_SellAddMulti, false);
					});
				}
			});
		}, () => {
			cm.pageManager.pageCharaListConfirm.Close ();
			SingleObject<SceneManager>.instance.TransitTo (TransitMode.Unit_SellAddMulti);
		});
	}

	/// <summary>
	/// ユニット詳細(クリアボタン) from AddMulti
	/// </summary>
	public void OnClickAddMultiUnitsClear (System.Action callback)
	{
		// These clear helpers wipe the selection, refresh the matching list view, then run
		// callback, which must not be null.
		ed.ClearAllSelectCharaData ();
		RefreshUnitList (SceneList.SceneUnit);
		callback ();
	}
	
	public void OnClickAddMultiPvPUnitsClear (System.Action callback)
	{
		ed.ClearAllSelectCharaData ();
		RefreshUnitPvPList (SceneList.SceneUnit);
		callback ();
	}

	public void OnClickAddMultiTowerUnitsClear (System.Action callback)
	{
		ed.ClearAllSelectCharaData ();
		RefreshUnitTowerList (SceneList.SceneUnit);
		callback ();
	}

	public void OnClickAddMultiLeagueUnitsClear (System.Action callback)
	{
		ed.ClearAllSelectCharaData ();
		RefreshUnitLeagueList (SceneList.SceneUnit);
		callback ();
	}

	/// <summary>
	/// ユニット詳細(クリアボタン) from Mix
	/// </summary>
	public void OnClickMixAddMultiUnitsClear (System.Action callback)
	{
		ed.ClearAllSelectCharaData ();
		RefreshMixUnitList (SceneList.SceneUnit);
		callback ();
	}
	/// <summary>
	/// ユニット詳細(クリアボタン) from Sell
	/// </summary>
	public void OnClickSellAddMultiUnitsClear (System.Action callback)
	{
		ed.ClearAllSelectCharaData ();
		RefreshSellUnitList (SceneList.SceneUnit);
		callback ();
	}

	/// <summary>
	/// 素材選択画面に遷移
	/// </summary>
	public void SelectMixMaterial ()
	{
		sm.LoadScene (SceneList.SceneUnit, TransitMode.Unit_MixAddMulti, false);
	}
	
	/// <summary>
	/// 選択したステージデータを設定
	/// </summary>

	public void SetSelectStageData (int _index, StageData _stageData, System.Action _callback)
	{
		// Stores the chosen stage on userInfo and builds the mission header label as the localized
		// "STAGE" text followed by publicID. It saves before calling _callback, which is required.
		ed.userInfo.stageTypeIndex = _stageData.category;
		ed.userInfo.stageIndex = _index;
		ed.userInfo.stageId = _stageData.id;
		ed.userInfo.stagePublicId = _stageData.publicID;
		ed.userInfo.selectMissionData.SetStageData (_stageData.id, _stageData.publicID, ed.GetLanguageData ("STAGE") + _stageData.publicID, ed.GetLanguageData (_stageData.langStageNameId), (GameConfig.StageCategory)_stageData.category);
		
		ed.userInfo.Save ();

		_callback ();
	}

	/// <summary>
	/// スタミナチェック
	/// </summary>
	private void CheckPlayerStamina (int _useStamina, TransitMode _revoveryTransitMode, System.Action _callback)
	{
		// Example: stamina 8 and a cost of 10 give -2. With a maximum of 5 the cost can never be
		// met, so only the low-stamina dialog shows; with a maximum of 50 the player is sent to
		// _revoveryTransitMode. With enough stamina, _callback runs synchronously.
		int calcStamina = (int)ed.getStamina - _useStamina;
		if (calcStamina < 0) {
			if (_useStamina > (int)ed.getMaxStamina) {
				cm.OpenConfirmDialog (CommonManager.ConfirmDialogType.StaminaLow, (closeDialog) => {
					closeDialog ();
				});
			} else {
				sm.TransitTo (_revoveryTransitMode, false);
			}
		} else {
			_callback ();
		}
	}
	
	/// <summary>
	/// タワースタミナチェック
	/// </summary>
	private void CheckTowerStamina (int _useStamina, System.Action _callback)
	{
		// Tower variant with the recovery screen fixed to Tower_StaminaRecovery.
		int calcStamina = (int)ed.getStamina - _useStamina;
		if (calcStamina < 0) {
			if (_useStamina > (int)ed.getMaxStamina) {
				cm.OpenConfirmDialog (CommonManager.ConfirmDialogType.StaminaLow, (closeDialog) => {
					closeDialog ();
				});
			} else {
				sm.TransitTo (TransitMode.Tower_StaminaRecovery, false);
			}
		} else {
			_callback ();
		}
	}

	/// <summary>
	/// キャラリスト枠チェック
	/// </summary>
	public bool CheckCharaListFull (System.Action _callback = null)
	{
		// Free slots are the maximum minus the owned count. At 0 or below, the full-box dialog
		// offers selling, extending, mixing or closing. The selection is cleared, _callback runs
		// right away rather than when the dialog closes, and true is returned.
		int restCharaListNum = (int)(ed.getCharaListMax - ed.getPlayerCharaCount);
		if (restCharaListNum <= 0) {
			
			// The gasha dialog flag stays set until the close choice clears it; the other three
			// choices leave for another scene without clearing it here.
			ed.SetGashaOtherDialogFlag (true);
			cm.OpenCharaListFullDialog (() => {
				sm.LoadScene (SceneList.SceneUnit, TransitMode.Unit_SellAddMulti, false);
			}, () => {
				sm.LoadScene (SceneList.SceneShop, TransitMode.Shop_UnitListExtend, false);
			}, () => {
				sm.LoadScene (SceneList.SceneUnit, TransitMode.Unit_MixSelect, false);
			}, () => {
				ed.SetGashaOtherDialogFlag (false);
				cm.CloseDialog ();
			});

			ed.ClearAllSelectCharaData ();
			
			if (_callback != null) {
				_callback ();
			}

			return true;
		}
		return false;
	}

	/// <summary>
	/// Records missionId and fills selectMissionData with the clear state, public id, localized
	/// title and sub-mission progress, then saves and runs the optional callback.
	/// </summary>
	public void SetSelectMissionData (uint missionId, System.Action _callback = null)
	{
		ed.userInfo.missionId = missionId;
		MissionInfo info = ed.GetMissionInfo (missionId);
		
		ed.userInfo.selectMissionData.SetMissionData ((int)missionId, ed.IsMissionClear (missionId), info.publicID, ed.GetLanguageData (info.langMissionTitleId), ed.GetSubMissionProgress (missionId), false);
		ed.userInfo.Save (0);
		if (_callback != null) {
			_callback ();
		}
	}

	public void OnClickSoloMode ()
	{
		// Refreshes the support list first when NetworkManager reports it as stale, and proceeds
		// only when IsConflictResponseOk accepts the status.
		if (nm.CheckUpdateSupportList ()) {
			nm.SupportList ((res) => {
				if (NetworkManager.IsConflictResponseOk ((StatusCode)res.status_code)) {
					ToSoloMode ();
				}
			});
		} else {
			ToSoloMode ();
		}
	}

	void ToSoloMode ()
	{
		// Solo setup sets normal battle mode, solo play mode and the friend-select list type
		// before the stamina check. With enough stamina, the support selection screen opens.
		ed.battleMode = GameConfig.BattleMode.Normal;
		ed.SetMissionPlayMode (ExternalData.MissionPlayMode.Solo);
		ed.friendListType = ExternalData.FriendListType.FriendSelect;
		CheckPlayerStamina (ed.getSelectMissionStamina, TransitMode.Mission_StaminaRecovery, () => {
			sm.LoadScene (SceneList.SceneFriend, TransitMode.Friend_Top_Support, false);
		});
	}

	public bool OnClickSoloModeRematch ()
	{
		// Returns true only when stamina suffices. CheckPlayerStamina runs its callback
		// synchronously, so _success is already set by the time this returns; false means a dialog
		// or the recovery screen was shown instead.
		bool _success = false;
		CheckPlayerStamina (ed.getSelectMissionStamina, TransitMode.BattleResult_StaminaRecovery, () => {
			sm.LoadScene (SceneList.SceneLocation, TransitMode.Location_Top_mission_Solo_Setting, false);
			_success = true;
		});
		return _success;
	}

	public void OnClickMultiMode ()
	{
		// Host mode skips the support list and goes straight to host setup after the stamina
		// check.
		ed.battleMode = GameConfig.BattleMode.Multi;
		ed.SetMissionPlayMode (ExternalData.MissionPlayMode.MultiHost);
		CheckPlayerStamina (ed.getSelectMissionStamina, TransitMode.Mission_StaminaRecovery, () => {
			sm.LoadScene (SceneList.SceneLocation, TransitMode.Location_Top_mission_Host_Setting, false);
		});
	}

	public void OnClickMultiGuestMode ()
	{
		// Guest mode has no stamina check here. connectCaller records that the connection comes
		// from play-mode selection, and SetupBattleOkMulti checks it to choose between a mailed
		// room id and a searched one.
		ed.battleMode = GameConfig.BattleMode.Multi;
		ed.SetMissionPlayMode (ExternalData.MissionPlayMode.MultiGuest);
		SingleObject<MultiplayManager>.instance.connectCaller = MultiplayManager.CallerType.SelectPlayMode;
		sm.LoadScene (SceneList.SceneLocation, TransitMode.Location_Top_mission_Guest_mode_Setting, false);
	}

	/// <summary>
	/// StartTowerStart
	/// </summary>
	public void StartTowerBattle ()
	{
		// Tower start: after the stamina check, StartSRoad is called with every tower team
		// character. A mission-OK status masks input, clears the new mark, enables the back
		// button, and loads the battle loader after the header stamina update.
		CheckTowerStamina (ed.selectedTowerStamina, () => {
			uint missionId = ed.selectedTowerMissionId;
			MissionInfo info = ed.GetMissionInfo (missionId);
			string towerTeamAllCharaNos = ed.GetTowerTeamAllCharaNos ();
			nm.StartSRoad (missionId, towerTeamAllCharaNos, (resStartSRoad) => {
				if (NetworkManager.IsMissionResponseOk ((StatusCode)resStartSRoad.status_code)) {
					cm.SetTransitMaskCollider (true);
					ed.userInfo.DeleteNewMission (ed.userInfo.missionId);
					sm.SetTransitBackButton (true);
					cm.HeaderStaminaInfoUpdate (info.stamina, () => {
						sm.LoadScene (SceneList.SceneBattleLoader, TransitMode.BattleLoader_PageTop, false);
					});
				}
			}
			);
		});
	}

	/// <summary>
	/// ホームのWebPage表示切り替え
	/// </summary>
	public void OnClickWebPage (TransitParam _param)
	{
		// Encodes the parameters as an app scene string; for example, scene SceneHome, to 5 and
		// data 7 give "app?scene=SceneHome&to=5&data=7". Only scene is filled, so when url is
		// empty OnClickHomeBanner takes its scene branch and TransitParam.GetSceneJumpParam parses
		// the string back.
		Net.BannerData _data = new Net.BannerData ();
		_data.scene = string.Format ("app?scene={0}&to={1}&data={2}", _param.scene, _param.to, _param.data);
		OnClickHomeBanner (_data);
	}

	/// <summary>
	/// お知らせ詳細を開く
	/// </summary>
	public void OnClickHomeBanner (ushort _news_id)
	{
		// Builds the relative news-detail path. It contains no "http" and does contain "detail",
		// so OnClickHomeBanner opens it in the custom webview.
		Net.BannerData _data = new Net.BannerData ();
		System.Text.StringBuilder builder = TS.Utility.getBuilderInstance ();
		builder.Append ("webview/news/detail.html?news_id=");
		builder.Append (_news_id);
		_data.url = builder.ToString ();
		OnClickHomeBanner (_data);
	}

	/// <summary>
	/// Sets the achievement category to 1 and refreshes the list. When IsConflictResponseOk accepts
	/// the status, it opens the beginner dialog, marks it as seen, and refreshes the home popup if
	/// the home scene is cached. It also serves as a popup-queue entry but does not call
	/// DequeuePOPUP_Action itself.
	/// </summary>
	public void OpenBeginnerAchievement ()
	{
		ed.achieveCategory = 1;
		nm.AchievementList ((res) => {
			if (NetworkManager.IsConflictResponseOk ((StatusCode)res.status_code)) {
				sm.tm.OpenRankAchievementDialog (1);
				ed.SetBeginnerAchievement ();
				HomeManager homeScene = (HomeManager)sm.GetSceneCache (SceneList.SceneHome);
				if (homeScene != null) {
					homeScene.UpdateBeginnerAchievementPopup (ed.getAchievementProgress (1));
				}
			}
		});
	}

	/// <summary>
	/// After refreshing achievements, counts entries that are complete but not received, skipping
	/// unknown categories and tutorial achievements. It stores that count as the badge value,
	/// rebuilds the unreceived list and home button, then opens the rank dialog for
	/// _achievemtCategory.
	/// </summary>
	public void OpenRankAchievement (int _achievemtCategory)
	{
		nm.AchievementList ((res) => {
			if (NetworkManager.IsConflictResponseOk ((StatusCode)res.status_code)) {
				uint badgeCount = 0;
				foreach (var achivement in ed.u_achievementList) {
					var achievementCategory = SingleObject<ExternalData>.instance.GetAchievementCategory (achivement.achievement_id);
					if (achievementCategory == null) {
						continue;
					}
					if (achievementCategory == ShinobiAchievementsAsset.AchievementsCategory.Tutorial && achievementCategory != null) {
						continue;
					}
					var key = new Net.AchievementKeyData (achivement.achievement_id, achivement.daily_date);
					bool isComplete = SingleObject<ExternalData>.instance.IsCompleteAchievement (key);
					bool isReceive = SingleObject<ExternalData>.instance.IsReceiveAchievement (key);
					if (isComplete && ! isReceive) {
						badgeCount++;
					}
				}
				SingleObject<NetworkManager>.instance.achievement_badge_count = badgeCount;

				ed.CreateNoReceiveAchievementList ();
				HomeManager homeScene = (HomeManager)sm.GetSceneCache (SceneList.SceneHome);
				if (homeScene != null) {
					homeScene.UpdateAchievementButton ();
				}

				sm.tm.OpenRankAllAchievementDialog (_achievemtCategory);
			}
		});
	}

	public void OnClickComebackBanner (ushort _newsId)
	{
		SingleObject<WebViewManager>.instance.wvpm.OpenNewsAppealWebview (_newsId);
	}

	/// <summary>
	/// ホームのBanner表示切り替え
	/// </summary>
	public void OnClickHomeBanner (BannerData _data)
	{
		// Routes by content. A url containing "http" anywhere opens the external browser. Event or
		// news paths without "detail" open the built-in lists, and any other path opens a custom
		// webview. An empty url falls back to the scene string, and a null banner does nothing.
		if (_data != null) {
			if (! string.IsNullOrEmpty (_data.url)) {
				if (_data.url.Contains ("http")) {
	
					Application.OpenURL (_data.url);
	
				} else if (_data.url.Contains ("webview/event") && ! _data.url.Contains ("detail")) {
	
					//webview/event/index.html
					SingleObject<WebViewManager>.instance.wvpm.OnClickEventNewsButton (); // url 変更できないので仕方ない
	
	
				} else if (_data.url.Contains ("webview/news") && ! _data.url.Contains ("detail")) {
	
					 //webview/news/index.html
					SingleObject<WebViewManager>.instance.wvpm.OnClickNewsButton (); // url 変更できないので仕方ない
	
				} else {
					//webview/XXXXX
					SingleObject<WebViewManager>.instance.wvpm.OpenCustumWebview (_data.url);
				}
			} else {
				//scene
				LoadSceneFromString (_data.scene);
			}
		}
	}

	/// <summary>
	/// Jumps to the screen described by a TransitParam. With checkCost, a SceneMission team-cost
	/// overflow stops here and failed runs when the dialog closes. successed runs right after the
	/// switch, so for the shop and achievement cases that wait on a network call it fires before
	/// the screen loads; the tokkou case returns early without calling it.
	/// </summary>
	public void LoadSceneFromTransitParam (TransitParam _param, bool checkCost = false, System.Action failed = null, System.Action successed = null)
	{	
		if (checkCost && IsCostOver (_param, failed)) {
			return;
		}
			
		StageData stageData = null;
		// _param.to is stored as a number and cast through int to TransitMode.
		switch ((TransitMode)(int)_param.to) {
		case TransitMode.Shop_NekobaaTop:
			OnClickSelectShopMenu ((int)ShopMenuType.NekobaaShop);
			break;
		case TransitMode.Shop_TrialCoinTop:
			OnClickSelectShopMenu ((int)ShopMenuType.TrialCoinShop);
			break;
		case TransitMode.Shop_LeagueCoinTop:
			OnClickSelectShopMenu ((int)ShopMenuType.LeagueCoinShop);
			break;
		case TransitMode.Shop_LimitedCoinFirst:
		case TransitMode.Shop_LimitedCoinSecond:
		case TransitMode.Shop_LimitedCoinThird:
		case TransitMode.Shop_LimitedCoinFourth:
		case TransitMode.Shop_LimitedCoinFifth:
		case TransitMode.Shop_LimitedCoinSix:
		case TransitMode.Shop_LimitedCoinSeven:
		case TransitMode.Shop_LimitedCoinEight:
		case TransitMode.Shop_LimitedCoinNine:
		case TransitMode.Shop_LimitedCoinTen:
			// All ten limited-coin modes share one path: refresh the limited list, then load
			// exactly the mode requested.
			nm.JewelShopLimitedList ((res) => {
				if (NetworkManager.IsJewelShopResponseOk ((StatusCode)res.status_code)) {
					sm.LoadScene (SceneList.SceneNekobaa, (TransitMode)(int)_param.to, false);
				}
			});
			break;
		case TransitMode.Mission_Story_Mission_Normal:
			// Story stage jump: _param.data is the stage number for GetStageData. stageTypeIndex
			// is written even when no stage is found, while the stage ids and label are written
			// only when one is. The other story, side story, event and trial cases repeat this
			// with their own category and index.
			stageData = ed.GetStageData (GameConfig.StageCategory.Story, (int)_param.data);
			ed.userInfo.stageTypeIndex = 0;
			if (stageData != null) {
				ed.userInfo.stageId = stageData.id;
				ed.userInfo.stagePublicId = stageData.publicID;
				System.Text.StringBuilder builder1 = TS.Utility.getBuilderInstance ();
				builder1.Append (ed.GetLanguageData ("STAGE"));
				builder1.Append (stageData.publicID);
				ed.userInfo.selectMissionData.SetStageData (stageData.id, stageData.publicID, builder1.ToString (), ed.GetLanguageData (stageData.langStageNameId), GameConfig.StageCategory.Story);
			}
			sm.LoadScene (_param);

			break;

		case TransitMode.Mission_Story_Mission_Hard:
			stageData = ed.GetStageData (GameConfig.StageCategory.StoryHard, (int)_param.data);
			ed.userInfo.stageTypeIndex = 2;
			if (stageData != null) {
				ed.userInfo.stageId = stageData.id;
				ed.userInfo.stagePublicId = stageData.publicID;

				System.Text.StringBuilder builder1 = TS.Utility.getBuilderInstance ();
				builder1.Append (ed.GetLanguageData ("STAGE"));
				builder1.Append (stageData.publicID);
				ed.userInfo.selectMissionData.SetStageData (stageData.id, stageData.publicID, builder1.ToString (), ed.GetLanguageData (stageData.langStageNameId), GameConfig.StageCategory.StoryHard);
			}

			sm.LoadScene (_param);

			break;

		case TransitMode.Mission_Story_Mission_SideStoryNormal:
			stageData = ed.GetStageData (GameConfig.StageCategory.SideStory, (int)_param.data);
			ed.userInfo.stageTypeIndex = 7;
			if (stageData != null) {
				ed.userInfo.stageId = stageData.id;
				ed.userInfo.stagePublicId = stageData.publicID;
				System.Text.StringBuilder builder1 = TS.Utility.getBuilderInstance ();
				builder1.Append (ed.GetLanguageData ("STAGE"));
				builder1.Append (stageData.publicID);
				ed.userInfo.selectMissionData.SetStageData (stageData.id, stageData.publicID, builder1.ToString (), ed.GetLanguageData (stageData.langStageNameId), GameConfig.StageCategory.SideStory);
			}
			sm.LoadScene (_param);

			break;

		case TransitMode.Mission_Story_Mission_SideStoryHard:
			stageData = ed.GetStageData (GameConfig.StageCategory.SideStoryHard, (int)_param.data);
			ed.userInfo.stageTypeIndex = 8;
			if (stageData != null) {
				ed.userInfo.stageId = stageData.id;
				ed.userInfo.stagePublicId = stageData.publicID;

				System.Text.StringBuilder builder1 = TS.Utility.getBuilderInstance ();
				builder1.Append (ed.GetLanguageData ("STAGE"));
				builder1.Append (stageData.publicID);
				ed.userInfo.selectMissionData.SetStageData (stageData.id, stageData.publicID, builder1.ToString (), ed.GetLanguageData (stageData.langStageNameId), GameConfig.StageCategory.SideStoryHard);
			}

			sm.LoadScene (_param);

			break;

		case TransitMode.SkillViewer_PageSkillView:	// スキルビュアーの起動

		case TransitMode.SkillViewer_PageSSkillView:
			// A data value of 0 is treated as malformed, so nothing loads.
			if (_param.data > 0) {	// data 0は念のためのフォーマットチェエック
				ed.skillViewerUnitData = ed.GetUnit (_param.data);
				ed.skillViewerMode = (TransitMode)(int)_param.to;
				sm.LoadScene (_param);
			}
			break;
		
		case TransitMode.Achievements_BeginnerAchievement:
			OpenBeginnerAchievement ();
			break;

		case TransitMode.Achievements_PageTopMenu:
			SingleObject<TutorialManager>.instance.tpm.OpenAchievementTopPage (null);
			break;

		case TransitMode.Achievements_PageListNotAchieved:
			nm.AchievementList ((res) => {
				if (NetworkManager.IsConflictResponseOk ((StatusCode)res.status_code)) {
					// _param.data becomes the achievement category shown in the list.
					ed.achieveCategory = (int)_param.data;
					sm.LoadScene (_param);
				}
			});
			break;

		case TransitMode.Achievements_AchievementConfirm:
			nm.AchievementList ((res) => {
				if (NetworkManager.IsConflictResponseOk ((StatusCode)res.status_code)) {
					Debug.Log ("help!!");
				}
			});
			break;

		case TransitMode.Unit_MixSelect:
			ed.ClearAllSelectCharaData ();
			sm.LoadScene (_param);
			break;

		case TransitMode.Mission_Event_Mission:
			stageData = ed.GetStageData (GameConfig.StageCategory.Event, (int)_param.data);
			ed.userInfo.stageTypeIndex = 1;
				if (stageData != null) {
					ed.userInfo.stageId = stageData.id;
					ed.userInfo.stagePublicId = stageData.publicID;

					System.Text.StringBuilder builder1 = TS.Utility.getBuilderInstance ();
					builder1.Append (ed.GetLanguageData ("STAGE"));
					builder1.Append (stageData.publicID);
					ed.userInfo.selectMissionData.SetStageData (stageData.id, stageData.publicID, builder1.ToString (), ed.GetLanguageData (stageData.langStageNameId), GameConfig.StageCategory.Event);
				}

			sm.LoadScene (_param);
			break;
		
		case TransitMode.Mission_Event_Mission_Trial:
			stageData = ed.GetStageData (GameConfig.StageCategory.Trial, (int)_param.data);
			ed.userInfo.stageTypeIndex = 4;
				if (stageData != null) {
					ed.userInfo.stageId = stageData.id;
					ed.userInfo.stagePublicId = stageData.publicID;

					System.Text.StringBuilder builder1 = TS.Utility.getBuilderInstance ();
					builder1.Append (ed.GetLanguageData ("STAGE"));
					builder1.Append (stageData.publicID);
					ed.userInfo.selectMissionData.SetStageData (stageData.id, stageData.publicID, builder1.ToString (), ed.GetLanguageData (stageData.langStageNameId), GameConfig.StageCategory.Trial);
				}
				
			sm.LoadScene (_param);
			break;

		case TransitMode.Gasha_Top:
		case TransitMode.TicketGasha_Top:
			// Both gacha tops take the target gacha id from _param.data.
			ed.SetGashaTartgetId = (int)_param.data;
			sm.LoadScene (_param);
			break;

		case TransitMode.Tower_Top:
			OnClickTower ();
			break;

		case TransitMode.Arena_Top:
			OnClickArena ();
			break;
		
		case TransitMode.League_Top:
			OnClickLeague ();
			break;

		case TransitMode.UnitDetail_Status:
		case TransitMode.UnitDetail_StatusPageJump:
			// Builds a detail view for a unit id, showing the character at its maximum limit-break
			// count and the level cap for that count.
			Unit unit = ed.GetUnit (_param.data);
			if (unit != null) {
				Net.CharaData charaData = new Net.CharaData ();
				charaData.chara_id = unit.id;
				charaData.exlimit_count = (uint)unit.exLimitMax;
				charaData.chara_level = unit.GetMaxLevel ((uint)unit.exLimitMax);
				
				ed.SetSelectCharaData (charaData);
				// _param.mode is passed through as the battle mode for the detail screen.
				ed.paramMode = (GameConfig.BattleMode)(int)_param.mode;
				sm.LoadScene (SceneList.SceneUnitDetail, (TransitMode)(int)_param.to, false);
			}
			break;
		case TransitMode.Common_NewsTokkouCharaStage:
			// Only the first tokkou entry for the id is used. When none is usable, a dialog
			// explains why (beginner achievements incomplete while the id is in a league, or
			// otherwise expired) and redraws the webview, and the method returns without calling
			// successed.
			List<ExternalData.TokkouCharaWithStage> tokkouList = ed.GetTokkouStageInChara ((int)_param.data);
			if (tokkouList.Count > 0 && tokkouList [0] != null) {
				sm.SetTransitMaskCollider (true);
				StartCoroutine (LoadNewsTokkouStageBanner (tokkouList [0]));
			} else {
				if (! ed.isCompleteBeginnerAchievement && ed.IsExistTokkouInLeague (_param.data)) {
					cm.OpenConfirmDialog (CommonManager.ConfirmDialogType.InvalidTokkouCompleteBeginnerAchievement, (dialog) => {
						dialog ();
						SingleObject<WebViewManager>.instance.wvpm.TransitPage (TransitMode.Webview_Webview_Redraw);
					});
				} else {
					cm.OpenConfirmDialog (CommonManager.ConfirmDialogType.ExpiredTokkou, (dialog) => {
						dialog ();
						SingleObject<WebViewManager>.instance.wvpm.TransitPage (TransitMode.Webview_Webview_Redraw);
					});
				}
				return;
			}
			break;
		default:
			sm.LoadScene (_param);
			break;
		}

		if (successed != null) {
			successed ();
		}
	}

	public void LoadSceneFromString (string sceneString)
	{	
		// Null, empty and unparsable strings are ignored. The cost check happens here, so
		// LoadSceneFromTransitParam is called without checkCost and without a failed callback.
		if (! string.IsNullOrEmpty (sceneString)) {
			TransitParam param = TransitParam.GetSceneJumpParam (sceneString);
			if (param == null) {
				return;
			}
			if (IsCostOver (param)) {
				return;
			}
			LoadSceneFromTransitParam (param);
		}
	}

	public bool IsCostOver (TransitParam _param, System.Action callback = null)
	{	
		// Only SceneMission is cost-checked. A GetTeamCostOverDeckIndex result above 0 blocks the
		// jump, and that index is passed to the dialog. The result is true even without a
		// CommonManager instance, in which case no dialog shows and callback never runs.
		string sceneString = _param.scene.ToString ();
		if (sceneString == "SceneMission") {
			int costOver = ed.GetTeamCostOverDeckIndex ();
			if (costOver > 0) {
				if (SingleObject<CommonManager>.isInstance) {
					cm.OpenConfirmDialog (CommonManager.ConfirmDialogType.TeamCostOver, (closeDialog) => {
						closeDialog ();
						if (callback != null) {
							callback ();
						}
					}, costOver);
				}
				return true;
			} else {
				return false;
			}
		}
		return false;
	}
		
	public enum MissionType
	{
		StoryNormal,
		StoryHard,
		Event,
	}

	public enum FriendMenuType
	{
		FriendList,
		HelperSetting,
		SerchFriend,
		MailBox,
		AcceptList,
		RequestList,
	}

	/**
	 * フレンドメニュー
	 */
	public void OnClickSelectFriendMenu (int _menuId)
	{
		// Needs the cached friend menu scene. Each entry sets friendListType before loading, so
		// the friend scene knows which list to build.
		ManagerPageBase mpb = sm.GetSceneCache (SceneList.SceneFriendMenu);
		if (mpb == null) {
			return;
		}

		SingleObject<AudioManager>.instance.SE_UI_play (AudioManager.SE_Type.SE_SELECT,SingleObject<ExternalData>.instance.getSEVolume);

		switch ((FriendMenuType)_menuId) {
		case FriendMenuType.FriendList:
			ed.friendListType = ExternalData.FriendListType.List;
			sm.LoadScene (SceneList.SceneFriend, TransitMode.Friend_Top, false);
			break;

		case FriendMenuType.HelperSetting:
			ed.friendListType = ExternalData.FriendListType.List;
			sm.LoadScene (SceneList.SceneFriend, TransitMode.Friend_HelperSetting, false);
			break;

		case FriendMenuType.SerchFriend:
			ed.friendListType = ExternalData.FriendListType.List;
			mpb.ed.paramMode = GameConfig.BattleMode.Normal;

			sm.LoadScene (SceneList.SceneFriend, TransitMode.Friend_SearchFriend, false);
			break;

		case FriendMenuType.MailBox:
			ed.friendListType = ExternalData.FriendListType.MailBox;
			sm.LoadScene (SceneList.SceneFriend, TransitMode.Friend_Top_MailBox, false);
			break;	

		case FriendMenuType.AcceptList:
			ed.friendListType = ExternalData.FriendListType.Accept;
			sm.LoadScene (SceneList.SceneFriend, TransitMode.Friend_Top_Accept, false);
			break;	

		case FriendMenuType.RequestList:
			ed.friendListType = ExternalData.FriendListType.Request;
			sm.LoadScene (SceneList.SceneFriend, TransitMode.Friend_Top_Request, false);
			break;	
		}
	}

	/**
	 * プレゼントボックス画面のアイテムスクロールイベント
	 */
	public void OnClickSelectPresent (InfiniteScrollPresentBoxListItem _item, System.Action _callback)
	{
		// Only forwards to _callback; _item is not read.
		_callback ();
	}

	/**
	 * 課金処理
	 */
	public void OnClickSelectPurchase (string _productId)
	{
		
		// Defaults to shop-scene targets. Without a cached shop page, the purchase is treated as
		// coming from battle, and both error and success return to the continue confirmation. If
		// neither page is cached, an error dialog returns to the chosen scene.
		SceneList scene = SceneList.SceneShop;
		TransitMode errorTransit = TransitMode.Shop_MenuTop;
		TransitMode successTransit = TransitMode.Shop_JewellPurchase;

		ManagerPageBase mpb = sm.GetSceneCache(SceneList.SceneShop);
		if (mpb == null) {
			scene = SceneList.SceneBattle;
			errorTransit = TransitMode.Battle_ContinueConfirm;
			successTransit = TransitMode.Battle_ContinueConfirm;
			mpb = sm.GetSceneCache(SceneList.SceneBattle);
		}

		// The connecting indicator is opened here; this method does not close it.
		cm.ConnectOpen ();
		SingleObject<AudioManager>.instance.SE_UI_play (AudioManager.SE_Type.SE_SELECT,SingleObject<ExternalData>.instance.getSEVolume);

		if (mpb == null) {
			cm.OpenConfirmDialog (CommonManager.ConfirmDialogType.ShopPurchaseError, (closeDialog) => {
				closeDialog ();
				sm.LoadScene (scene, errorTransit, false);
			});
			return;
		}

		// The flow is: AndroidCheck with a limit id derived from the player's age, then the store
		// purchase with the returned token, then AndroidVerify of the receipt, then finishing the
		// pending transaction, whose consumable callback shows success. Limit, maintenance and
		// closed-item statuses at either server step end in their own dialog and a reload of the
		// error transit.
		nm.AndroidCheck (_productId, nm.GetProductLimitId ((ushort)ed.getPlayerAge), (res) => {
			
			StatusCode status = ((StatusCode)res.status_code);
			// The two limit statuses are handled first; every other status goes to the nested
			// switch.
			switch (status) {
			case StatusCode.ExceedPurchaseLimit:
				
				cm.OpenConfirmDialog (CommonManager.ConfirmDialogType.ExceedPurchaseLimit, (closeDialog) => {
					closeDialog ();
					sm.LoadScene (scene, errorTransit, false);
				});
				break;
			case StatusCode.ExceedStoneLimit:
				cm.OpenConfirmDialog (CommonManager.ConfirmDialogType.ExceedStoneLimit, (closeDialog) => {
					closeDialog ();
					sm.LoadScene (scene, errorTransit, false);
				});
				break;
			default:
				switch (status) {
				case StatusCode.OK:
					pm.productManager.PurchaseNonConsumable (_productId, nm.androidCheckData.token, (purchaseStatus, purchase) => {
						switch (purchaseStatus) {
						// This first callback receives the result of the store purchase itself.
						// Success sends originalJson and signature to the server for verification,
						// while cancel and every other status show the cancel dialog.
						case PurchaseStatus.Succeeded:
							// 検証
							nm.AndroidVerify (purchase.originalJson, purchase.signature, (verifyRes) => {
								
								StatusCode verifyStatus = ((StatusCode)verifyRes.status_code);
								switch (verifyStatus) {
								case StatusCode.ExceedPurchaseLimit:
									cm.OpenConfirmDialog (CommonManager.ConfirmDialogType.ExceedPurchaseLimit, (closeDialog) => {
										closeDialog ();
										sm.LoadScene (scene, errorTransit, false);
									});
									break;
								case StatusCode.ExceedStoneLimit:
									cm.OpenConfirmDialog (CommonManager.ConfirmDialogType.ExceedStoneLimit, (closeDialog) => {
										closeDialog ();
										sm.LoadScene (scene, errorTransit, false);
									});
									break;
								default:
									switch (verifyStatus) {
									// Only after the server accepts the receipt is the pending
									// transaction finished. The success dialog is shown from the
									// second callback passed to PurchaseNonConsumable, not here.
									case StatusCode.OK:
										//ダイアログを切り替えるために消費トランザクションを終了させる
										pm.productManager.FinishPendingTransaction (purchase.productId);
										break;
									case StatusCode.ServiceUnavailableShopPurchase:
										//メンテナンスダイアログを出す
										cm.OpenConfirmDialog (CommonManager.ConfirmDialogType.Maintenance, (closeDialog) => {
											closeDialog ();
											sm.LoadScene (scene, errorTransit, false);
										});
										break;
									case StatusCode.ClosedJewelShopItem:
										cm.OpenConfirmDialog (CommonManager.ConfirmDialogType.ClosedJewelShopItem, (closeDialog) => {
											closeDialog ();
											sm.LoadScene (scene, errorTransit, false);
										});
										break;
									default:
										cm.OpenConfirmDialog (CommonManager.ConfirmDialogType.ShopPurchaseError, (closeDialog) => {
											closeDialog ();
											sm.LoadScene (scene, errorTransit, false);
										});	
										break;
									}
									break;
								}
							});
							break;
						
						case PurchaseStatus.Cancelled:
							
							cm.OpenConfirmDialog (CommonManager.ConfirmDialogType.ShopPurchaseCancel, (closeDialog) => {
								closeDialog ();
								sm.LoadScene (scene, errorTransit, false);
							});
							break;
						
						default:
							cm.OpenConfirmDialog (CommonManager.ConfirmDialogType.ShopPurchaseCancel, (closeDialog) => {
								closeDialog ();
								sm.LoadScene (scene, errorTransit, false);
							});
							break;    				
						}
					}, (consumableStatus, consumablePurchase) => {
						// This second callback handles the consumable result. Success records the
						// purchase event with the product id, price in micros and currency, shows
						// the success dialog, refreshes the jewel items and loads the success
						// transit. Failed shows the error dialog, Deferred shows the cancel
						// dialog, and other statuses do nothing.
						switch (consumableStatus) {
						case PurchaseStatus.Succeeded:
							//購課の追跡記録
							IAPProduct product = nm.GetStoreProductData (_productId);
							AdjustManager.PurchaseEvent (ed.playerParamInfo.GetTrackEventToken ("purchase"), product.productId, product.priceAmountMicros, product.currencyCode);
							cm.OpenConfirmDialog (CommonManager.ConfirmDialogType.ShopPurchaseSuccess, (closeDialog) => {
								closeDialog ();
								pm.ppm.dataPageJewellPurchase.UpdateItems ();
								sm.LoadScene (scene, successTransit, false);

							});
							break;
						
						case PurchaseStatus.Failed:
							cm.OpenConfirmDialog (CommonManager.ConfirmDialogType.ShopPurchaseError, (closeDialog) => {
								closeDialog ();
								sm.LoadScene (scene, errorTransit, false);
							});
							break;
					
						case PurchaseStatus.Deferred:
							cm.OpenConfirmDialog (CommonManager.ConfirmDialogType.ShopPurchaseCancel, (closeDialog) => {
								closeDialog ();
								sm.LoadScene (scene, errorTransit, false);
							});
							break;
						
						}
					}
					);
					break;
				
				// Conflict means the game data changed, so the player is sent back to the boot
				// scene.
				case StatusCode.Conflict:
					//ゲームデータ更新 ゲームトップタイトルへ
					cm.OpenConfirmDialog (CommonManager.ConfirmDialogType.GameDataUpdate, (closeDialogOK) => {
						sm.LoadScene (SceneList.SceneBoot, TransitMode.Boot_Top, false);
						closeDialogOK ();
					});

					break;
				case StatusCode.ClosedJewelShopItem:
					cm.OpenConfirmDialog (CommonManager.ConfirmDialogType.ClosedJewelShopItem, (closeDialog) => {
						closeDialog ();
						sm.LoadScene (scene, errorTransit, false);
					});	
					break;
				case StatusCode.ServiceUnavailableShopPurchase:
					//メンテナンスダイアログを出す
					cm.OpenConfirmDialog (CommonManager.ConfirmDialogType.Maintenance, (closeDialog) => {
						closeDialog ();
						sm.LoadScene (scene, errorTransit, false);
					});
					break;
				default:
					cm.OpenConfirmDialog (CommonManager.ConfirmDialogType.ShopPurchaseError, (closeDialog) => {
						closeDialog ();
						sm.LoadScene (scene, errorTransit, false);
					});	
					break;
				}	
				break;		
			}
		}
		);
		
	}

	/**
	 * キャラクターボタンの詳細
	 * 戻り値 ユニットの選択状態	TRUE：選択中	FALSE：未選択
	 */
	public bool OnClickSelectChara (UnitIconBase _unitIconBase, int _locationId)
	{
		// Handles a tap on a unit icon according to the current screen in ed.transitParam.to and
		// returns whether the unit ends up selected. Screens not listed return false, and
		// detail-style cases return true without changing any selection.
		bool isSelectState = true;
		switch ((TransitMode)(int)ed.transitParam.to) {

		case TransitMode.Unit_Material:
			{
				ed.SetLongPressCharaDataDetail(_unitIconBase.charaData);
				ed.userInfo.DeleteNewChara(_unitIconBase.charaData);
				ed.userInfo.DeleteNewCharaMaterial(_unitIconBase.id);
				sm.LoadScene(SceneList.SceneUnitDetail, TransitMode.UnitDetail_Status, false);
			}
			break;

		case TransitMode.Unit_LocationSelectOne:
		case TransitMode.Unit_LocationSelectOne_Mission_Solo:
		case TransitMode.Unit_LocationSelectOne_Mission_Host:
		case TransitMode.Unit_LocationSelectOne_Mission_Guest:
		case TransitMode.Unit_LocationSelectOne_Mission_Guest_mode:
			// Single-slot replacement for the location team. A normal icon goes into _locationId
			// and the team is updated, while the delete icon removes that slot and reports the
			// unit as unselected. Either way the temporary selection is cleared, then the setup
			// screen matching the select mode loads.
			if (_unitIconBase.isDelete == false) {
				ed.AddSelectCharaData (_unitIconBase, _locationId);
				ed.ChangeMissionTeamLocation ();
			} else {
				ed.DeleteMissionTeamLocation ();
				isSelectState = false;
			}
			ed.ClearAllSelectCharaData ();
			ed.isMemberChange = ed.isMemberChangeConnectSkillAnimFlag = true;

			TransitMode transMode;
			switch ((TransitMode)(int)ed.transitParam.to) {
			case TransitMode.Unit_LocationSelectOne:
				transMode = TransitMode.Location_Top;
				break;

			case TransitMode.Unit_LocationSelectOne_Mission_Solo:
				transMode = TransitMode.Location_Top_mission_Solo_Setting;
				break;

			case TransitMode.Unit_LocationSelectOne_Mission_Host:
				transMode = TransitMode.Location_Top_mission_Host_Setting;
				break;

			case TransitMode.Unit_LocationSelectOne_Mission_Guest:
				transMode = TransitMode.Location_Top_mission_Guest_Setting;
				break;
			case TransitMode.Unit_LocationSelectOne_Mission_Guest_mode:
				transMode = TransitMode.Location_Top_mission_Guest_mode_Setting;
				break;
			default:
				transMode = TransitMode.Location_Top;
				break;
			}

			sm.LoadScene (new TransitParam (SceneList.SceneLocation, transMode), false);

			break;
		
		case TransitMode.Unit_PvPSelectOne:
			if (_unitIconBase.isDelete == false) {
				ed.AddSelectCharaData (_unitIconBase, _locationId);
				ed.ChangePvPTeamLocation ();
			} else {
				ed.DeletePvPTeamLocation ();
				isSelectState = false;
			}
			ed.ClearAllSelectCharaData ();
			ed.isMemberChange = ed.isMemberChangeConnectSkillAnimFlag = true;
			sm.LoadScene (new TransitParam (SceneList.SceneArena, TransitMode.Arena_Location), false);
			break;

		case TransitMode.Unit_LocationAddMulti:
		case TransitMode.Unit_LocationAddMulti_Mission_Solo:
		case TransitMode.Unit_LocationAddMulti_Mission_Host:
		case TransitMode.Unit_LocationAddMulti_Mission_Guest:
		case TransitMode.Unit_LocationAddMulti_Mission_Guest_mode:
			// Multi-select toggle. An unselected unit goes into the first free slot among 1 to 5;
			// with slots 1 and 2 taken it gets 3, and if all are taken _locationId keeps the
			// caller's value. A selected unit is removed.
			if (ed.IsExistSelectChara (_unitIconBase) == false) {

				for (int index = 0; index < 5; index ++) {
					if (! ed.selectCharaList.Exists (p => p.location_id == index + 1)) {
						_locationId = index + 1;
						break;
					}
				}

				ed.AddSelectCharaData (_unitIconBase, _locationId);
			} else {
				ed.RemoveSelectChara (_unitIconBase);
				isSelectState = false;
			}
			RefreshUnitList (SceneList.SceneUnit);
			break;

		case TransitMode.Unit_PvPAddMulti:
			if (ed.IsExistSelectChara (_unitIconBase) == false) {

				for (int index = 0; index < 5; index ++) {
					if (! ed.selectCharaList.Exists (p => p.location_id == index + 1)) {
						_locationId = index + 1;
						break;
					}
				}

				ed.AddSelectCharaData (_unitIconBase, _locationId);
			} else {
				ed.RemoveSelectChara (_unitIconBase);
				isSelectState = false;
			}
			RefreshUnitPvPList (SceneList.SceneUnit);
			break;
		
		case TransitMode.Unit_TowerSelectOne:
			// A unit already in another tower team (team number above 0 and not the current one)
			// needs confirmation, which the unit page handles. Otherwise it is placed directly and
			// the tower team screen reloads.
			int towerTeamNo = ed.GetTowerTeamContainsCharacter (_unitIconBase.charaNo);
			if (_unitIconBase.charaNo > 0 && towerTeamNo > 0 && ed.currentTowerTeamNo != towerTeamNo) {
				UnitPageManager unitPM = sm.GetSceneCache (SceneList.SceneUnit) as UnitPageManager;
				if (unitPM != null) {
					unitPM.OpenTowerConfirmSelectOne (_unitIconBase, _locationId);
				}
			} else {
				if (! ed.SelectTowerTeamCharacterData (_unitIconBase, _locationId)) {
					isSelectState = false;
				}
				sm.LoadScene (new TransitParam (SceneList.SceneTower, TransitMode.Tower_BrigadeTeamTop), false);
			}
			break;

		case TransitMode.Unit_TowerAddMulti:
			int addMultiTowerTeamNo = ed.GetTowerTeamContainsCharacter (_unitIconBase.charaNo);
			// Same guard as the single select, but a unit already in the current selection skips
			// the confirmation so it can be toggled off. SelectTowerTeamCharacterData may change
			// _locationId through ref.
			if (_unitIconBase.charaNo > 0 && addMultiTowerTeamNo > 0 && ed.currentTowerTeamNo != addMultiTowerTeamNo && ! ed.selectCharaList.Exists (p => p.chara_no == _unitIconBase.charaNo)) {
				UnitPageManager unitPM = sm.GetSceneCache (SceneList.SceneUnit) as UnitPageManager;
				if (unitPM != null) {
					unitPM.OpenTowerConfirmAddMulti (_unitIconBase, _locationId);
				}
			} else {
				if (! ed.SelectTowerTeamCharacterData (_unitIconBase, ref _locationId)) {
					isSelectState = false;
				}
				RefreshUnitTowerList (SceneList.SceneUnit);
			}
			break;
		
		case TransitMode.Unit_LeagueSelectOne:
			if (_unitIconBase.isDelete == false) {
				ed.AddSelectCharaData (_unitIconBase, _locationId);
				ed.ChangeLeagueTeamLocation ();
			} else {
				ed.DeleteLeagueTeamLocation ();
				isSelectState = false;
			}

			ed.ClearAllSelectCharaData ();
			ed.isMemberChange = ed.isMemberChangeConnectSkillAnimFlag = true;

			sm.LoadScene (new TransitParam (SceneList.SceneLeague, TransitMode.League_BrigadeTeam), false);
			break;

		case TransitMode.Unit_LeagueAddMulti:
			// League uses six slots and checks the selection by character number.
			if (ed.IsExistSelectChara (_unitIconBase.charaNo) == false) {
				for (int index = 0; index < 6; index ++) {
					if (! ed.selectCharaList.Exists (p => p.location_id == index + 1)) {
						_locationId = index + 1;
						break;
					}
				}

				ed.AddSelectCharaData (_unitIconBase, _locationId);
			} else {
				ed.RemoveSelectChara (_unitIconBase);
				isSelectState = false;
			}

			RefreshUnitLeagueList (SceneList.SceneUnit);
			break;

		case TransitMode.Unit_MixSelect:
			// Mix target: the unit is dropped from the material selection, then selected by
			// character number when the player owns it, otherwise by unit id.
			if (ed.IsExistSelectChara (_unitIconBase) == true) {
				ed.RemoveSelectChara (_unitIconBase);
			}

			if (ed.GetPlayerCharaData (_unitIconBase.charaNo) != null) {
				ed.SetSelectCharaData (_unitIconBase.charaNo);
			} else {
				ed.SetSelectCharaData (_unitIconBase.id);
			}

			sm.LoadScene (SceneList.SceneMix, TransitMode.Mix_Top, false);
			break;

		case TransitMode.Unit_MixAddMulti:
			// Owned units (charaNo above 0) simply toggle. A stackable material (charaNo 0) is
			// added only while its picked count is below both the owned count and 20 and the total
			// selection is below 10. For example, owning 3 with 3 already picked, the next tap
			// calls RemoveSelectChara instead.
			if (_unitIconBase.charaNo > 0) {
				if (ed.IsExistSelectChara (_unitIconBase) == false) {
					ed.AddSelectCharaData (_unitIconBase, _locationId);	// 選択状態
				} else {
					ed.RemoveSelectChara (_unitIconBase);
					isSelectState = false;	// 未選択状態
				}
			} else {
				if (_unitIconBase.charaNum > 0) {
					uint selectMaterialNum = ed.GetSelectMaterialNum (_unitIconBase.id);
					if (selectMaterialNum < _unitIconBase.charaNum && selectMaterialNum < 20u && ed.GetSelectCharaCount () < 10) {
						ed.AddSelectCharaData (_unitIconBase, _locationId);	// 選択状態
					} else {
						if (ed.IsExistSelectChara (_unitIconBase)) {
							ed.RemoveSelectChara (_unitIconBase);
							isSelectState = false;	// 未選択状態
						}
					}
				}
			}
			RefreshMixUnitList (SceneList.SceneUnit);
			break;

		case TransitMode.Unit_EvolveSelect:
			if (ed.GetPlayerCharaData (_unitIconBase.charaNo) != null) {
				ed.SetSelectCharaData (_unitIconBase.charaNo);
			} else {
				ed.SetSelectCharaData (_unitIconBase.id);
			}
			// The evolve screen is chosen by the icon flags: blazing first, then revert, else
			// normal.
			if (_unitIconBase.isEvoBlazing) {
				sm.LoadScene (SceneList.SceneEvolve, TransitMode.BlazingEvolve_Top, false);
			} else if (_unitIconBase.isEvoRevert) {
				sm.LoadScene (SceneList.SceneEvolve, TransitMode.RevertEvolve_Top, false);
			} else {
				sm.LoadScene (SceneList.SceneEvolve, TransitMode.Evolve_Top, false);
			}
			break;

		case TransitMode.Unit_ExceedLimitSelect:
			if (ed.GetPlayerCharaData (_unitIconBase.charaNo) != null) {
				ed.SetSelectCharaData (_unitIconBase.charaNo);
			} else {
				ed.SetSelectCharaData (_unitIconBase.id);
			}
			
			sm.LoadScene (SceneList.SceneEvolve, TransitMode.ExceedLimit_Top, false);
			break;

		case TransitMode.Unit_SellAddMulti:
			if (_unitIconBase.charaNo > 0) {
				if (ed.IsExistSelectChara (_unitIconBase) == false) {
					ed.AddSelectCharaData (_unitIconBase, _locationId);	// 選択状態
				} else {
					ed.RemoveSelectChara (_unitIconBase);
					isSelectState = false;	// 未選択状態
				}
			} else {
				if (_unitIconBase.charaNum > 0) {
					uint selectMaterialNum = ed.GetSelectMaterialNum (_unitIconBase.id);
					// Same rules as the mix material case above, except that the total selection
					// may reach 20 instead of 10.
					if (selectMaterialNum < _unitIconBase.charaNum && selectMaterialNum < 20u && ed.GetSelectCharaCount () < 20) {
						ed.AddSelectCharaData (_unitIconBase, _locationId);	// 選択状態
					} else {
						if (ed.IsExistSelectChara (_unitIconBase)) {
							ed.RemoveSelectChara (_unitIconBase);
							isSelectState = false;	// 未選択状態
						}
					}
				}
			}
			RefreshSellUnitList (SceneList.SceneUnit);
			break;
		
		case TransitMode.Unit_Album_Top:

			if (ed.GetPlayerCharaData (_unitIconBase.charaNo) != null) {
				ed.SetSelectCharaData (_unitIconBase.charaNo);
			} else {
				ed.SetSelectCharaData (_unitIconBase.id);
			}
			ed.userInfo.DeleteNewAlbum (_unitIconBase.id);
			sm.LoadScene (SceneList.SceneUnitDetail, TransitMode.UnitDetail_Status, false);
			break;
		
		case TransitMode.Shop_NekobaaTop:
		case TransitMode.Shop_TrialCoinTop:
		case TransitMode.Shop_LeagueCoinTop:
		case TransitMode.Shop_LimitedCoinFirst:
		case TransitMode.Shop_LimitedCoinSecond:
		case TransitMode.Shop_LimitedCoinThird:
		case TransitMode.Shop_LimitedCoinFourth:
		case TransitMode.Shop_LimitedCoinFifth:
		case TransitMode.Shop_LimitedCoinSix:
		case TransitMode.Shop_LimitedCoinSeven:
		case TransitMode.Shop_LimitedCoinEight:
		case TransitMode.Shop_LimitedCoinNine:
		case TransitMode.Shop_LimitedCoinTen:
			ed.SetSelectCharaData (_unitIconBase.charaData);
			sm.LoadScene (SceneList.SceneUnitDetail, TransitMode.UnitDetail_Status, false);
			break;

		case TransitMode.Unit_HelperSelect:
			// Helper selection stores the character number and returns to the helper setting
			// screen for the menu flow; the case below does the same for the location flow.
			ed.helperCharaNo = _unitIconBase.charaData.chara_no;
			sm.LoadScene (SceneList.SceneFriend, TransitMode.Friend_HelperSetting, false);
			break;

		case TransitMode.Unit_HelperSelect_Location:
			ed.helperCharaNo = _unitIconBase.charaData.chara_no;
			sm.LoadScene (SceneList.SceneFriend, TransitMode.Friend_HelperSetting_Location, false);
			break;

			
		// On team setup screens, a tap starts a single-slot replace: the tapped slot becomes the
		// only selection and the unit list opens in the matching select-one mode.
		case TransitMode.Location_Top: // ロケーション
			ed.ClearAllSelectCharaData ();
			ed.AddSelectCharaData (_unitIconBase, _locationId);
			sm.LoadScene (SceneList.SceneUnit, TransitMode.Unit_LocationSelectOne, false);
			break;

		case TransitMode.Location_Top_mission_Solo_Setting:
			ed.ClearAllSelectCharaData ();
			ed.AddSelectCharaData (_unitIconBase, _locationId);
			sm.LoadScene (SceneList.SceneUnit, TransitMode.Unit_LocationSelectOne_Mission_Solo, false);
			break;

		case TransitMode.Location_Top_mission_Host_Setting:
			ed.ClearAllSelectCharaData ();
			ed.AddSelectCharaData (_unitIconBase, _locationId);
			sm.LoadScene (SceneList.SceneUnit, TransitMode.Unit_LocationSelectOne_Mission_Host, false);
			break;

		case TransitMode.Location_Top_mission_Guest_Setting:
			ed.ClearAllSelectCharaData ();
			ed.AddSelectCharaData (_unitIconBase, _locationId);
			sm.LoadScene (SceneList.SceneUnit, TransitMode.Unit_LocationSelectOne_Mission_Guest, false);
			break;
		case TransitMode.Location_Top_mission_Guest_mode_Setting:
			ed.ClearAllSelectCharaData ();
			ed.AddSelectCharaData (_unitIconBase, _locationId);
			sm.LoadScene (SceneList.SceneUnit, TransitMode.Unit_LocationSelectOne_Mission_Guest_mode, false);
			break;

		// Arena top keeps earlier selections instead of clearing them, unlike Arena_Location
		// below.
		case TransitMode.Arena_Top: // 闘技場メニュー
			ed.AddSelectCharaData (_unitIconBase, _locationId);
			sm.LoadScene (SceneList.SceneUnit, TransitMode.Unit_PvPSelectOne, false);
			break;

		case TransitMode.Arena_RankingGeneral: // 闘技場ランキング（全体）
		case TransitMode.Arena_RankingFriend: // 闘技場ランキング（フレンド）
		case TransitMode.Arena_RankingAround: // 闘技場ランキング（周辺）
		case TransitMode.Arena_OpponentTeamConfirm: // 敵一騎当千　対戦しますか
			// Ranking and opponent views only display icons, so nothing is selected.
			isSelectState = false;
			break;

		case TransitMode.Tower_BrigadeTeamTop: // SRoad編成メニュー
			ed.ClearAllSelectCharaData ();
			ed.AddSelectCharaData (_unitIconBase, _locationId);

			sm.LoadScene (SceneList.SceneUnit, TransitMode.Unit_TowerSelectOne, false);
			break;
		
		// Position-change modes ignore the tap and return true.
		case TransitMode.Location_Top_ChangePosition:
		case TransitMode.Location_Top_ChangePosition_mission_Solo_Setting:
		case TransitMode.Location_Top_ChangePosition_mission_Host_Setting:
		case TransitMode.Location_Top_ChangePosition_mission_Guest_Setting:
		case TransitMode.Location_Top_ChangePosition_mission_Guest_mode_Setting:
			break;
		
		case TransitMode.Arena_RewardFloor:
		case TransitMode.Arena_RewardRanking:
			ed.SetSelectCharaData (_unitIconBase.charaData);
			sm.LoadScene (SceneList.SceneUnitDetail, TransitMode.UnitDetail_Status, false);
			break;

		case TransitMode.Tower_Top: // SRoadトップからの送り
		case TransitMode.Tower_RewardComplete: // SRoad報酬モーダル
		case TransitMode.Tower_RewardMap: // SRoad報酬マップ
		case TransitMode.Tower_RewardFirstClear: // SRoad初回踏破報酬

			ed.SetSelectCharaData (_unitIconBase.charaData);
			sm.LoadScene (SceneList.SceneUnitDetail, TransitMode.UnitDetail_Status, false);
			break;

		case TransitMode.Evolve_Top:	// 進化素材
		case TransitMode.ExceedLimit_Top: // 限凸素材
		case TransitMode.BlazingEvolve_Top: // 武器進化素材
		case TransitMode.RevertEvolve_Top:	// 本来の進化素材
			// On evolve-type screens, a material icon shows where the character can be obtained.
			// The seven source texts are concatenated, and if all are empty a no-drop window opens
			// instead.
			uint charaId = _unitIconBase.charaData.chara_id;
			System.Text.StringBuilder builder = TS.Utility.getBuilderInstance ();
			builder.Append (ed.GetMaterialAchievementsLimitedText (charaId));
			builder.Append (ed.GetMaterialLeagueRankingText (charaId));
			builder.Append (ed.GetMaterialLeagueTitleText (charaId));
			builder.Append (ed.GetMaterialArenaFloorText (charaId));
			builder.Append (ed.GetMaterialArenaRankingText (charaId));
			builder.Append (ed.GetMaterialJewelShopText (charaId));
			builder.Append (ed.GetMaterialMissionText (charaId));
			
			string conditionMessage = builder.ToString ();
			if (string.IsNullOrEmpty (conditionMessage)) {
				cm.OpenConfirmFrameWindow (CommonManager.ConfirmFrameWindowType.NoUnitDropAdress, (close) => {
					close ();
				});
			} else {
				SingleObject<TutorialManager>.instance.OpenExceedLimitWindow (ed.GetLanguageData ("common_name_557"), conditionMessage);
			}
			break;
		
		case TransitMode.Friend_Top:	// メニュー画面
		case TransitMode.Friend_Top_Support:	// フレンドからのサポート一覧
		case TransitMode.Friend_Top_FriendInviteMailList:	// フレンドからのお知らせリスト
		case TransitMode.Friend_Top_FirstMeeting:	// フレンドからのはじめまして一覧
			ed.SetSelectCharaData (_unitIconBase.charaData);
			sm.LoadScene (SceneList.SceneUnitDetail, TransitMode.UnitDetail_Status, false);
			break;

		case TransitMode.Arena_Location:
			ed.ClearAllSelectCharaData ();
			ed.AddSelectCharaData (_unitIconBase, _locationId);
			sm.LoadScene (SceneList.SceneUnit, TransitMode.Unit_PvPSelectOne, false);
			break;

		case TransitMode.League_BrigadeTeam:
		case TransitMode.League_BrigadeTeamLocked:
			ed.ClearAllSelectCharaData ();
			ed.AddSelectCharaData (_unitIconBase, _locationId);
			sm.LoadScene (SceneList.SceneUnit, TransitMode.Unit_LeagueSelectOne, false);
			break;

		case TransitMode.Arena_Location_Top_ChangePosition:
			break;

		case TransitMode.League_ChangeTeamPosition:
		case TransitMode.League_ChangeTeamPositionLocked:
			break;

		case TransitMode.Unit_Top:
		case TransitMode.Battle_Shop_JewellPurchase:
		case TransitMode.Shop_JewellPurchase:
		
			ed.SetLongPressCharaDataDetail (_unitIconBase.charaData);
			ed.userInfo.DeleteNewChara (_unitIconBase.charaData);
			ed.userInfo.DeleteNewCharaMaterial (_unitIconBase.id);
			sm.LoadScene (SceneList.SceneUnitDetail, TransitMode.UnitDetail_Status, false);
			break;

		case TransitMode.Mix_Top:
			// Mix top forwards the tap to the cached mix page, if there is one.
			MixPageManager mixPageMgr = (MixPageManager)sm.GetSceneCache (SceneList.SceneMix);
			if (mixPageMgr != null) {
				mixPageMgr.OnClickSelectMaterialCharas ();
			}
			break;
		case TransitMode.League_RecordMatching:
			ed.SetSelectCharaData (_unitIconBase.charaData);
			sm.LoadScene (SceneList.SceneUnitDetail, TransitMode.UnitDetail_Status, false);
			break;
		default:
			isSelectState = false;
			break;
		}

		return isSelectState;
	}

	/// <summary>
	/// Both gacha confirm handlers only transit within the cached gacha scene; the gacha data
	/// argument is not read.
	/// </summary>
	public void OnClickSelectRareGasha (Net.GashaRareData _gashaData)
	{
		SingleObject<AudioManager>.instance.SE_UI_play (AudioManager.SE_Type.SE_SELECT,SingleObject<ExternalData>.instance.getSEVolume);

		ManagerPageBase mpb = sm.GetSceneCache (SceneList.SceneGacha);
		if (mpb == null) {
			return;
		}
		mpb.sm.TransitTo (TransitMode.Gasha_RareGashaConfirm, false);
	}

	public void OnClickFriendGasha ()
	{
		SingleObject<AudioManager>.instance.SE_UI_play (AudioManager.SE_Type.SE_SELECT,SingleObject<ExternalData>.instance.getSEVolume);

		ManagerPageBase mpb = sm.GetSceneCache (SceneList.SceneGacha);
		if (mpb == null) {
			return;
		}
		mpb.sm.TransitTo (TransitMode.Gasha_FriendGashaConfirm, false);
	}

	/// <summary>
	/// Saves the PvP team first. If the save is not accepted, the cached data and flag are left
	/// unchanged, but the flow continues: it checks arena points, the open PvP id and the cached
	/// arena scene, sets missionId to 1, saves team luck and starts the match. An OK PvP status
	/// loads the battle, and the second lambda ignores its text argument.
	/// </summary>
	public void OnClickArenaConfirm_StartBattleButton (Net.PvPOopponentData _opponentData)
	{
		SingleObject<AudioManager>.instance.SE_UI_play (AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO,SingleObject<ExternalData>.instance.getSEVolume);

		nm.TeamPvP (ed.userInfo.playerData.u_chara_team_pvp, (resTeamPvP) => {
			if (NetworkManager.IsConflictResponseOk ((StatusCode)resTeamPvP.status_code)) {
				ed.CacheCharaTeamPvPData ();
				ed.userInfo.Save (0);
				ed.isMemberChange = false;
			}

			// With no arena points left, this goes to the recovery confirmation instead of
			// fighting.
			if (ed.getPvPStamina < 1) {
				sm.TransitTo (TransitMode.Arena_ConfirmRecoverArenaPoint, false);
				return;
			}

			ed.PvPOopponentData = _opponentData;

			// IDの取得
			uint pvpId = ed.getOpenPvPId;
			if (pvpId < 1) {
				cm.OpenConfirmDialog (CommonManager.ConfirmDialogType.NoOpenPvP, (closeDialog) => {
					closeDialog ();
				});
				return;
			}

			ManagerPageBase mpb = sm.GetSceneCache (SceneList.SceneArena);
			if (mpb == null) {
				return;
			}
			ed.missionId = 1;
			ed.userInfo.SaveCurrentTeamLuck (TransitMode.Location_Top_mission_Host_standby);
			nm.PvPStart (pvpId, _opponentData.player_id, new List<uint> ().ToArray (), (resPvPStart) => { // スキルの配列をそのまま入れる
				if (NetworkManager.IsPvPResponseOk ((StatusCode)resPvPStart.status_code)) {
					sm.LoadScene (SceneList.SceneBattle, TransitMode.Battle_Main, false);
				}
			});

		}, (text) => {
		});
	}

	public void ToJewelPurchase ()
	{
		// After the product check, the birthday state picks the screen: an unknown age asks for
		// it, under twenty asks for parental agreement, and anything else opens purchase directly.
		nm.Productcheck ((res) => {
			if (NetworkManager.IsConflictResponseOk ((StatusCode)res.status_code)) {
				TransitMode transit;
				switch (ed.getBirthdayCondition) {
				case ExternalData.BirthdayCondition.None:
					transit = TransitMode.Shop_AgeConfirm;		
					break;
				case ExternalData.BirthdayCondition.UnderTwenty:
					transit = TransitMode.Shop_ParentAgreePaymentConfirm;		
					break;
				case ExternalData.BirthdayCondition.OverTwenty:		
				default:
					transit = TransitMode.Shop_JewellPurchase;		
					break;
				}
				sm.LoadScene (SceneList.SceneShop, transit, false);					
			}
		});
	}

	public void ToBattleJewelPurchase ()
	{
		// Battle variant: the same choice, but it transits inside the battle scene instead of
		// loading the shop.
		nm.Productcheck ((res) => {
			if (NetworkManager.IsConflictResponseOk ((StatusCode)res.status_code)) {
				switch (ed.getBirthdayCondition) {
				case ExternalData.BirthdayCondition.None:
					sm.TransitTo (TransitMode.Battle_Shop_AgeConfirm);
					break;
				case ExternalData.BirthdayCondition.UnderTwenty:
					sm.TransitTo (TransitMode.Battle_Shop_ParentAgreePaymentConfirm);
					break;
				case ExternalData.BirthdayCondition.OverTwenty:
				default:
					sm.TransitTo (TransitMode.Battle_Shop_JewellPurchase);
					break;
				}			
			}
		});
	}
	
	public void CheckJewellPurchaseDialog (System.Action _callback)
	{
		// Yes goes to ToJewelPurchase; No returns through the parameterless LoadScene.
		cm.OpenCommonDialog (CommonManager.CommonDialogType.JewelPurchase, (closeDialogYes) => {
			closeDialogYes ();
			ToJewelPurchase ();

		}, (closeDialogNo) => {
			closeDialogNo ();
			sm.LoadScene ();
		});	
	}

	public void CheckTitleMoveDialog ()
	{
		cm.OpenCommonDialog (CommonManager.CommonDialogType.TitleConfirmationMove, (closeDialogYes) => {
			closeDialogYes ();
			sm.LoadScene (SceneList.SceneBoot, TransitMode.Boot_Top, false);
		}, (closeDialogNo) => {
			closeDialogNo ();
			sm.TransitTo (TransitMode.OtherMenu_Top, false);
		});	
	}

	public void ExitGashaEvent ()
	{
		// Returns from a gacha to its confirmation or to the gacha top. Ticket and friend always
		// go to their confirm screens, and tutorial always to rare confirm. Rare-style types go to
		// rare confirm only while isPlayRareLimitGasha, or isPlayRareDayliyGasha for the daily
		// types, returns true. Unknown types go back through LoadScene without a sound.
		switch (ed.selectGashaData.gasha_type) {
		case SelectGashaData.GashaType.Ticket:
			SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneGacha, TransitMode.Gasha_TicketGashaConfirm, false);	
			SingleObject<AudioManager>.instance.SE_UI_play (AudioManager.SE_Type.SE_SELECT,SingleObject<ExternalData>.instance.getSEVolume);
			break;
		case SelectGashaData.GashaType.Friend:
			SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneGacha, TransitMode.Gasha_FriendGashaConfirm, false);
			SingleObject<AudioManager>.instance.SE_UI_play (AudioManager.SE_Type.SE_SELECT,SingleObject<ExternalData>.instance.getSEVolume);
			break;		
		case SelectGashaData.GashaType.Rare:
			if (ed.isPlayRareLimitGasha (ed.GetRareGashaData (ed.selectGashaData.gasha_id))) {
				SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneGacha, TransitMode.Gasha_RareGashaConfirm, false);			
			} else {
				SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneGacha, TransitMode.Gasha_Top, false);			
			}
			SingleObject<AudioManager>.instance.SE_UI_play (AudioManager.SE_Type.SE_SELECT,SingleObject<ExternalData>.instance.getSEVolume);
			break;

		case SelectGashaData.GashaType.Stepup:
		case SelectGashaData.GashaType.DailyFree:
			SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneGacha, TransitMode.Gasha_Top, false);
			SingleObject<AudioManager>.instance.SE_UI_play (AudioManager.SE_Type.SE_SELECT,SingleObject<ExternalData>.instance.getSEVolume);
			break;
		case SelectGashaData.GashaType.Event:
			if (ed.isPlayRareLimitGasha (ed.GetRareGashaData (ed.selectGashaData.gasha_id))) {
				SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneGacha, TransitMode.Gasha_RareGashaConfirm, false);			
			} else {
				SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneGacha, TransitMode.Gasha_Top, false);			
			}
			SingleObject<AudioManager>.instance.SE_UI_play (AudioManager.SE_Type.SE_SELECT,SingleObject<ExternalData>.instance.getSEVolume);
			break;

		case SelectGashaData.GashaType.EventOneMulti:
		case SelectGashaData.GashaType.Single:
			if (ed.isPlayRareLimitGasha (ed.GetRareGashaData (ed.selectGashaData.gasha_id))) {
				SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneGacha, TransitMode.Gasha_RareGashaConfirm, false);			
			} else {
				SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneGacha, TransitMode.Gasha_Top, false);			
			}
			SingleObject<AudioManager>.instance.SE_UI_play (AudioManager.SE_Type.SE_SELECT,SingleObject<ExternalData>.instance.getSEVolume);
			break;
		
		case SelectGashaData.GashaType.Tutorial:
			//チュートリアル型
			SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneGacha, TransitMode.Gasha_RareGashaConfirm, false);			
			SingleObject<AudioManager>.instance.SE_UI_play (AudioManager.SE_Type.SE_SELECT,SingleObject<ExternalData>.instance.getSEVolume);
			break;

		case SelectGashaData.GashaType.DailySingle:
		case SelectGashaData.GashaType.DailyEventOneMulti:
			if (ed.isPlayRareDayliyGasha (ed.GetRareGashaData (ed.selectGashaData.gasha_id))) {
				SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneGacha, TransitMode.Gasha_RareGashaConfirm, false);			
			} else {
				SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneGacha, TransitMode.Gasha_Top, false);			
			}
			SingleObject<AudioManager>.instance.SE_UI_play (AudioManager.SE_Type.SE_SELECT,SingleObject<ExternalData>.instance.getSEVolume);
			break;

		default:
			SingleObject<SceneManager>.instance.LoadScene ();	
			break;
		}
	}

	public void OnClickStartSkillViewer ()
	{
		// Starts the skill viewer on the unit currently in detail view; the S-skill variant below
		// can take an evolved unit instead.
		ed.skillViewerUnitData = ed.getDetailUnitData;
		ed.skillViewerMode = TransitMode.SkillViewer_PageSkillView;
		sm.LoadScene (SceneList.SceneSkillViewer, TransitMode.SkillViewer_PageSkillView, false);
	}

	public void OnClickStartSSkillViewer (Unit evoUnit = null)
	{
		if (evoUnit != null) {
			ed.skillViewerUnitData = evoUnit;
		} else {
			ed.skillViewerUnitData = ed.getDetailUnitData;
		}
		ed.skillViewerMode = TransitMode.SkillViewer_PageSSkillView;
		sm.LoadScene (SceneList.SceneSkillViewer, TransitMode.SkillViewer_PageSSkillView, false);
	}

	public int getHomeReelButtonIndex {
		get {
			// Returns the home reel button to show, or 0. During the tutorial it is always 0, and
			// a type already set in homeReelButtonType wins. Otherwise the list is scanned in
			// order, and the first League, SRoad or PvP entry whose condition holds is returned. A
			// League hit clears isChangeLeagueSeason, so it is returned only once per flag set.
			// Any other type in the list returns 0 at once, ending the scan.
			if (! ed.isNowTutorialPlay) { // チュートリアルで自動遷移しない	
				if (ed.playerParamInfo.homeReelButtonType == GameConfig.HomeReelButtonTypes.None) { // 何かしらのイベントで表示中かどうか
					for (int i = 0; i < ed.playerParamInfo.useHomeReelButtonTypeList.Count; i++) {
						GameConfig.HomeReelButtonTypes type = ed.playerParamInfo.useHomeReelButtonTypeList [i];
						switch (type) {
						case GameConfig.HomeReelButtonTypes.League:
							if (ed.isChangeLeagueSeason) {
								ed.isChangeLeagueSeason = false;
								return (int)type;
							}	
							break;
						case GameConfig.HomeReelButtonTypes.SRoad:
							if (ed.isExistOpenTower) {
								return (int)type;
							}	
							break;
						case GameConfig.HomeReelButtonTypes.PvP:
							if (ed.isExsistOpenPvP) {
								return (int)type;
							}	
							break;
						default:
							return 0;
						}
					}
				} else {
					return (int)ed.playerParamInfo.homeReelButtonType;
				}
			}
			return 0;
		}
	}

	//リーグ　ボタン関連
	public void OnClickLeague ()
	{
		// Already in the league scene, it just reloads the league top.
		if (sm.nowScene.scene == SceneList.SceneLeague.ToString ()) {
			sm.LoadScene (SceneList.SceneLeague, TransitMode.League_Top, false);
			return;
		}

		// Otherwise league resources load under the transit mask. Without league mission data, the
		// non-periodic dialog shows and lifts the mask. With data, RtPvP2Top must succeed before
		// the league top loads.
		sm.SetTransitMaskCollider(true);
		StartCoroutine(ed.rm.LoadLeagueResources(ed.getOpenLeagueCycleId, ed.getCurrentLeagueSeasonId, () => {
			if (!ed.SetLeagueMissionData ()) {
				SingleObject<CommonManager>.instance.OpenConfirmDialog (CommonManager.ConfirmDialogType.LeagueNonperiodic, (closeDialog) => {
					closeDialog ();
					sm.SetTransitMaskCollider(false);
				});
				return;
			}
			nm.RtPvP2Top (ed.getOpenLeagueCycleId, true, (res) => {
				if (NetworkManager.IsLeagueResponseOk ((StatusCode)res.status_code)) {
					// リーグ編成へ
					sm.LoadScene (SceneList.SceneLeague, TransitMode.League_Top, false);
				}
			});
		}, () => {
			SingleObject<CommonManager>.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict, (closeDialog) => {
				closeDialog();
			});
			sm.SetTransitMaskCollider(false);
		}));
	}

	public void OpenMissionStatusWindow (params Net.CharaData[] charaDatas)
	{
		cm.OpenNested1Window (CommonManager.CommonNestedWindowType.MissionStatus, (closeDialog) => {
			closeDialog ();
		}, charaDatas);
	}

	public void OpenLeagueStatusWindow (params Net.CharaData[] charaDatas)
	{
		cm.OpenNested1Window (CommonManager.CommonNestedWindowType.LeagueStatus, (closeDialog) => {
			closeDialog ();
		}, charaDatas);
	}

	public void OnClickMissionStatusButton (params Net.CharaData[] charaDatas)
	{
		// Ignored while a tutorial window is open or while a system fade is running.
		if (ed.isTutorialOpen) {
			return;
		}

		if (! cm.systemFade.InOperation ()) {
			SingleObject<AudioManager>.instance.SE_UI_play (AudioManager.SE_Type.SE_TAB_CHOICE,SingleObject<ExternalData>.instance.getSEVolume);
			OpenMissionStatusWindow (charaDatas);
		}
	}

	public void OnClickLeagueStatusButton (params Net.CharaData[] charaDatas)
	{
		if (ed.isTutorialOpen) {
			return;
		}

		if (! cm.systemFade.InOperation ()) {
			SingleObject<AudioManager>.instance.SE_UI_play (AudioManager.SE_Type.SE_TAB_CHOICE,SingleObject<ExternalData>.instance.getSEVolume);
			OpenLeagueStatusWindow (charaDatas);
		}
	}

	/// <summary>
	/// Only plays the select sound.
	/// </summary>
	public void OnClickLeagueFrameBadge ()
	{
		SingleObject<AudioManager>.instance.SE_UI_play (AudioManager.SE_Type.SE_SELECT,SingleObject<ExternalData>.instance.getSEVolume);
	}

	// 初心者ユーザーアイコン表示
	public void CreateBeginnerIcon (Transform _transform, Vector3 position, uint playerRank, CommonParameters _commonParameters, GameObject beginnerPrefab, GameConfig.ObjectLayer layerType)
	{

		// Shows the beginner mark only below beginnerMaxPlayerRank; at or above it, any existing
		// mark under _transform is destroyed.
		if (playerRank < _commonParameters.beginnerMaxPlayerRank) {
			//prefabの読み込みに失敗（nullになってる）してしまう場合の為にnullチェック
			if (beginnerPrefab == null) {
				return;
			}

			// The layer is written on the prefab object passed in, before instantiation, so the
			// new instance gets it, and the prefab object keeps the change.
			beginnerPrefab.layer = (int)layerType;
			// The instance is named with the mark prefab name so DestroyChildObject can find and
			// remove it later. It then gets the given local position, unit scale, and the
			// configured size and fade duration.
			GameObject instance = ResourceManager.CreateObject (beginnerPrefab, _transform);
			instance.name = BeginnerSignAsset.GetBeginnerMarkPrefabName ();
			instance.transform.parent = _transform;
			instance.transform.localPosition = position;
			instance.transform.localScale = new Vector3 (1f, 1f, 1f);
			UITexture icon = instance.GetComponent<UITexture> ();
			icon.width = _commonParameters.uiSizeX;
			icon.height = _commonParameters.uiSizeY;
			instance.GetComponent<TweenAlpha> ().duration = _commonParameters.uiAnimDuration;
		} else {
			// 破棄処理
			DestroyChildObject (_transform, BeginnerSignAsset.GetBeginnerMarkPrefabName ());
		}
	}

	public void OnClickTower ()
	{
		// Tower entry stops silently when SetTowerMissionData fails; otherwise the tower loads
		// with the transit mode that call chose.
		if (! ed.SetTowerMissionData ()) {
			return;
		}
		sm.LoadScene (SceneList.SceneTower, ed.towerStartTransitMode, false);
	}

	public void OnClickArena ()
	{
		// Without an open PvP id, the arena top opens at once. Otherwise the self ranking is
		// refreshed first when NetworkManager says it is due.
		ed.SetSelectArenaData ();
		uint pvpId = SingleObject<ExternalData>.instance.getOpenPvPId;
		if (pvpId < 1) {
			SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneArena, TransitMode.Arena_Top, false);
			return;
		}

		sm.SetTransitMaskCollider (true);
		if (SingleObject<NetworkManager>.instance.CheckRankingSelfUpdateTime ()) {
			SingleObject<NetworkManager>.instance.RankingSelf (pvpId, (res) => {
				if (NetworkManager.IsPvPResponseOk ((StatusCode)res.status_code)) {
					SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneArena, TransitMode.Arena_Top, false);
				}
			});
		} else {
			SingleObject<SceneManager>.instance.LoadScene (SceneList.SceneArena, TransitMode.Arena_Top, false);
		}
	}

	/// <summary>
	/// 任務リスト用初心者アイコン生成
	/// </summary>
	/// <param name="stageId">Stage identifier.</param>
	/// <param name="playerRank">Player rank.</param>
	/// <param name="_instance">Instance.</param>
	/// <param name="_beginnerSignDataList">Beginner sign data list.</param>
	/// <param name="_beginnerSignCommonParameters">Beginner sign common parameters.</param>
	/// <param name="_mission">Mission.</param>
	/// <param name="_beginnerIconPrefab">Beginner icon prefab.</param>
	public void CreateMissionListBeginnerIcon (int stageId, uint playerRank, GameObject _instance, List<BeginnerSignData> _beginnerSignDataList, CommonParameters _beginnerSignCommonParameters, InfiniteScrollEventMissionListItem.Mission _mission, GameObject _beginnerIconPrefab)
	{	
		// Marks appear only for players below the rank limit on missions whose difficulty is at
		// most the configured one, using category 1 sign data. When several entries match the
		// stage id, the last one wins. The search starts from a new BeginnerSignData, so an
		// unmatched stage falls through with that object's default isEnabld.
		if (_beginnerSignDataList.Count < 1) {
			return; // 初心者アイコン対象データがなければメソッド終了
		}

		if (playerRank < _beginnerSignCommonParameters.beginnerMaxPlayerRank && _mission.missionInfo.difficulty <= _beginnerSignCommonParameters.difficulty) {
			GameObject instance = _instance;
			if (instance != null) {
				MissionListItem missionListItem = instance.GetComponentInChildren<MissionListItem> ();
				Transform _transform = _instance.transform;
				// The mark is parented under the list item's beginnerMark transform, not under the
				// row root.
				_transform = missionListItem.beginnerMark.transform;
				
				BeginnerSignData beginnerData = new BeginnerSignData ();
				List<BeginnerSignData> searchBeginnerDataList = _beginnerSignDataList.FindAll (data => data.categoryId == 1);
				for (int i = 0; i < searchBeginnerDataList.Count; i++) {
					if (searchBeginnerDataList [i].stageId == stageId) {
						beginnerData = searchBeginnerDataList [i];
					}
				}
				
				if (beginnerData == null) {
					return;
				}
				if (beginnerData.isEnabld) {
					// 既にあるなら消して
					DestroyChildObject (_transform, BeginnerSignAsset.GetBeginnerMarkPrefabName ());
					CreateBeginnerIcon (_transform, new Vector3 (beginnerData.signMissionPosX, beginnerData.signMissionPosY, 0), playerRank, _beginnerSignCommonParameters, _beginnerIconPrefab, GameConfig.ObjectLayer.AppMainLayer);
				}
			}
		}
	}	

	/// <summary>
	/// stage初心者アイコン表示
	/// </summary>
	/// <param name="_stageData">Stage name.</param>
	/// <param name="_beginnerSignDataList">Beginner sign data list.</param>
	/// <param name="_beginnerSignCommonParameters">Beginner sign common parameters.</param>
	/// <param name="_transform">Transform.</param>
	/// <param name="playerRank">Player rank.</param>
	/// <param name="_beginnerIconPrefab">Beginner icon prefab.</param>
	public void CreateStageBeginnerMark (StageData _stageData, List<BeginnerSignData> _beginnerSignDataList, CommonParameters _beginnerSignCommonParameters, Transform _transform, uint playerRank, GameObject _beginnerIconPrefab)
	{

		if (_beginnerSignDataList.Count < 1) {
			return; // 初心者アイコン対象データがなければメソッド終了
		}
		// Stage screen variant: the first entry for the stage id is used, and only an enabled
		// entry replaces the mark.
		BeginnerSignData beginnerData = _beginnerSignDataList.Find (data => data.stageId == _stageData.id);
		if (beginnerData == null) {
			return;
		}
		if (! beginnerData.isEnabld) {
			return;
		} else {
			// 既にあるなら消て
			DestroyChildObject (_transform, BeginnerSignAsset.GetBeginnerMarkPrefabName ());
			CreateBeginnerIcon (_transform, new Vector3 (beginnerData.signPosX, beginnerData.signPosY), playerRank, _beginnerSignCommonParameters, _beginnerIconPrefab, GameConfig.ObjectLayer.AppMainLayer);
		}
	}

	/// <summary>
	/// Read-once flag: reading returns the stored value and resets it to false.
	/// MultiplayCallbackLeagueGuestPhase reads it through SetFilter on every tick, so a forced CPU
	/// battle request is consumed by the first filter update.
	/// </summary>
	public bool forceCPUBattle {
		get { 
			bool returnValue = _isForceCPUBattle;
			_isForceCPUBattle = false;
			return returnValue;
		}
		set {
			_isForceCPUBattle = value;
		}
	}

	private bool _isForceCPUBattle;
	/// <summary>
	/// Filled by leaguefilter.SetFilter; CheckGuestTrueOpponent measures title distance from it.
	/// </summary>
	public uint searchTitleId;
	/// <summary>
	/// Start offset of the 1000-room window that the guest phase filters.
	/// </summary>
	public int searchStartNumber;
	/// <summary>
	/// True once the league handshake in a room has completed on this side. While it is set, the
	/// league callbacks only wait for the tokkou start time.
	/// </summary>
	public bool isInRoom {
		get;
		private set;
	}

	public bool isSearch;

	public bool isMatchingCpu;
	public bool isStartMatchingCpu;
	public bool isMatchingFinished;
	/// <summary>
	/// 0 marks the first matching attempt and 1 the second; SetFilter receives the value.
	/// </summary>
	public int timeoutCount;
	public bool isCPUTimeOut;
	public ExternalData.LeagueTeam leagueTeam;
	public MultiLeagueFilter leaguefilter;
	private XorShift leagueRandom;
	/// <summary>
	/// Rooms kept by the last filter pass; CheckGuestTrueOpponent and the guest phase both read it.
	/// </summary>
	public List<MultiplayManager.RoomInfoDataLeague> filterdList = new List<MultiplayManager.RoomInfoDataLeague> ();
	public bool isReceiveTokkouStartTime;
	public bool isStartCheckTrueOpponent;
	public bool isEndCheckTrueOpponent;
	public int tempTitleOffset;
	/// <summary>
	/// Trend points of the filtered rooms nearest in title index, rebuilt by
	/// CheckGuestTrueOpponent.
	/// </summary>
	public List<int> tempRoomTrendPointList = new List<int> ();
	public bool isFinishLeagueResultFriendRequest;
	[HideInInspector]
	public bool isClickStandbyOk = false;
	/// <summary>
	/// Serialized league team sent as this player's connect parameters; the other side reads it
	/// through ParamsJson.
	/// </summary>
	private string teamJson;
	/// <summary>
	/// Friend battle id that a guest compares with each room's "_fb" value; its first two digits
	/// select the region.
	/// </summary>
	[System.NonSerialized]
	public string originalPW = string.Empty;
	/// <summary>
	/// Set by GetRoomList once the room list retries run out; the friend battle host waits for it
	/// before generating a new id.
	/// </summary>
	public bool notFountTargetRoom {
		get;
		set;
	}

	/// <summary>
	/// Transit mode that SetupBattleOkMulti uses in place of transitParam.to when that id is 1523.
	/// </summary>
	public TransitMode atKicked;
	/// <summary>
	/// Shared retry budget for room list checks. GetRoomList and CheckRoomList decrement it, and
	/// the connect methods and the no-room dialog reset it to 3.
	/// </summary>
	public int retryRoomListCount;

	private MultiplayManager mm {
		get { return SingleObject<MultiplayManager>.instance; }
	}

	public enum FrienfBattleMatchingMode
	{
		/// <summary>
		/// None means ranked league matching; Host and Guest are the two friend battle roles.
		/// </summary>
		None,
		Guest,
		Host
	}

	public FrienfBattleMatchingMode friendBattleMatchingMode {
		get;
		private set;
	}

	/// <summary>
	/// Starts league or friend-battle matching on lobbyId. It resets every matching flag,
	/// serializes a copy of the current league team as connect parameters, creates a new filter and
	/// a fixed-seed random generator, and passes the matching timings to MultiplayManager. A failed
	/// connect shows the failure dialog and returns false; otherwise the per-update callback is
	/// chosen by friendBattleMatchingMode and the sync state is cleared.
	/// </summary>
	public bool ConnectMultiLeague (string lobbyId)
	{
		isEndCheckTrueOpponent = false;
		isStartCheckTrueOpponent = false;
		isMatchingCpu = false;
		isStartMatchingCpu = false;
		isMatchingFinished = false;
		leagueTeam = new ExternalData.LeagueTeam (ed.myLeagueTeam); 
		teamJson = StringUtil.Serialize (leagueTeam);
		leaguefilter = new MultiLeagueFilter ();
		leagueRandom = new XorShift (88675123);
		isInRoom = false;
		notFountTargetRoom = false;

		mm.SetLeagueParameter (ed.playerParamInfo.league.leagueMatchingTime, ed.playerParamInfo.league.leagueMatchingHostPhaseInterval_min, ed.playerParamInfo.league.leagueMatchingHostPhaseInterval_max, ed.playerParamInfo.league.leagueMatchingGuestPhaseInterval_min, ed.playerParamInfo.league.leagueMatchingGuestPhaseInterval_max);

		if (! mm.ConnectStart (lobbyId, teamJson)) {
			FailedConnectMultiToStay (null);
			return false;
		}

		if (friendBattleMatchingMode == FrienfBattleMatchingMode.None) {
			mm.SetUpdateCallback (MultiplayCallbackLeague);
			// Ranked matching restarts its room creation count, while friend battles get three
			// room list attempts instead.
			mm.CreateRoomCount = 0;
		} else {
			mm.SetUpdateCallback (MultiplayCallbackLeagueFriendBattle);
			retryRoomListCount = 3;
		}

		mm.ClearSync ();

		return true;
	}

	//戻ってきてる。遷移せずにもとの画面に戻ったので、入れ直しの為にリセット
	public void ResetInRoom ()
	{
		isInRoom = false;
	}

	public void SetMatching1stTime ()
	{
		timeoutCount = 0;
	}

	public void SetMatching2ndTime ()
	{
		timeoutCount = 1;
	}

	public bool IsMatching1stTime ()
	{
		return timeoutCount == 0;
	}


	/// <summary>
	/// Per-update league callback, and the order of checks matters. After the handshake only the
	/// tokkou start time is awaited; inside a room the handshake is tried first; otherwise the
	/// current matching phase, host or guest, runs.
	/// </summary>
	private void MultiplayCallbackLeague (MultiplayClient client, object obj)
	{
		if (! SingleObject<MultiplayManager>.isInstance) {
			return;
		}

		MultiplayManager mm = SingleObject<MultiplayManager>.instance;

		if (isInRoom) {
			ReceiveTokkouStartTime ();
			return;
		}

		// When the handshake returns false because the player is alone in the room, the phase
		// handler still runs.
		if (mm.CurrentPlayerState == MultiplayPlayer.ActionStateCode.Entered && MultiplayCallbackLeagueInRoom (client, obj)) {
			return;
		}

		switch (mm.LeagueMatchingPhase) {
		case MultiplayManager.MatchingPhase.PhaseHost:
			MultiplayCallbackLeagueHostPhase (client, obj);
			break;

		case MultiplayManager.MatchingPhase.PhaseGuest:
			MultiplayCallbackLeagueGuestPhase (client, obj);
			break;
		}
	}

	/// <summary>
	/// Friend battle update. Alone in a room, the master makes the room visible again and resets
	/// preparation, dropping the opponent team unless the current transit id is 3803, and isInRoom
	/// is cleared so the handshake runs again when someone joins. With an opponent present, a
	/// non-host keeps polling for the tokkou start time. In the lobby, the role decides whether to
	/// create or search.
	/// </summary>
	private void MultiplayCallbackLeagueFriendBattle (MultiplayClient client, object obj)
	{
		if (! SingleObject<MultiplayManager>.isInstance) {
			return;
		}

		if (isInRoom) {
			if (mm.PlayerCountInRoom <= 1) {
				// 自分しかいなくて抜けている
				if (mm.LocalPlayer.IsMasterClient && mm.CurrentRoom != null) {
					mm.CurrentRoom.IsVisible = true;
					mm.ResetPrepare ();
					if (sm.nowScene.to != 3803u) {
						ed.otherLeagueTeam = null;
					}
				}
				isInRoom = false;
			} else if (!mm.IsHost) {
				ReceiveTokkouStartTime ();
			}
			return;
		}

		if (mm.CurrentPlayerState == MultiplayPlayer.ActionStateCode.Entered) {
			MultiplayCallbackLeagueInRoom (client, obj);
			return;
		}

		if (mm.CurrentPlayerState == MultiplayPlayer.ActionStateCode.InLobby) {
			switch (friendBattleMatchingMode) {
			case FrienfBattleMatchingMode.Host:
				LeagueFriendBattleLobbyHost (client);
				break;
			
			case FrienfBattleMatchingMode.Guest:
				LeagueFriendBattleLobbyGuest (client);
				break;
			}
		}
	}

	/// <summary>
	/// Host lobby step. When a previous room name exists, the room is recreated by that name once
	/// the room list has arrived. Otherwise the method ensures a friend battle id, waiting for the
	/// room list retries to run out before generating one from the listed rooms, then creates the
	/// room with the leader's data and that id.
	/// </summary>
	private void LeagueFriendBattleLobbyHost (MultiplayClient client)
	{
		if (! string.IsNullOrEmpty (ed.lastFriendBattleRoomName)) {
			if (client.gotRoomList) {
				mm.CreateRoomForLeagueFriendBattle (ed.lastFriendBattleRoomName, true);
			}
		} else {
			if (! ed.IsValidFriendBattleId ()) {
				Dictionary<string, RoomInfo> availableRoomList = GetRoomList (client);
				if (! notFountTargetRoom) {
					//Error or Wait
					return;
				}

				string nextId = GetNewFriendBattleRoomId (availableRoomList);
				if (nextId == null) {
					//Error or Wait
					return;
				}
				ed.SetFriendBattleId (nextId);
			}
			//ボタンを割り振りたいのでcharclone()ではだめです。Clone
			Net.CharaData charaData = ed.getCurrentTeamLeaderData.Clone;

			mm.CreateRoomForLeagueFriendBattle (leagueTeam.playerRank, ed.GetLeagueId (leagueTeam.titleId), leagueTeam.titleId
			, charaData.chara_id, charaData.chara_level, ((int)charaData.exlimit_count), ed.userInfo.friendBattleRoomId, ed.getTeamTrendPoint, charaData.grade);
		}
	}

	/// <summary>
	/// Guest lobby step. It tries each visible, open room, filtering by the remembered room name if
	/// one exists and otherwise by a "_fb" value equal to originalPW, and stops at the first
	/// successful JoinRoom.
	/// </summary>
	private void LeagueFriendBattleLobbyGuest (MultiplayClient client)
	{
		Dictionary<string, RoomInfo> availableRoomList = GetRoomList (client);
		if (availableRoomList == null || availableRoomList.Count == 0) {
			//Error or Wait
			return;
		}

		foreach (RoomInfo room in availableRoomList.Values) {
			if (room.IsVisible && room.IsOpen) {
				if (! string.IsNullOrEmpty (ed.lastFriendBattleRoomName)) {
					if (room.Name != ed.lastFriendBattleRoomName) {
						continue;
					}
				} else if (MultiplayManager.GetRoomInfoValue (room.Name, "_fb") != originalPW) {
					continue;
				}

				bool results = mm.JoinRoom (room, string.Empty);
				if (results) {
					break;
				}
			}
		}
	}


	/// <summary>
	/// Each call spends one retry, so with retryRoomListCount at 3 the third call sets
	/// notFountTargetRoom. Returns null until the client has received a room list.
	/// </summary>
	private Dictionary<string, RoomInfo> GetRoomList (MultiplayClient client)
	{
		if ((--retryRoomListCount) <= 0) {
			notFountTargetRoom = true;
		}
		if (! client.gotRoomList) {
			return null;
		}
		return client.RoomInfoList;
	}

	/// <summary>
	/// 見つかる部屋の中で最大の値を取得し、それに1足して返す
	/// </summary>
	private string GetNewFriendBattleRoomId (Dictionary<string, RoomInfo> sourceList)
	{
		// Builds a seven-digit friend battle id. Digits 0–1 hold the region index, and digits 2–4
		// hold one more than the highest number at those positions of existing rooms' "_fb"
		// values, wrapping to 0 after 999. Digit 5 is the player id's last digit, and digit 6 is
		// the previous id plus one, mod 10. Example: region 2, highest 41, player id ending 7 and
		// previous id 0142537 give 200000 + 4200 + 70 + 8 = "0204278".
		if (sourceList == null) {
			return null;
		}

		int codeIndex = 0;
		// codeIndex stays 0 when the current region code is not in the list.
		for (int i = 0; i < ed.playerParamInfo.photonRegionsCodes.Length; i++) {
			if (ed.playerParamInfo.photonRegionsCodes [i] == mm.regionCode) {
				codeIndex = i;
				break;
			}
		}
		
		
		int temp = 0;
		if (sourceList.Count > 0) {
			int resultTemp = 0;
			foreach (RoomInfo room in sourceList.Values) {
				string friendbattleNumstr = MultiplayManager.GetRoomInfoValue (room.Name, "_fb");
				// When the three characters are not a number, TryParse leaves resultTemp at 0.
				int.TryParse (friendbattleNumstr.Substring (2, 3), out resultTemp);
				temp = temp >= resultTemp ? temp : resultTemp;
			}
		}
		
		int nextBase = ((temp >= 999) ? 0 : temp + 1);
		int attackPoint = (int)(ed.getPlayerId % 10);
		int memoTemp;
		int.TryParse (ed.userInfo.friendBattleRoomId, out memoTemp);
		int total = ((memoTemp + 1) % 10);

		string str = string.Format ("{0:D7}", 
		                            codeIndex * 100000 + nextBase * 100 + (attackPoint * 10) + total);
		return str;
	}

	/// <summary>
	/// 部屋番号から表示用の番号を作る
	/// </summary>
	/// <returns>The display P.</returns>
	public string GetDisplayPW ()
	{
		// Scrambles the stored seven-digit id for display. 10^6 is added, so a leading 0 becomes
		// 1; the first digit is kept, and then digits 1–3 and 4–6 are interleaved. Example:
		// "0123456" becomes 1123456 and then "1142536". GetOriginalPW reverses this.
		if (string.IsNullOrEmpty (ed.userInfo.friendBattleRoomId)) {
			return string.Empty;
		}
		string fullNum = ed.userInfo.friendBattleRoomId;

		int fullLength = 7;
		char[] num = new char[fullLength];
		char[] output = new char[fullLength];

		string result = string.Empty;
		int i = 6;
		int l = 1;
		// r = 6 / 2 + 1 = 4, the start of the second half.
		int r = i / 2 + (i % 2 != 0 ? 2 : 1);
		int fullNumInt = int.Parse (fullNum);
		fullNumInt += (int)Mathf.Pow (10, i);//頭に一足す。
		fullNum = fullNumInt.ToString ();
		num = fullNum.ToCharArray ();
		
		output [0] = num [0];
		#region
		//一桁取り出すを7回繰り返す
		for (int j = 1;;) {
			// Alternates one digit from the first half (l) and one from the second (r) until all
			// seven output positions are filled.
			if (j < fullLength && l < fullLength) {
				output [j++] = num [l++];
			} else {
				break;
			}
			if (j < fullLength && r < fullLength) {
				output [j++] = num [r++];
			} else {
				break;
			}
		}
		#endregion

		result = new string (output);
		string retPW = string.Format ("{0:D7}", result);
		return retPW;
	}

	public string GetOriginalPW ()
	{
		// Reverses GetDisplayPW on the id the player typed. 10^6 is subtracted (negative results
		// clamp to 0) and the number is padded to seven digits. The odd positions 1, 3 and 5 are
		// then read before the even positions 2, 4 and 6. Example: "1142536" becomes "0142536" and
		// then "0123456".
		if (string.IsNullOrEmpty (ed.friendBattleInputId)) {
			return string.Empty;
		}
		string fullNum = ed.friendBattleInputId;
		
		int fullLength = 7;
		char[] num = new char[fullLength];
		char[] output = new char[fullLength];
		
		string result = string.Empty;
		int l = 1;
		int r = 2;
		int fullNumInt = int.Parse (fullNum);
		fullNumInt -= (int)Mathf.Pow (10, fullLength - 1);
		fullNumInt = ((fullNumInt >= 0) ? fullNumInt : 0);
		fullNum = string.Format ("{0:D7}", fullNumInt);
		num = fullNum.ToCharArray ();
		
		output [0] = num [0];
		#region
		//一桁取り出すを7回繰り返す
		int tz = 1;
		for (; tz < fullLength && l < fullLength; l += 2) {
			output [tz++] = num [l];
		}
		for (; tz < fullLength && r < fullLength; r += 2) {
			output [tz++] = num [r];
		}
		#endregion
		
		result = new string (output);
		string retPW = string.Format ("{0:D7}", result);
		return retPW;
	}

	/// <summary>
	/// ルームにはいるまでのupdate処理　Guestとの分岐
	/// </summary>
	/// <param name="client">Client.</param>
	/// <param name="obj">Object.</param>
	private bool MultiplayCallbackLeagueInRoom (MultiplayClient client, object obj)
	{
		// Handshake once a second player is in the room; alone it returns false. The master runs
		// it once: it hides the room, reads the opponent's team from their ParamsJson, creates a
		// new hash and sends it with its own team. A guest waits for that LeagueTeam message,
		// stores the hash and host team, then requests the Prepare state. Apart from the alone
		// case it returns true, even while a guest is still waiting.
		if (SingleObject<MultiplayManager>.instance.PlayerCountInRoom <= 1) {
			return false;
		}
		
		if (SingleObject<MultiplayManager>.instance.LocalPlayer.IsMasterClient) {
			// A hidden room means the master's handshake already ran, so it is not repeated.
			if (! SingleObject<MultiplayManager>.instance.CurrentRoom.IsVisible)
				return true;
			
			isInRoom = true;
			isReceiveTokkouStartTime = false;
			
			
			SingleObject<MultiplayManager>.instance.CurrentRoom.IsVisible = false;
			
			//相手のランクが格納されます。
			foreach (MultiplayPlayer p in SingleObject<MultiplayManager>.instance.CurrentRoom.Players.Values) {
				if (p.ID != SingleObject<MultiplayManager>.instance.LocalPlayer.ID) {
					ExternalData.LeagueTeam leagueTeam = StringUtil.Deserialize<ExternalData.LeagueTeam> (p.ParamsJson);
					ed.otherLeagueTeam = leagueTeam;
					break;
				}
			}

			// ID格納
			ed.userInfo.hash = SystemConfig.getUniqueHashData;			

			ExternalData.LeagueTeamHost teamData = new ExternalData.LeagueTeamHost(ed.userInfo.hash,ed.myLeagueTeam);
			string jsonStr = StringUtil.Serialize (teamData);
			SingleObject<MultiplayManager>.instance.SendGuestInfoList (MultiplayManager.JsonDataKind.LeagueTeam, jsonStr, (uint)Environment.TickCount);
		} else {
			// ゲストホストのデータがJsonで勝手に来てる。
			MultiplayManager.JsonDataKind jsonDataKind;
			string str = SingleObject<MultiplayManager>.instance.GetDataJsonFromHost (out jsonDataKind);
			if (str != null) {
				switch (jsonDataKind) {
				case MultiplayManager.JsonDataKind.LeagueTeam:
					isInRoom = true;
					isReceiveTokkouStartTime = false;		

					ExternalData.LeagueTeamHost deserializeTeamData = StringUtil.Deserialize<ExternalData.LeagueTeamHost>(str);
					foreach (MultiplayPlayer p in SingleObject<MultiplayManager>.instance.CurrentRoom.Players.Values) {
						// The hash and team are taken only when the room creator is among the
						// room's players.
						if (p.UserId == SingleObject<MultiplayManager>.instance.RoomCreatePlayerID) {
							ed.userInfo.hash = deserializeTeamData.hash;
							ed.otherLeagueTeam = deserializeTeamData.leagueTeam;
							break;
						}
					}
					SingleObject<MultiplayManager>.instance.Client.SetRequestSyncSingle ("Rph", MultiplayPlayer.ActionStateCode.Prepare);
					break;
				}
			}
		}
		return true;
	}

	private void MultiplayCallbackLeagueHostPhase (MultiplayClient client, object obj)
	{
		// Host phase: switches to the guest phase when the phase time is up. While in the lobby,
		// it creates a league room carrying the team, leader, stage and mission data.
		if (SingleObject<MultiplayManager>.instance.IsLeagueMatchingPhaseTime) {
			SingleObject<MultiplayManager>.instance.ChangeLeagueMatchingPhase (MultiplayManager.MatchingPhase.PhaseGuest);
		}
		
		switch (SingleObject<MultiplayManager>.instance.CurrentPlayerState) {
		case MultiplayPlayer.ActionStateCode.InLobby:
			Net.CharaData leader = ed.getCurrentTeamLeaderData.Clone;
			SingleObject<MultiplayManager>.instance.CreateRoomForLeague ((uint)leagueTeam.playerRank, (uint)leagueTeam.seasonId, ed.GetLeagueId (leagueTeam.titleId), (int)leagueTeam.titleId, leagueTeam.winningStreak
			, leader.chara_id, (uint)leader.chara_level, leader.exlimit_count
			, (uint)leagueTeam.totalLevel, ed.stageId, ed.stageTypeIndex, ed.missionId, ed.getTeamTrendPoint, leader.grade);
			break;
		
		case MultiplayPlayer.ActionStateCode.Entered:
			break;
		}
	}

	private void MultiplayCallbackLeagueGuestPhase (MultiplayClient client, object obj)
	{
		// Guest phase: switches back to host when its time is up. In the lobby it filters the room
		// list in windows of 1000 and joins the room picked after CheckGuestTrueOpponent has run.
		if (SingleObject<MultiplayManager>.instance.IsLeagueMatchingPhaseTime) {
			SingleObject<MultiplayManager>.instance.ChangeLeagueMatchingPhase (MultiplayManager.MatchingPhase.PhaseHost);
		}
		
		switch (SingleObject<MultiplayManager>.instance.CurrentPlayerState) {
		case MultiplayPlayer.ActionStateCode.InLobby:
			//ロビーに居ながら、ルームリストを更新し続ける
			if (leaguefilter.isInitialized) {
				leaguefilter.SetFilter (leagueTeam, SingleObject<MultiplayManager>.instance.CreateRoomCount, timeoutCount, forceCPUBattle, out searchTitleId, out isSearch, out isMatchingCpu, out isMatchingFinished, out isCPUTimeOut);
			}
			Dictionary<string, RoomInfo> availableRoomList = client.RoomInfoList;
			if (availableRoomList != null && availableRoomList.Count > 0) {
				// Window reset example: with 2500 rooms, the start goes 0, then 1000, then 2000 is
				// reset to 0 because 2500 - 1000 = 1500 is not above 2000.
				if (availableRoomList.Count - 1000 <= searchStartNumber) {
					searchStartNumber = 0;
				}
				
				filterdList = leaguefilter.GetFilteredRoomList (availableRoomList, searchStartNumber);
				// No match in this window: flip to the host phase and try again later.
				if (filterdList.Count == 0) {
					if (availableRoomList.Count > 0 && filterdList.Count == 0) {
						// 再度試す
						SingleObject<MultiplayManager>.instance.ChangeLeagueMatchingPhase (MultiplayManager.MatchingPhase.PhaseHost);
					}
					return;
				}
				
				//次の1000をサーチする位置と始まり
				searchStartNumber += 1000;

				// Signals CheckGuestTrueOpponent to compute the best rooms; a join is attempted
				// only after it has set isEndCheckTrueOpponent.
				isStartCheckTrueOpponent = true;
				if (isEndCheckTrueOpponent) {
					// The value Nearest returns for the team's own trend point selects the first
					// filtered room with exactly that trend point, which is joined if it is still
					// visible and open.
					int tartgetTrendPoint = tempRoomTrendPointList.Nearest (ed.getTeamTrendPoint);
					MultiplayManager.RoomInfoDataLeague gatchedRoom = filterdList.Find (data => data.trendPoint == tartgetTrendPoint);

					RoomInfo room = availableRoomList [gatchedRoom.roomName];
					if (room.IsVisible && room.IsOpen) {
						if (SingleObject<MultiplayManager>.instance.JoinRoom (room, string.Empty)) {
							break;
						}
					}
				}

			}
			break;
			
		case MultiplayPlayer.ActionStateCode.Entered:
			// A master in the guest phase is still in the room it created during the host phase,
			// so it leaves that room and resets the filter.
			if (SingleObject<MultiplayManager>.instance.LocalPlayer.IsMasterClient) {
				SingleObject<MultiplayManager>.instance.LeaveRoom ();
				leaguefilter.Initialize ();
			}
			break;
		}
	}


	/// <summary>
	/// Runs only after the guest phase has filtered rooms, and only while in the lobby in that
	/// phase. It keeps the trend points of the rooms whose title index is closest to searchTitleId.
	/// For example, own index 5 and rooms at 7, 4 and 6 give offsets 2, 1 and 1, so the last two
	/// rooms' trend points are kept. The starting offset is the number of title ids.
	/// </summary>
	public void CheckGuestTrueOpponent ()
	{
		if (! isStartCheckTrueOpponent) {
			return;
		}
		if (mm.CurrentPlayerState != MultiplayPlayer.ActionStateCode.InLobby) {
			return;
		}
		
		if (mm.LeagueMatchingPhase != MultiplayManager.MatchingPhase.PhaseGuest) {
			return;
		}

		tempTitleOffset = ed.GetLeagueTitleIds ().Count;
		for (int i = 0; i < filterdList.Count; i++) {
			if (filterdList [i] == null) {
				continue;
			}
			int getOffset = Math.Abs (ed.GetLeagueTitleIndex (searchTitleId) - ed.GetLeagueTitleIndex (filterdList [i].titleId));
			if (getOffset < tempTitleOffset) {
				tempTitleOffset = getOffset;
				tempRoomTrendPointList.Clear ();
			}
			if (getOffset == tempTitleOffset) {
				tempRoomTrendPointList.Add (filterdList [i].trendPoint);
			}
		}
		
		isEndCheckTrueOpponent = true;
	}		
	
	/// <summary>
	/// Ranked league entry: clears the friend battle state and connects to lobby "_RP" plus the
	/// lobby id padded to seven digits, so 42 gives "_RP0000042".
	/// </summary>
	public bool SetupBattleOkLeague (uint lobbyId)
	{
		ed.isFriendBattle = false;
		friendBattleMatchingMode = FrienfBattleMatchingMode.None;
		isClickStandbyOk = true;
		return ConnectMultiLeague ("_RP" + string.Format ("{0:D7}", lobbyId));
	}

	/// <summary>
	/// Setups the battle ok friend battle.
	/// </summary>
	/// <returns><c>true</c>, if battle ok friend battle was setuped, <c>false</c> otherwise.</returns>
	/// <param name="matchingMode">Matching mode.</param>
	public bool SetupBattleOkFriendBattle (FrienfBattleMatchingMode matchingMode)
	{
		// Friend battle entry. A host uses the current region's index; when that index is 0, it
		// falls back to the default global region and switches regionCode. A guest takes the index
		// from the first two digits of originalPW and fails when it is out of range or names the
		// "jp" entry; an index of 0 keeps the current region. Both roles connect to "_FB" plus
		// getMatcingIdOffset.
		ed.isFriendBattle = true;
		friendBattleMatchingMode = matchingMode;
		isClickStandbyOk = true;
		int codeIndex = 0;
		
		switch (friendBattleMatchingMode) {
		case FrienfBattleMatchingMode.Host:
			for (int i = 0; i < ed.playerParamInfo.photonRegionsCodes.Length; i++) {
				if (ed.playerParamInfo.photonRegionsCodes [i] == mm.regionCode) {
					codeIndex = i;
					break;
				}
			}
			if (codeIndex == 0) {
				codeIndex = ed.playerParamInfo.photonDefaultRegionGlobal;
				mm.regionCode = ed.playerParamInfo.photonRegionsCodes [codeIndex];
			}
			
			break;
		case FrienfBattleMatchingMode.Guest:
			int.TryParse (originalPW.Substring (0, 2), out codeIndex);
			if (codeIndex >= ed.playerParamInfo.photonRegionsCodes.Length || ed.playerParamInfo.photonRegionsCodes [codeIndex] == "jp") {
				FailedConnectMultiToStay (null);
				//部屋が存在しない
				
				return false;
			}
			if (codeIndex != 0) {
				mm.regionCode = ed.playerParamInfo.photonRegionsCodes [codeIndex];
			}
			break;
		}
	
		string friendbattleNum = ed.getMatcingIdOffset.ToString ();
		return ConnectMultiLeague ("_FB" + friendbattleNum);
	}
		
	/// <summary>
	/// Waits, once per room, for the host's tokkou start time message and stores it on userInfo;
	/// other message kinds are ignored here.
	/// </summary>
	public void ReceiveTokkouStartTime ()
	{
		// ゲストホストのデータがJsonで勝手に来てる。
		if (! isReceiveTokkouStartTime) {
			MultiplayManager.JsonDataKind jsonDataKind;
			string str = SingleObject<MultiplayManager>.instance.GetDataJsonFromHost (out jsonDataKind);
			if (str != null) {
				switch (jsonDataKind) {
				case MultiplayManager.JsonDataKind.LeagueTokkouStartTime:
					ExternalData.TokkouStartTime tokkouStartTime = StringUtil.Deserialize<ExternalData.TokkouStartTime> (str);
					ed.userInfo.specialAttackStartTime = tokkouStartTime.startTime;
					isReceiveTokkouStartTime = true;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Host side: sends the current specialAttackStartTime along with the client's random seed.
	/// </summary>
	public void SendTokkouStartTime ()
	{
		ExternalData.TokkouStartTime tokkouStartTime = new ExternalData.TokkouStartTime (ed.userInfo.specialAttackStartTime);
		string str = StringUtil.Serialize (tokkouStartTime);
		SingleObject<MultiplayManager>.instance.SendGuestInfoList (MultiplayManager.JsonDataKind.LeagueTokkouStartTime, str, mm.Client.randomSeed);
	}

	/// <summary>
	/// Opens the connecting view if it is not already open, then connects to the room id from room
	/// settings (empty when isRoom is false) and installs MultiplayCallbackHost. A failed connect
	/// shows the failure dialog and returns false.
	/// </summary>
	public bool ConnectMultiHost ()
	{
		if (! cm.pageManager.pageConnecting.isOn) {
			cm.ConnectOpen ();
		}
		string roomId = ! ed.userInfo.roomSetting.isRoom ? string.Empty : ed.userInfo.roomSetting.roomId;
		if (! SingleObject<MultiplayManager>.instance.ConnectStart (roomId, string.Empty)) {
			FailedConnectMultiToStay (null);
			return false;
		}
		SingleObject<MultiplayManager>.instance.SetUpdateCallback (MultiplayCallbackHost);
		return true;
	}

	/// <summary>
	/// Guest connect: resets the page and mission-data flags, allows three room list attempts, and
	/// sends the serialized join data as connect parameters. Updates then go to
	/// MultiplayCallbackGuest.
	/// </summary>
	public bool ConnectMultiGuest (string lobbyId)
	{
		if (! cm.pageManager.pageConnecting.isOn) {
			cm.ConnectOpen ();
		}

		isInitializedPageFriendMulti = false;
		isReceiveMissionData = false;
		retryRoomListCount = 3;
		string guestDataStr = ed.SerializeMultiJoinGuestData;
		if (! SingleObject<MultiplayManager>.instance.ConnectStart (lobbyId, guestDataStr)) {
			FailedConnectMultiToStay (null);
			return false;
		}

		SingleObject<MultiplayManager>.instance.SetUpdateCallback (MultiplayCallbackGuest);
		return true;
	}

	public bool isInitializedPageFriendMulti = false;
	/// <summary>
	/// Set by the host and guest callbacks when the member list changes; IsTransitToGuestStandby
	/// consumes it.
	/// </summary>
	public bool isChangePlayerList;
	/// <summary>
	/// Set when this guest's own mission data arrives; CheckReceiveMissionDataGuest consumes it.
	/// </summary>
	public bool isReceiveMissionData;
	/// <summary>
	/// Player ids found by ListupChangeGuest; UpdateMultiGuestData applies and clears them.
	/// </summary>
	private List<string> addPlayerIDs = new List<string>();
	private List<string> removePlayerIDs = new List<string>();

	/// <summary>
	/// ロビーでのBattleReady画面
	/// from HOST
	/// </summary>
	/// <param name="client">Client.</param>
	/// <param name="obj">Object.</param>
	private void MultiplayCallbackHost (MultiplayClient client, object obj)
	{
		// Host lobby update: when the room membership differs from playerIdList, the guest data is
		// updated, the new player list JSON is sent to guests, and MultiplayManager's own list is
		// refreshed.
		if (ed.GetMissionPlayMode () == ExternalData.MissionPlayMode.MultiHost && SingleObject<MultiplayManager>.instance.CurrentPlayerState == MultiplayPlayer.ActionStateCode.Entered) {
			if (ListupChangeGuest ()) {
				isChangePlayerList = true;
				UpdateMultiGuestData ();
				SingleObject<MultiplayManager>.instance.SendDataJson (MultiplayManager.JsonDataKind.MultiPlayerList, ed.SerializeMultiPlayerList ());
				SingleObject<MultiplayManager>.instance.UpdatePlayerListInRoom ();
			}
		}
	}

	/// <summary>
	/// ロビーでのBattleReady画面
	/// from GUEST
	/// </summary>
	/// <param name="client">Client.</param>
	/// <param name="obj">Object.</param>
	private void MultiplayCallbackGuest (MultiplayClient client, object obj)
	{
		// Guest lobby update. It applies the host's player list, or, from the guest info list,
		// this player's own entry (keyed by player id as a string) with its hash, enemies, drops
		// and start time, and marks the mission data as received. Support characters are reset
		// from the team after any message.
		if (ed.GetMissionPlayMode () == ExternalData.MissionPlayMode.MultiGuest && SingleObject<MultiplayManager>.instance.CurrentPlayerState == MultiplayPlayer.ActionStateCode.Entered) {
			// ゲストの一覧
			MultiplayManager.JsonDataKind jsonDataKind;
			string str = SingleObject<MultiplayManager>.instance.GetDataJsonFromHost (out jsonDataKind);
			if (str != null) {
				switch (jsonDataKind) {
				case MultiplayManager.JsonDataKind.MultiPlayerList:
					// 受け取ったデータを解析
					ed.multi_player_list = ed.DeserializeMultiPlayerList (str);
					isChangePlayerList = true;

					break;
				case MultiplayManager.JsonDataKind.GuestInfoList:
					string myIdStr = "" + ed.getPlayerId;
					Dictionary<string, NetworkManager.ResStartSolo> guestInfoDictionary = StringUtil.Deserialize<Dictionary<string, NetworkManager.ResStartSolo>> (str);

					if (guestInfoDictionary.ContainsKey (myIdStr)) {
						// IDを格納
						ed.userInfo.hash = guestInfoDictionary [myIdStr].hash;	
						ed.userInfo.enemySets = guestInfoDictionary [myIdStr].enemy_sets;
						ed.userInfo.dropUnitsData = new List<Net.DropUnitData> (guestInfoDictionary [myIdStr].drop_units);
						ed.userInfo.dropGemsData = new List<Net.DropGemData> (guestInfoDictionary [myIdStr].drop_gems);
						ed.userInfo.specialAttackStartTime = guestInfoDictionary [myIdStr].date;
						ed.battleMode = GameConfig.BattleMode.Multi;
					
						isReceiveMissionData = true;
					}

					break;
				}
				ed.userInfo.SetSupportCharas (ed.getMultiTeamCharaData);
			}
		}
	}

	//false :人数が変わってない
	private bool ListupChangeGuest ()
	{
		// Compares playerIdList with the room's players in both directions. Listed ids missing
		// from the room go to removePlayerIDs, and non-master players not in the list go to
		// addPlayerIDs. Returns true if either list gained an entry; a null room, player set or id
		// list returns false.
		if (SingleObject<MultiplayManager>.instance.CurrentRoom == null) {
			return false;
		}

		if (SingleObject<MultiplayManager>.instance.CurrentRoom.Players == null) {
			return false;
		}

		if (SingleObject<MultiplayManager>.instance.playerIdList == null) {
			return false;
		}

		Dictionary<int, Player> players = SingleObject<MultiplayManager>.instance.CurrentRoom.Players;
		bool isExistPlayer;
		bool returnValue = false;

		// 抜けたプレイヤーを調べる
		foreach (string guestId in SingleObject<MultiplayManager>.instance.playerIdList) {
			isExistPlayer = false;

			if (guestId == null) {
				continue;
			}
			foreach (System.Collections.Generic.KeyValuePair<int, Player> pair in players) {
				if (guestId == ((MultiplayPlayer)pair.Value).UserId) {
					isExistPlayer = true;
					break;
				}
			}

			if (! isExistPlayer) {
				removePlayerIDs.Add (guestId);
				returnValue = true;
			}
		}

		// 追加されたプレイヤーを調べる
		foreach (MultiplayPlayer playerValue in players.Values) {
			isExistPlayer = false;
			foreach (string guestId in SingleObject<MultiplayManager>.instance.playerIdList) {
				if (guestId == null) {
					continue;
				}

				if (playerValue.UserId == guestId) {
					isExistPlayer = true;
					break;
				}
			}

			if (! isExistPlayer && ! playerValue.IsMasterClient) {
				addPlayerIDs.Add (playerValue.UserId);
				returnValue = true;
			}
		}
		return returnValue;
	}

	private void UpdateMultiGuestData ()
	{
		// Removals are applied first, then additions using each player's current ParamsJson.
		// Players who have left or have no params are skipped, and both lists are cleared.
		foreach (string removeGuestId in removePlayerIDs) {
			ed.RemoveMultiGuestData (removeGuestId);
		}
		removePlayerIDs.Clear ();

		foreach (string addGuestId in addPlayerIDs) {
			// ロビー画面に入った後にプレイヤー情報が変わった場合を考慮（ネットワークの遅いプレイヤーに対して）
			string paramsJson = null;
			MultiplayPlayer player = SingleObject<MultiplayManager>.instance.GetPlayerByUserId (addGuestId);
			if (player != null) {
				paramsJson = player.ParamsJson;
			}

			if (paramsJson != null) {
				ed.AddMultiGuestData (paramsJson);
			}
		}
		addPlayerIDs.Clear ();
	}

	/// <summary>
	/// ロビーのルームリストを確認する
	/// </summary>
	/// <param name="callback">Callback.</param>
	public bool CheckRoomList (System.Action callback = null)
	{
		// Only meaningful once the client has joined the lobby and has a room list object. An
		// empty list counts as a failed attempt only after gotRoomList is true. When
		// retryRoomListCount reaches 0 (three empty lists from the usual 3), isFailed is set and a
		// no-room dialog opens; closing it resets the budget to 3 and runs callback.
		MultiplayClient loadBalancingClient = SingleObject<MultiplayManager>.instance.Client;

		if (loadBalancingClient.State != ExitGames.Client.Photon.LoadBalancing.ClientState.JoinedLobby) {
			return false;
		}

		Dictionary<string, RoomInfo> availableRoomList = loadBalancingClient.RoomInfoList;
		if (availableRoomList == null) {
			return false;
		}

		if (cm.pageManager.pageConnecting.isOn) {
			cm.ConnectClose ();
		}
		if (availableRoomList.Count == 0) {
			if (! loadBalancingClient.gotRoomList) {
				return false;
			}
			if ((--retryRoomListCount) <= 0) {
				SingleObject<MultiplayManager>.instance.isFailed = true;
				cm.OpenConfirmDialog (CommonManager.ConfirmDialogType.NoSearchMultiRoomList, (closeDialogOK) => {
					closeDialogOK ();
					retryRoomListCount = 3;
					if (callback != null) {
						callback ();
					}
				});
			}
			return false;
		}
		
		return true;
	}

	public bool IsTransitToGuestStandby ()
	{
		// Returns true once, when the guest is in a room and the player list has changed; the flag
		// is consumed and the connecting view closed.
		if (SingleObject<MultiplayManager>.instance.CurrentPlayerState != MultiplayPlayer.ActionStateCode.Entered) {
			return false;
		}
		if (! isChangePlayerList) {
			return false;
		}
		isChangePlayerList = false;

		if (cm.pageManager.pageConnecting.isOn) {
			cm.ConnectClose ();
		}		
		return true;
	}


	/// <summary>
	/// マルチの状態をチェックする.
	/// </summary>
	/// <returns><c>true</c>, if multi connect is succeed, <c>false</c> otherwise.</returns>
	public bool CheckConnectMulti (System.Action callBack = null, bool isMailInvitation = false)
	{
		// Returns false after starting a failure flow. A timeout while the update thread is
		// stopped, while disconnected, or while still connecting fails, with mail invitations
		// using the transit variant when the thread is stopped. A disconnect not caused by this
		// player, with 3 or more retries, shows the timeout variant.
		bool isTimeOver = SingleObject<MultiplayManager>.instance.IsMissingTiimeOver;

		if (! SingleObject<MultiplayManager>.instance.Client.IsUpdateThreadActive) {
			if (isTimeOver) {
				if (isMailInvitation) {
					FailedConnectMultiToTransit (callBack);
				} else {
					FailedConnectMultiToStay (callBack);
				}
				return false;
			}
		}

		switch (SingleObject<MultiplayManager>.instance.CurrentPlayerState) {
		case MultiplayPlayer.ActionStateCode.Disconnect:
			if (isTimeOver) {
				FailedConnectMultiToStay (callBack);
				return false;
			}
			if (SingleObject<MultiplayManager>.instance.LastLeaveCause != MultiplayClient.LeaveCause.MySelf && SingleObject<MultiplayManager>.instance.Client.RetryCount >= 3) {
				FailedConnectTimeOverMultiToStay (callBack);
				return false;
			}
			break;
		
		case MultiplayPlayer.ActionStateCode.Connecting:
		case MultiplayPlayer.ActionStateCode.Entering:
			if (isTimeOver) {
				SingleObject<MultiplayManager>.instance.ConnectStop ();
				FailedConnectMultiToStay (callBack);
				return false;
			}
			break;
		}
		return true;
	}

	/// <summary>
	/// マルチの状態が異常だったらメッセージを出して.
	/// </summary>
	public void FailedConnectMulti (System.Action callback)
	{
		// Shared failure dialog. isFailed blocks a second dialog while one is pending. The
		// connection is stopped unless the client is on the name server, and the connecting view
		// is closed. When the dialog closes, isFailed is cleared before callback runs, so callback
		// must not be null.
		if (SingleObject<MultiplayManager>.instance.isFailed) {
			return;
		}
		SingleObject<MultiplayManager>.instance.isFailed = true;
		
		// ネームサーバー上にいたら処理を止める
		if ((SingleObject<MultiplayManager>.instance.CurrentClientState != ExitGames.Client.Photon.LoadBalancing.ClientState.ConnectedToNameServer) && (SingleObject<MultiplayManager>.instance.CurrentClientState != ExitGames.Client.Photon.LoadBalancing.ClientState.ConnectingToNameServer) && (SingleObject<MultiplayManager>.instance.CurrentClientState != ExitGames.Client.Photon.LoadBalancing.ClientState.DisconnectingFromNameServer)) {
			SingleObject<MultiplayManager>.instance.ConnectStop ();
		}

		if (cm.pageManager.pageConnecting.isOn) {
			cm.ConnectClose ();
		}
		cm.OpenConfirmDialog (CommonManager.ConfirmDialogType.MultiConnectError, (closeDialogOk) => {
			closeDialogOk ();
			SingleObject<MultiplayManager>.instance.isFailed = false;
			callback ();
		});
	}

	/// <summary>
	/// 今いる場所にStayする
	/// </summary>
	public void FailedConnectMultiToStay (System.Action callback)
	{
		// Sets isFailed again after the dialog has cleared it, cancels the standby flag, and
		// re-transits to the current transitParam.to before running the optional callback.
		FailedConnectMulti (() => {
			SingleObject<MultiplayManager>.instance.isFailed = true;
			isClickStandbyOk = false;
			sm.TransitTo ((TransitMode)(int)ed.transitParam.to, false);
			if (callback != null) {
				callback ();
			}
		});
	}

	/// <summary>
	/// 今いる場所にStayする
	/// </summary>
	public void FailedConnectTimeOverMultiToStay (System.Action callback)
	{
		// Timeout variant: a given callback replaces the re-transit instead of following it.
		FailedConnectMulti (() => {
			SingleObject<MultiplayManager>.instance.isFailed = true;
			isClickStandbyOk = false;
			if (callback != null) {
				callback ();
			} else {
				sm.TransitTo ((TransitMode)(int)ed.transitParam.to, false);
			}

		});
	}

	/// <summary>
	/// Homeに遷移
	/// </summary>
	public void FailedConnectMultiToTransit (System.Action callback)
	{
		// Like the timeout variant, but without a callback it falls back to the home scene.
		FailedConnectMulti (() => {
			SingleObject<MultiplayManager>.instance.isFailed = true;
			isClickStandbyOk = false;
			if (callback != null) {
				callback ();
			} else {
				sm.LoadScene (SceneList.SceneHome, TransitMode.Home_Home);
			}
		});
	}

	/// <summary>
	/// Homeに遷移
	/// </summary>
	public void FailedConnectMultiToHome ()
	{
		FailedConnectMulti (() => {
			sm.LoadScene (SceneList.SceneHome, TransitMode.Home_Home);
		});
	}

	/// <summary>
	/// ロビーへの入室に失敗した
	/// 今いる場所にStayする
	/// </summary>
	public void FailedJoinRoom (MultiplayClient.LeaveCause cause, System.Action callBack = null)
	{
		// Maps the leave cause to a dialog, defaulting to room-not-exist for any unlisted cause.
		// isFailed is cleared only after the dialog's callBack has run.
		if (cm.pageManager.pageConnecting.isOn) {
			cm.ConnectClose ();
		}
		SingleObject<MultiplayManager>.instance.isFailed = true;
		CommonManager.ConfirmDialogType dialogType = CommonManager.ConfirmDialogType.MultiRoomNotExist;
		switch (cause) {
		case MultiplayClient.LeaveCause.Deleted:
			dialogType = CommonManager.ConfirmDialogType.MultiGuestRoomBreakUp;
			break;
		case MultiplayClient.LeaveCause.Full:
			dialogType = CommonManager.ConfirmDialogType.MultiRoomFull;
			break;
		case MultiplayClient.LeaveCause.WrongPass:
			dialogType = CommonManager.ConfirmDialogType.MultiNotMatchPassword;
			break;
		case MultiplayClient.LeaveCause.NotExist:
			dialogType = CommonManager.ConfirmDialogType.MultiRoomNotExist;
			break;
		}
		cm.OpenConfirmDialog (dialogType, (closeDialogOk) => {
			closeDialogOk ();
			if (callBack != null) {
				callBack ();
			}
			SingleObject<MultiplayManager>.instance.isFailed = false;
		});
	}

	/// <summary>
	/// ルームの作成に失敗した
	/// </summary>
	public void FailedCreateRoom ()
	{
		// Stops the connection. Unless the player left on purpose, it shows the creation error and
		// cancels standby; a self-caused leave returns silently through LoadScene.
		SingleObject<MultiplayManager>.instance.ConnectStop ();
		if (cm.pageManager.pageConnecting.isOn) {
			cm.ConnectClose ();
		}

		SingleObject<MultiplayManager>.instance.isFailed = true;
		if (SingleObject<MultiplayManager>.instance.LastLeaveCause != MultiplayClient.LeaveCause.MySelf) {
			cm.OpenConfirmDialog (CommonManager.ConfirmDialogType.MultiRoomCreateError, (closeDialogOK) => {
				closeDialogOK ();
				SingleObject<MultiplayManager>.instance.isFailed = false;
				isClickStandbyOk = false;
			});
		} else {
			SingleObject<MultiplayManager>.instance.isFailed = false;
			sm.LoadScene ();
		}
	}

	/// <summary>
	/// マッチングルームから遷移
	/// </summary>
	public bool CheckReceiveMissionDataGuest ()
	{
		//既に遷移済み
		if (! isReceiveMissionData) {
			// Consumes the received flag so the transition happens only once. The stage and
			// mission ids are parsed from the current room name and saved.
			return false;
		}
		isReceiveMissionData = false;
		if (! cm.pageManager.pageConnecting.isOn) {
			cm.ConnectOpen ();
		}
		var roomInfo = new MultiplayManager.RoomInfoData ();
		MultiplayManager.GetRoomInfoDataFromName (SingleObject<MultiplayManager>.instance.CurrentRoom.Name, roomInfo);
		ed.stageId = roomInfo.stageId;
		ed.missionId = roomInfo.missionId;
		ed.userInfo.Save ();

		return true;
	}

	/// <summary>
	/// ロケーションのボタンから
	/// ゲストホストによって分岐
	/// </summary>
	public bool SetupBattleOkMulti ()
	{
		// Stops when the team cost is over; otherwise marks standby and connects as host or guest.
		// It returns true whenever it gets past the cost check, whatever the connect result. A
		// host without room settings gets an empty default.
		if (sm.IsCurrentTeamCostOverMissionStart) {
			return false;
		}
			
		isClickStandbyOk = true;
		switch (ed.GetMissionPlayMode ()) {
		case ExternalData.MissionPlayMode.MultiHost:
			if (ed.userInfo.roomSetting == null) { // ここが使われることは無いので暫定
				ed.userInfo.roomSetting = new RoomSettingData (false, string.Empty, false, string.Empty, string.Empty);
			}
			ConnectMultiHost ();
			break;
		
		case ExternalData.MissionPlayMode.MultiGuest:
			if (SingleObject<MultiplayManager>.instance.connectCaller == MultiplayManager.CallerType.Mail) {
				// Mail invitations connect to the mailed room id without changing screen.
				ConnectMultiGuest (ed.selectMailData.room_id);
			} else {
				bool isConnect = ConnectMultiGuest (ed.userInfo.searchRoomId);
				if (isConnect) {
					// A searched guest moves to the matching friend multi top. When
					// transitParam.to is 1523, the mode saved in atKicked is used instead.
					switch ((ed.transitParam.to == 1523u) ? atKicked : (TransitMode)(int)ed.transitParam.to) {
					case TransitMode.Location_Top_mission_Guest_Setting:
					case TransitMode.Location_Top_mission_Guest_standby:
						sm.LoadScene (SceneList.SceneFriend, TransitMode.Friend_MultiTop, false);
						break;
					case TransitMode.Location_Top_mission_Guest_mode_Setting:
					case TransitMode.Location_Top_mission_Guest_mode_standby:
						sm.LoadScene (SceneList.SceneFriend, TransitMode.Friend_MultiTop_mode, false);
						break;
					}
				}
			}
			break;
		}
		return true;
	}
}
