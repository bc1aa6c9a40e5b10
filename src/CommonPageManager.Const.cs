/*
 * Builds the shared pop-up pages (confirm dialogs, friend and league-reset windows, a list-full
 * choice dialog, loading and reward windows, a multi-select counter window) that the common page
 * manager shows above the current scene. Each page pairs a serializable data holder reached
 * through cpm with a PageBase subclass whose Open prepares content, registers a back-key handler
 * with SceneManager and calls mpb.TransitPage with its own TransitMode. isOnTransitMode tells the
 * manager whether that page is active for a mode, Start and End turn the shared system collider on
 * and off, and Close usually returns to Common_In. Most dialogs wrap caller callbacks so the
 * back-key handler is cleared before the caller's code runs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class CommonPageManager : ManagerPageBase
{
	public partial class PageFrameWindow : PageBase
	{
		/// <summary>
		/// Shows the generic two-button frame window; both answers pass through wrappers that clear
		/// the back-key handler first, and the hardware back key behaves like the "no" answer.
		/// </summary>
		public void Open(
			string _title,
			string _body,
			string yesButton,
			string noButton,
			Action<Action> _yesCallback,
			Action<Action> _noCallback,
			bool _isCloseNowPage = false,
			bool _useTitleBox = false
		){
			// Clearing before invoking matters because the caller's callback may itself open
			// another dialog that registers a new back-key handler, which a later clear would wipe
			// out.
			Action<Action> yesCallback = (Action dialog) => {
				SingleObject<SceneManager>.instance.ClearBackKeyCallback();
				_yesCallback.Invoke(dialog);
			};
			Action<Action> noCallback = (Action dialog) => {
				SingleObject<SceneManager>.instance.ClearBackKeyCallback();
				_noCallback.Invoke(dialog);
			};
			// The wrapped "no" callback is registered, so pressing back also clears the handler
			// before running the caller's "no" code.
			SingleObject<SceneManager>.instance.SetBackKeyCallback(noCallback);
			pageFrameWindow.SetState(_title, _body, yesButton, noButton, yesCallback, noCallback, _useTitleBox);
			// When requested, the page currently shown by the scene is transitioned to
			// Transit_NONE so only this window remains visible.
			if(_isCloseNowPage) mpb.sm.GetNowSceneCache().TransitPage(TransitMode.Transit_NONE);
			mpb.TransitPage(TransitMode.Common_FrameWindow);
		}
		/// <summary>
		/// Returning to Common_In restores the plain common layer, which is active whenever
		/// PageIn's isOnTransitMode accepts the mode.
		/// </summary>
		public void Close(){
			mpb.TransitPage(TransitMode.Common_In);
		}
	}
	[Serializable]
	public class DataPageFriendDialogWindow : CommonDialogSetting
	{
		/// <summary>
		/// Created on the first open from friendListItemPrefab and reused on later opens, so it is
		/// hidden from the inspector.
		/// </summary>
		[HideInInspector]
		public FriendListItem friendListItem;

		public GameObject friendListItemPrefab;
		public Transform friendParent;

	}
	/// <summary>
	/// Friend confirmation dialog that shows one friend's list entry inside a standard dialog
	/// window, with one or two buttons depending on which Open overload is used.
	/// </summary>
	[Serializable]
	public class PageFriendDialogWindow : PageBase
	{
		public PageFriendDialogWindow(ManagerPageBase mpb, Transform root) : base(mpb, root){}

		DataPageFriendDialogWindow pageFriendDialogWindow
		{
			get { return cpm.dataPageFriendDialogWindow; }
		}

		public override void Start()
		{
			base.Start();
			cpm.dataPageCommon.SystemColliderEnable(true);
		}

		public override void End()
		{
			base.End();
			cpm.dataPageCommon.SystemColliderEnable(false);
		}

		public override void Update()
		{
			base.Update();
			if(isOnChanged && isOn)
			{
			}
			if(isTweensOnChanged && !isTweensOn())
			{
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return (transitMode == TransitMode.Common_FriendDialogWindow);
		}

		/// <summary>
		/// Shared tail of both Open overloads; SetState must already have been called because
		/// UpdateUI here lays the window out from that state before the friend entry and body label
		/// are positioned.
		/// </summary>
		void OpenCommon(Net.FriendData _friendData, bool _isCloseNowPage)
		{
			// The window and the friend entry are built lazily and kept, so repeated opens only
			// refresh their content.
			if(pageFriendDialogWindow.window == null)
				pageFriendDialogWindow.CreateWindow(
					cpm.rootPageFriendDialogWindow,
					cpm.OnClickFriendDialogYes,
					cpm.OnClickFriendDialogNo
				);
			if(pageFriendDialogWindow.friendListItem == null)
			{
				pageFriendDialogWindow.friendListItem = ResourceManager.CreateObject<FriendListItem>(
					pageFriendDialogWindow.friendListItemPrefab,
					pageFriendDialogWindow.friendParent
				);
				// The entry is shrunk to 85% on x and y so a full list item fits inside the
				// dialog.
				pageFriendDialogWindow.friendListItem.transform.localScale = new Vector3(0.85f, 0.85f, 1f);
			}
			pageFriendDialogWindow.friendListItem.SetDialogFriendState(_friendData);
			if(_isCloseNowPage) mpb.sm.GetNowSceneCache().TransitPage(TransitMode.Transit_NONE);
			pageFriendDialogWindow.UpdateUI();
			Vector3 pos = pageFriendDialogWindow.friendParent.transform.localPosition;
			// Places the entry 270 units below the top edge of the background; for a background
			// 600 high, y = 300 - 270 = 30.
			pos.y = (pageFriendDialogWindow.windowBg.height / 2) - 270;
			pageFriendDialogWindow.friendParent.transform.localPosition = pos;
			Vector3 headerLabel_pos = pageFriendDialogWindow.window.bodyLabel.transform.localPosition;
			// The body label sits 100 units under the entry, so with the entry at y = 30 the label
			// goes to y = -70; this must follow the entry move because it reads the new position.
			headerLabel_pos.y = pageFriendDialogWindow.friendParent.transform.localPosition.y - 100f;
			pageFriendDialogWindow.window.bodyLabel.transform.localPosition = headerLabel_pos;
			// Back always routes to the manager's "no" handler, for the one-button overload as
			// well.
			SingleObject<SceneManager>.instance.SetBackKeyCallback(
				(dialog) => SingleObject<CommonManager>.instance.pageManager.OnClickFriendDialogNo()
			);
			mpb.TransitPage(TransitMode.Common_FriendDialogWindow);
		}

		/// <summary>
		/// One-button variant: no "no" text or callback is given to SetState.
		/// </summary>
		public void Open(
			Net.FriendData _friendData,
			string _title,
			string _body,
			string yesButton,
			Action<Action> _yesCallback,
			bool _isCloseNowPage = false
		){
			pageFriendDialogWindow.SetState(_title, _body, yesButton, _yesCallback, false);
			OpenCommon(_friendData, _isCloseNowPage);
		}
		public void Open(
			Net.FriendData _friendData,
			string _title,
			string _body,
			string yesButton,
			string noButton,
			Action<Action> _yesCallback,
			Action<Action> _noCallback,
			bool _isCloseNowPage = false
		){
			pageFriendDialogWindow.SetState(_title, _body, yesButton, noButton, _yesCallback, _noCallback, false);
			OpenCommon(_friendData, _isCloseNowPage);
		}
		public void Close()
		{
			mpb.TransitPage(TransitMode.Common_In);
		}
	}
	[Serializable]
	public class DataPageCharaListFullDialogWindow : CommonDialogSetting
	{
		/// <summary>
		/// Builds the four buttons only once: nothing happens when there is no window, when buttons
		/// already exist or when no button prefab is set. Delete, extend and mix sit in a row above
		/// a centred green confirm button at buttonOffsetY.
		/// </summary>
		public void CreateButtons(Action onDelClick, Action onExtClick, Action onMixClick, Action onConfirm)
		{
			if(windowObject == null) return;
			if(windowObject.buttons.Length == 0 && windowObject.buttonPrefab != null)
			{
				var buttons = windowObject.CreateButton(4);
				// Horizontal step between the three top buttons is one button width plus a 16-unit
				// gap, so they sit at -step, 0 and +step from the centre.
				var btn_width = buttons[0].baseBg.width + 16;
				// The upper row is lifted by a button height and a quarter above the bottom row;
				// with height 80 and offset 40 it sits at 40 + 80 + 20 = 140.
				var btn_y = windowObject.buttonOffsetY + buttons[0].originalHeight + buttons[0].originalHeight / 4;
				buttons[0].callback = onDelClick;
				buttons[0].setting.SetButtonType(CommonButtonSetting.ButtonType.orange);
				buttons[0].label.text = ed.GetLanguageData("common_name_14");
				SetAnchorPoint(buttons[0].baseBg, windowBg.transform, buttons[0].originalWidth, buttons[0].originalHeight, verticalPoint.bottom, -btn_width, btn_y);
				buttons[1].callback = onExtClick;
				buttons[1].setting.SetButtonType(CommonButtonSetting.ButtonType.orange);
				buttons[1].label.text = ed.GetLanguageData("common_name_517");
				SetAnchorPoint(buttons[1].baseBg, windowBg.transform, buttons[1].originalWidth, buttons[1].originalHeight, verticalPoint.bottom, 0, btn_y);
				buttons[2].callback = onMixClick;
				buttons[2].setting.SetButtonType(CommonButtonSetting.ButtonType.orange);
				buttons[2].label.text = ed.GetLanguageData("common_name_11");
				SetAnchorPoint(buttons[2].baseBg, windowBg.transform, buttons[2].originalWidth, buttons[2].originalHeight, verticalPoint.bottom, btn_width, btn_y);
				buttons[3].callback = onConfirm;
				buttons[3].setting.SetButtonType(CommonButtonSetting.ButtonType.green);
				buttons[3].label.text = ed.GetLanguageData("common_name_257");
				SetAnchorPoint(buttons[3].baseBg, windowBg.transform, buttons[3].originalWidth, buttons[3].originalHeight, verticalPoint.bottom, 0, windowObject.buttonOffsetY);
			}
		}
		public void SetBodyPosition()
		{
			// Anchors the body label to the background top, offset by three times the header font
			// size.
			SetAnchorPoint(bodyLabel, windowBg.transform, bodyLabel.width, bodyLabel.height, verticalPoint.top, 0, headerLabel.fontSize * 3);
		}
		public void SetState()
		{
			headerText = ed.GetLanguageData("system_486");
			bodyText = ed.GetLanguageData("system_488");
		}
		/// <summary>
		/// After the base layout, the background and its original copy both grow by one button
		/// height to make room for the second row, and the body label moves up by half of that so
		/// it stays centred.
		/// </summary>
		public void UpdateUI()
		{
			base.UpdateUI();

			int addHeight = windowObject.buttons[0].baseBg.height;
			windowBg.height += addHeight;
			originalBg.height += addHeight;

			Vector3 bodyLabelPos = bodyLabel.transform.localPosition;
			bodyLabelPos.y += addHeight/2;
			bodyLabel.transform.localPosition = bodyLabelPos;

			// The extend button is grayed out when getCharaListAddLimit is below 1.
			bool disExtButton = !(ed.getCharaListAddLimit >= 1 );
			window.buttons[1].setting.ChangeGrayOutMode(disExtButton);
		}
	}
	/// <summary>
	/// Dialog shown when the character list is full, offering delete, extend, mix or confirm; the
	/// three action callbacks are stored per Open and called through the click handlers below.
	/// </summary>
	[Serializable]
	public class PageCharaListFullDialogWindow : PageBase
	{
		public PageCharaListFullDialogWindow(ManagerPageBase mpb, Transform root) : base(mpb, root){}

		DataPageCharaListFullDialogWindow charaListFullDialogWindow{get { return cpm.dataPageCharaListFullDialogWindow; }}

		System.Action onDelCallback;
		System.Action onExtCallback;
		System.Action onMixCallback;
		System.Action onConfirmCallback;

		public override void Start()
		{
			base.Start();
			// Window and buttons are created on the first Start only; UpdateUI still runs on every
			// Start to refresh the layout.
			if(charaListFullDialogWindow.window == null)
			{
				charaListFullDialogWindow.CreateWindow(cpm.rootPageCharaListFullDialogWindow);
				// onConfirmCallback is read when the confirm button is pressed, so each Open's
				// latest handler is used.
				charaListFullDialogWindow.CreateButtons(
					onClickFulldialogDel,
					onClickFulldialogExt,
					onClickFulldialogMix,
					() => onConfirmCallback()
				);
			}
			charaListFullDialogWindow.UpdateUI();
			cpm.dataPageCommon.SystemColliderEnable(true);
		}

		public override void End()
		{
			base.End();
			cpm.dataPageCommon.SystemColliderEnable(false);
		}

		public override void Update()
		{
			base.Update();
			if(isOnChanged && isOn)
			{
			}
			if(isTweensOnChanged && !isTweensOn())
			{
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return (transitMode == TransitMode.Common_CharaListFullDialogWindow);
		}

		/// <summary>
		/// Stores the caller's callbacks for the click handlers and maps the back key to the
		/// wrapped confirm callback, which clears the handler before running the caller's code.
		/// </summary>
		public void Open(Action delCallback, Action extCallback, Action mixCallback, Action _okCallback)
		{
			Action okCallback = () => {
				SingleObject<SceneManager>.instance.ClearBackKeyCallback();
				_okCallback.Invoke();
			};
			SingleObject<SceneManager>.instance.SetBackKeyCallback(okCallback);
			onDelCallback = delCallback;
			onExtCallback = extCallback;
			onMixCallback = mixCallback;
			onConfirmCallback = okCallback;
			// Loads the header and body texts before the transition that starts the page.
			charaListFullDialogWindow.SetState();
			mpb.TransitPage(TransitMode.Common_CharaListFullDialogWindow);
		}
		public void Close()
		{
			mpb.TransitPage(TransitMode.Common_In);
		}

		/// <summary>
		/// Each action handler clears the back-key handler, plays the select sound and runs its
		/// callback only if one was given, then returns to PageIn even when the callback is
		/// missing.
		/// </summary>
		public void onClickFulldialogDel()
		{
			SingleObject<SceneManager>.instance.ClearBackKeyCallback();
			if(onDelCallback != null)
			{
				SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
				onDelCallback.Invoke();
			}
			cpm.pageIn.Open();
		}
		public void onClickFulldialogExt()
		{
			SingleObject<SceneManager>.instance.ClearBackKeyCallback();
			if(onExtCallback != null)
			{
				SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
				onExtCallback.Invoke();
			}
			cpm.pageIn.Open();
		}
		public void onClickFulldialogMix()
		{
			SingleObject<SceneManager>.instance.ClearBackKeyCallback();
			if(onMixCallback != null)
			{
				SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
				onMixCallback.Invoke();
			}
			cpm.pageIn.Open();
		}
	}
	/// <summary>
	/// Inspector data for the special character list page: the tween, the scroll-view prefab and
	/// the parent it is created under.
	/// </summary>
	[Serializable]
	public class DataPageGashaTokkouCharaList
	{
		public Tween pageTween;

		public InfScrlTCharaForGasha infScrlTCharaInGashaPrefab;

		public Transform infScrlTCharaParent;
	}

	/// <summary>
	/// Page listing special characters for a selected gacha; the scroll view is rebuilt the first
	/// time the page turns on after an Open that asked for initialization.
	/// </summary>
	public class PageGashaTokkouCharaList : PageBase
	{
		DataPageGashaTokkouCharaList dataGashaTokkouCharaList{get { return cpm.dataPageGashaTokkouCharaList; }}

		/// <summary>
		/// Scroll view built by Initialize; any previous instance is destroyed before a new one is
		/// made.
		/// </summary>
		InfScrlTCharaForGasha infScrlTChara;
		/// <summary>
		/// Set by Open and cleared once Initialize has run, so the rebuild happens only once per
		/// Open.
		/// </summary>
		bool isInitialize;
		TransitMode transitMode;

		uint selectGashaId;
		SelectGashaData.GashaType selectGashaType = SelectGashaData.GashaType.None;

		public PageGashaTokkouCharaList(ManagerPageBase mpb, Transform root) : base(mpb, root){}

		public override void Start()
		{
			base.Start();

			// The scene transition mask collider is disabled while this list is up.
			mpb.sm.SetTransitMaskCollider(false);

			cpm.dataPageCommon.SystemColliderEnable(true);

			// The old handler is cleared before the new one is set; the handler plays the select
			// sound, closes the page and then runs the dialog action it receives.
			SingleObject<SceneManager>.instance.ClearBackKeyCallback();
			Action<Action> backKeyCallback = (Action dialog) => {
				SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
				Close();
				dialog();
			};
			SingleObject<SceneManager>.instance.SetBackKeyCallback(backKeyCallback);
		}
		/// <summary>
		/// Runs from Update on the frame the page turns on, so it reads the gacha type and id that
		/// Open stores after its TransitPage call. Only the WithStage mode builds a list; other
		/// modes just clear the flag.
		/// </summary>
		void Initialize()
		{
			if(isInitialize != true) return;

			switch(transitMode){
				case TransitMode.Common_TokkouGashaCharaListWithStage:
					if(infScrlTChara != null) GameObject.Destroy(infScrlTChara.gameObject);
					infScrlTChara = ResourceManager.CreateObject<InfScrlTCharaForGasha>(
						dataGashaTokkouCharaList.infScrlTCharaInGashaPrefab.gameObject, dataGashaTokkouCharaList.infScrlTCharaParent
					);
					// Fills the list from the shared gashaTokkouCharas data, filtered or marked by
					// the selected gacha type and id inside InfScrlTCharaForGasha.
					infScrlTChara.Initialize(mpb.ed.gashaTokkouCharas, selectGashaType, selectGashaId);
					break;
				default:
					break;
			}
			isInitialize = false;
		}
		public override void Update()
		{
			base.Update();

			if(isOn && isOnChanged) Initialize();
		}
		public override void End()
		{
			base.End();

			cpm.dataPageCommon.SystemColliderEnable(false);
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			switch(transitMode){
				case TransitMode.Common_TokkouGashaCharaListWithStage:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Pass false for _isInitialize to reopen without rebuilding the existing list. The gacha
		/// dialog flag is set here and cleared again in Close.
		/// </summary>
		public void Open(TransitMode _transitMode, SelectGashaData.GashaType _gashaType, uint _gashaId, bool _isInitialize = true)
		{
			transitMode = _transitMode;
			isInitialize = _isInitialize;
			mpb.TransitPage(_transitMode);
			mpb.ed.SetGashaTokkouDialogFlag(true);
			selectGashaType = _gashaType;
			selectGashaId = _gashaId;
		}

		public void Close()
		{
			mpb.ed.SetGashaTokkouDialogFlag(false);
			// When the page was opened from the news special character modes, closing shuts the
			// common dialog and asks the web view to redraw instead of going back to Common_In;
			// both paths clear the back-key handler.
			switch(mpb.transitMode)
			{
				case TransitMode.Common_NewsTokkouCharaStage:
				case TransitMode.Common_NewsTokkouCharaDetail:
					cm.CloseDialog();
					SingleObject<WebViewManager>.instance.wvpm.TransitPage(TransitMode.Webview_Webview_Redraw);
					mpb.sm.ClearBackKeyCallback();
					break;
				default:
					mpb.TransitPage(TransitMode.Common_In);
					mpb.sm.ClearBackKeyCallback();
					break;
			}
		}
	}
	/// <summary>
	/// Base common layer that holds the shared header; Close methods across the manager return
	/// here.
	/// </summary>
	public class PageIn : PageBase
	{
		public PageIn(ManagerPageBase mpb, Transform root) : base(mpb, root){}

		DataPageCommon dataPageCommon{get { return cm.pageManager.dataPageCommon; }}

		public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
			base.End();
			// Leaving this layer stops the stamina animation in the common header.
			dataPageCommon.header.staminaInfo.StopAnimetion();
		}

		public override void Update()
		{
			base.Update();
			if(isOnChanged && isOn)
			{
			}
		}
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			// Active for every transit mode whose numeric value is above 999, or whenever the
			// current scene says it uses the common header.
			return ((int)transitMode > 999) || mpb.sm.IsUseCommonHeader();
		}

		public void Open()
		{
			mpb.TransitPage(TransitMode.Common_In);
		}
	}
	/// <summary>
	/// Inspector data for the league reset dialog: the message label passed to the window, and the
	/// plate prefab with the anchor it is created under.
	/// </summary>
	[Serializable]
	public class DataPageLeagueResetDialogWindow : CommonDialogSetting
	{
		public UILabel messageText;
		public GameObject leaguePlatePrefab;
		public Transform leaguePlateAnchor;
	}
	[Serializable]
	public class PageLeagueResetDialogWindow : PageBase
	{
		public PageLeagueResetDialogWindow(ManagerPageBase mpb, Transform root) : base(mpb, root){}

		DataPageLeagueResetDialogWindow pageLeagueResetDialogWindow
		{
			get { return cpm.dataPageLeagueResetDialogWindow; }
		}
		/// <summary>
		/// Created on the first open and reused, with its season and title updated on every open.
		/// </summary>
		private LeagueLeaguePlate leaguePlate;

		public override void Start()
		{
			base.Start();
			cpm.dataPageCommon.SystemColliderEnable(true);
		}

		public override void End()
		{
			base.End();
			cpm.dataPageCommon.SystemColliderEnable(false);
		}

		public override void Update()
		{
			base.Update();
			if(isOnChanged && isOn)
			{
			}
			if(isTweensOnChanged && !isTweensOn())
			{
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return (transitMode == TransitMode.Common_LeagueResetDialogWindow);
		}

		/// <summary>
		/// The window is created with only an OK handler (null for "no") and uses messageText as
		/// its body label.
		/// </summary>
		void OpenCommon(uint _seasonId, uint _titleId, bool _isCloseNowPage)
		{
			if(pageLeagueResetDialogWindow.window == null)
				pageLeagueResetDialogWindow.CreateWindow(
					cpm.rootPageLeagueResetDialogWindow,
					cpm.OnClickLeagueResetDialogOK,
					null,
					pageLeagueResetDialogWindow.messageText
				);
			if(leaguePlate == null)
			{
				leaguePlate = ResourceManager.CreateObject<LeagueLeaguePlate>(
					pageLeagueResetDialogWindow.leaguePlatePrefab,
					pageLeagueResetDialogWindow.leaguePlateAnchor
				);
			}
			leaguePlate.SetLeaguePlate(_seasonId, _titleId);
			if(_isCloseNowPage) mpb.sm.GetNowSceneCache().TransitPage(TransitMode.Transit_NONE);

			pageLeagueResetDialogWindow.UpdateUI();

			// Back acts like pressing OK.
			SingleObject<SceneManager>.instance.SetBackKeyCallback((dialog) => SingleObject<CommonManager>.instance.pageManager.OnClickLeagueResetDialogOK());
			mpb.TransitPage(TransitMode.Common_LeagueResetDialogWindow);
		}

		/// <summary>
		/// Uses fixed texts from the language data; the OK callback closes the dialog before
		/// running the caller's callback, and the current page is never closed here.
		/// </summary>
		public void Open(uint _seasonId, uint _titleId, System.Action callback)
		{
			pageLeagueResetDialogWindow.SetState(
				mpb.ed.GetLanguageData("system_875"),
				mpb.ed.GetLanguageData("system_876"),
				mpb.ed.GetLanguageData("common_name_449"),
				closeDialog => { 
					closeDialog.Invoke();
					callback.Invoke();
				},
				true
			);
			OpenCommon(_seasonId, _titleId, false);
		}

		public void Close()
		{
			mpb.TransitPage(TransitMode.Common_In);
		}
	}
	[Serializable]
	public class DataPageLimitedNekobaaDropWindow
	{
		public InfiniteScrollLimitedNekobaaList scrollList;
	}
	/// <summary>
	/// Reward window listing limited drops; the close callback given to Open runs once when the
	/// window closes.
	/// </summary>
	public class PageLimitedNekobaaDropWindow : PageBase
	{
		System.Action closeCallback;

		public PageLimitedNekobaaDropWindow(ManagerPageBase mpb, Transform root) : base(mpb, root){}

		DataPageLimitedNekobaaDropWindow dataPageWindow{get { return cpm.dataPageLimitedNekobaaDropWindow; }}

		public override void Start()
		{
			base.Start();
			cpm.dataPageCommon.SystemColliderEnable(true);
			// Back runs the dialog action first and then closes the window.
			mpb.sm.SetBackKeyCallback((Action dialog) => {
				dialog.Invoke();
				Close();
			});
			// The scroll list is initialized again on every Start, so it reflects the data current
			// at each opening.
			dataPageWindow.scrollList.Initialize(mpb);
		}

		public override void End()
		{
			base.End();
			cpm.dataPageCommon.SystemColliderEnable(false);
		}

		public override void Update()
		{
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return (transitMode == TransitMode.Common_LimitedNekobaaDropWIndow);
		}

		/// <summary>
		/// Plays the select sound, runs and then forgets the stored callback so a second Close
		/// cannot run it again, returns to Common_In and clears the back-key handler.
		/// </summary>
		public void Close()
		{
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
			if(closeCallback != null)
			{
				closeCallback.Invoke();
				closeCallback = null;
			}
			mpb.TransitPage(TransitMode.Common_In);
			mpb.sm.ClearBackKeyCallback();
		}

		public void Open(System.Action closeCallback)
		{
			// Opening plays the special reward sound rather than the select sound.
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SPACIAL_REWARD, SingleObject<ExternalData>.instance.getSEVolume);
			this.closeCallback = closeCallback;
			mpb.TransitPage(TransitMode.Common_LimitedNekobaaDropWIndow);
		}
	}
	/// <summary>
	/// Loading indicator kept on by a timer rather than a fixed transit mode.
	/// </summary>
	[Serializable]
	public class PageLoading : PageBase
	{
		float duration;

		public PageLoading(ManagerPageBase mpb, Transform root) : base(mpb, root){}

		public override void Start()
		{
			base.Start();
			cpm.dataPageCommon.SystemColliderEnable(true);
		}

		public override void End()
		{
			base.End();
			cpm.dataPageCommon.SystemColliderEnable(false);
			duration = 0f;
		}

		public override void Update()
		{
			base.Update();
		}

		/// <summary>
		/// Active while duration is positive, and each call subtracts that frame's deltaTime;
		/// duration 0.5 at about 0.1 s per call stays on for five calls. The countdown advances per
		/// call, not per frame.
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			if(duration > 0f){
				duration -= Time.deltaTime;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Sets the remaining display time in seconds, replacing any time left over.
		/// </summary>
		public void SetDownloadIcon(float time)
		{
			duration = time;
		}

		public void SetDataloadIcon(float time)
		{
			duration = time;
		}
	}
	[Serializable]
	public class DataPageMixFavoriteConfirm : DataPageCharaListConfirm
	{
		/// <summary>
		/// Adds one icon per id to the grid, each with its own texture child. Ids are looked up as
		/// strings in userCharas; a found entry gets a new CharaData carrying only chara_id, and a
		/// missing one is passed to SetEject(false).
		/// </summary>
		protected void CreateIconForGrid(List<ulong> _charaList)
		{
			for(int i = 0; i < _charaList.Count; i++)
			{
				var icon = ResourceManager.CreateObject<UnitIconBase>(unitIconPrefab, grid.transform);
				icon.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, icon.transform);

				var id = _charaList[i].ToString();
				if(ed.userCharas.ContainsKey(id))
				{
					var _charaData = new Net.CharaData();
					_charaData.chara_id = ed.userCharas[id].chara_id;
					icon.EditUnitData(true, true, false, _charaData);
				}
				else
				{
					icon.SetEject(false);
				}
			}
		}
	}
	public class PageMixFavoriteConfirm : PageBase
	{
		public PageMixFavoriteConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root){}

		public DataPageMixFavoriteConfirm pageMixFavoriteConfirm {get { return cpm.dataPageMixFavoriteConfirm; }}

		public override void Start()
		{
			base.Start();
			cpm.dataPageCommon.SystemColliderEnable(true);
		}

		public override void End()
		{
			base.End();
			cpm.dataPageCommon.SystemColliderEnable(false);
		}

		public override void Update()
		{
			base.Update();
			if(isOnChanged && isOn)
			{
			}
			if(isTweensOnChanged && !isTweensOn())
			{
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return (transitMode == TransitMode.Common_MixFavoriteConfirm);
		}

		/// <summary>
		/// One-button confirmation with a character grid; back maps to the wrapped OK callback,
		/// which clears the back-key handler before the caller's code runs.
		/// </summary>
		public void Open(List<ulong> _charas, string _title, string _body, Action<Action> _okCallback)
		{
			Action<Action> okCallback = (Action dialog) => {
				SingleObject<SceneManager>.instance.ClearBackKeyCallback();
				_okCallback.Invoke(dialog);
			};
			SingleObject<SceneManager>.instance.SetBackKeyCallback(okCallback);
			if(pageMixFavoriteConfirm.window == null)
				pageMixFavoriteConfirm.CreateWindow(
					cpm.rootPageMixFavoriteConfirm,
					cpm.OnClickMixFavoriteConfirm
				);
			// Null button text is passed, so the window uses its default OK label; the grid is
			// built against windowBg and then laid out before the transition.
			pageMixFavoriteConfirm.SetState(_title, _body, null, okCallback, false);
			pageMixFavoriteConfirm.Initialize(_charas, pageMixFavoriteConfirm.windowBg);
			pageMixFavoriteConfirm.UpdateUI();
			mpb.TransitPage(TransitMode.Common_MixFavoriteConfirm);
		}
		public void Close()
		{
			mpb.TransitPage(TransitMode.Common_In);
		}
	}
	[Serializable]
	public class DataPageMixRareConfirm : DataPageCharaListConfirm
	{
		/// <summary>
		/// Same as the base creation, but hands back the created window object to the caller.
		/// </summary>
		public CommonDialogBase CreateWindow(Transform root, Action onYesClick, Action onNoClick=null)
		{
			base.CreateWindow(root, onYesClick, onNoClick);
			return windowObject;
		}
	}
	public class PageMixRareConfirm : PageBase
	{
		public PageMixRareConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root){}

		public DataPageMixRareConfirm pageMixRareConfirm {get { return cpm.dataPageMixRareConfirm; }}

		public override void Start()
		{
			base.Start();
			cpm.dataPageCommon.SystemColliderEnable(true);
		}

		public override void End()
		{
			base.End();
			cpm.dataPageCommon.SystemColliderEnable(false);
		}

		public override void Update()
		{
			base.Update();
			if(isOnChanged && isOn)
			{
			}
			if(isTweensOnChanged && !isTweensOn())
			{
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return (transitMode == TransitMode.Common_MixRareConfirm);
		}

		/// <summary>
		/// Two-button confirmation over a character material grid; back maps to the wrapped "no"
		/// callback.
		/// </summary>
		public void Open(List<Net.CharaMaterialData> _charas, string _title, string _body, Action<Action> _yesCallback, Action<Action> _noCallback)
		{
			Action<Action> yesCallback = (Action dialog) => {
				SingleObject<SceneManager>.instance.ClearBackKeyCallback();
				_yesCallback.Invoke(dialog);
			};
			Action<Action> noCallback = (Action dialog) => {
				SingleObject<SceneManager>.instance.ClearBackKeyCallback();
				_noCallback.Invoke(dialog);
			};
			SingleObject<SceneManager>.instance.SetBackKeyCallback(noCallback);
			if(pageMixRareConfirm.window == null)
				pageMixRareConfirm.CreateWindow(
					cpm.rootPageMixRareConfirm,
					cpm.OnClickMixRareConfirmOk,
					cpm.OnClickMixRareConfirmNo
				);
			pageMixRareConfirm.SetState(_title, _body, null, null, yesCallback, noCallback, false);
			pageMixRareConfirm.Initialize(_charas, pageMixRareConfirm.windowBg);
			pageMixRareConfirm.UpdateUI();
			mpb.TransitPage(TransitMode.Common_MixRareConfirm);
		}
		public void Close()
		{
			mpb.TransitPage(TransitMode.Common_In);
		}
	}
	/// <summary>
	/// Inspector data for the multi-select window: its prefab, the tween and the background sprite,
	/// which the page can also replace through its windowBg setter.
	/// </summary>
	[Serializable]
	public class DataPageMultiSelectWindow
	{
		public MultiSelectDialog windowPrefab;
		public Tween pageTween;
		public UISprite windowBg;
	}
	[Serializable]
	public partial class PageMultiSelectWindow : PageBase
	{
		private const int buttonSspanX = 32;
		private MultiSelectDialog windowObject;
		private UISprite originalBg;
		private UISprite titleBg;
		private UILabel headerLabel;
		private UILabel bodyLabel1st;
		private UILabel bodyLabel2nd;
		private CommonButton[] buttons;
		private UILabel yesButtonLabel;
		private UILabel noButtonLabel;
		private Func<int, string, string> updateBody1st;
		private Func<int, string, string> updateBody2nd;
		private bool isNullOrEmptyBody1st;
		private bool isNullOrEmptyBody2nd;
		private int bodyLabel1stOneLineHeight;
		private int bodyLabel2ndOneLineHeight;
		private int bodyLabel1stLineCount;
		private int bodyLabel2ndLineCount;
		private int bodyLabel1stHeight;
		private bool isInitialize;
		public MultiSelectCounter multiSelectCounter;
		/// <summary>
		/// The body texts are produced by the optional formatters below from the current count and
		/// these base strings.
		/// </summary>
		private CommonManager.MultiSelectDialogType dialogType;
		private string headerText = string.Empty;
		private string bodyText1st = string.Empty;
		private string bodyText2nd = string.Empty;
		private string yesButtonLabelText = string.Empty;
		private string noButtonLabelText = string.Empty;
		/// <summary>
		/// Starts at 2 before any other value is set.
		/// </summary>
		private int maxPossibleCnt = 2;
		public PageMultiSelectWindow(ManagerPageBase mpb, Transform root) : base(mpb, root) {}
		private DataPageMultiSelectWindow pageDialogWindow
		{
			get
			{
				return cpm.dataPageMultiSelectWindow;
			}
		}
		private MultiSelectDialog windowPrefab
		{
			get
			{
				return pageDialogWindow.windowPrefab;
			}
		}
		private UISprite windowBg
		{
			get
			{
				return pageDialogWindow.windowBg;
			}
			set
			{
				pageDialogWindow.windowBg = value;
			}
		}

		public int originalWidth { get; protected set; }
		public int originalHeight { get; protected set; }
		/// <summary>
		/// Current selected amount, read straight from the counter.
		/// </summary>
		public int count
		{
			get
			{
				return multiSelectCounter.currentCnt;
			}
		}
		public override void Start()
		{
			base.Start();
			DataPageMultiSelectWindow _pageDialogWindow = pageDialogWindow;
			cpm.dataPageCommon.SystemColliderEnable(true);
		}

		/// <summary>
		/// On the frame the page turns on, UpdateUI is started as a coroutine on cpm. Afterwards
		/// the counter's button and slider flags are checked each frame: the other control is
		/// synced, the body labels are rebuilt and the flag is cleared so each change is handled
		/// once.
		/// </summary>
		public override void Update()
		{
			base.Update();
			if(isOn)
			{
				if(isOnChanged)
				{
					cpm.StartCoroutine(UpdateUI());
				}
				if(multiSelectCounter.isUpdateOnButton)
				{
					multiSelectCounter.UpdateSliderOnButton();
					UpdateBodyLabel();
					multiSelectCounter.isUpdateOnButton = false;
				}
				if(multiSelectCounter.isUpdateOnSlider)
				{
					multiSelectCounter.UpdateCountOnSlider();
					UpdateBodyLabel();
					multiSelectCounter.isUpdateOnSlider = false;
				}
			}
		}

		/// <summary>
		/// Each label is rewritten only when its formatter exists; the formatter gets the current
		/// count and its base text, so a label without one keeps its text.
		/// </summary>
		void UpdateBodyLabel()
		{
			if(updateBody1st != null)
			{
				bodyLabel1st.text = updateBody1st(count, bodyText1st);
			}
			if(updateBody2nd != null)
			{
				bodyLabel2nd.text = updateBody2nd(count, bodyText2nd);
			}
		}
	}
}
