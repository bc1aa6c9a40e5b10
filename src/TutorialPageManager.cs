/*
 * Drives the tutorial overlay and the description, news and achievement pop-ups. Start waits for
 * scene initialisation, registers the pages and settles on Tutorial_None. Each TutorialData step
 * pushes mask, focus, collider and cursor to TutorialManager, and a navigator message is shown on
 * alternating sides once the current scene's pages are in. Descriptions and news open through
 * eligibility checks plus per-mode lists of shown ids. Queued achievement telops are released one
 * at a time from Update when nothing blocks them.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class TutorialPageManager : ManagerPageBase
{
	public TutorialPageManager.DataPageAchievementRewardConfirm dataPageAchievementRewardConfirm;
	public TutorialPageManager.DataPageAchievementTelop dataPageAchievementTelop;
	public TutorialPageManager.DataPageBeginnerAchievement dataPageBeginnerAchievement;
	public TutorialPageManager.DataPageBeginnerDescription dataPageBeginnerDescription;
	public TutorialPageManager.DataDescriptionCommon dataDescriptionCommon;
	public TutorialPageManager.DataPageDescription dataPageDescription;
	public const float TUTORIAL_MESSAGE_HEIGHT = 300f;
	/// <summary>
	/// Enabled only while a TouchEvent step waits for a tap.
	/// </summary>
	public BoxCollider touchEventCollider;
	/// <summary>
	/// Blocks input while a navigator message is being set up or a step is advancing;
	/// SetTouchEventCollider turns it off.
	/// </summary>
	public BoxCollider touchMaskCollider;
	public Transform rootPageNaviCharaMessageLeft;
	public Transform rootPageNaviCharaMessageRight;
	public Transform rootPageDescriptionDisplay;
	public Transform rootPageBeginnerAchievement;
	public Transform rootPageBeginnerDescription;
	public Transform rootPageAchievementTelop;
	public Transform rootPageAchievementRewardConfirm;
	public TutorialPageManager.PageNaviCharaMessageLeft pageNaviCharaMessageLeft;
	public TutorialPageManager.PageNaviCharaMessageRight pageNaviCharaMessageRight;
	public TutorialPageManager.PageDescriptionDisplay pageDescriptionDisplay;
	public TutorialPageManager.PageBeginnerAchievement pageBeginnerAchievement;
	public TutorialPageManager.PageBeginnerDescription pageBeginnerDescription;
	public TutorialPageManager.PageAchievementTelop pageAchievementTelop;
	public TutorialPageManager.PageAchievementRewardConfirm pageAchievementRewardConfirm;
	/// <summary>
	/// Guards OpenNaviMessageWindowCoroutine, so a second run exits at once while one is in
	/// progress.
	/// </summary>
	protected bool isRunning;
	public TutorialPageManager.DataTutorialCommon dataTutorialCommon;
	/// <summary>
	/// Progress for the rank category last opened by OpenRankAchievementWindow or refreshed by
	/// OpenNextRankAchievement. The achievement pages read it.
	/// </summary>
	public ExternalData.AchievementProgress rankAchievementProgress;
	private int achievementRank;
	[HideInInspector]
	public string sceneString;
	private List<System.Action> achievementListInitEvents;
	/// <summary>
	/// One-shot action, run and cleared on the next description close click.
	/// </summary>
	public System.Action closeButtonCallBack;
	
	[HideInInspector]
	public List<Net.AchievementKeyData> reserveAchievementTelop = new List<Net.AchievementKeyData>();
	public TutorialPageManager.PreviousInfo previousNews = new TutorialPageManager.PreviousInfo();
	public TutorialPageManager.PreviousInfo previousDescription = new TutorialPageManager.PreviousInfo();
	/// <summary>
	/// Applies one step's overlay: optional device-specific focus values, then mask, focus, extra
	/// focus list, event collider and cursor, each created or destroyed by its flag. Footer icon
	/// colours come last. Horizontal positions go through SetTutorialPivot so edge-pivoted values
	/// follow the screen width.
	/// </summary>
	private void SetTutorialData(TutorialManager _tm, TutorialData _tutorialData)
	{
		// When the step has device-specific focus values and SetCanvasBounds reports that device,
		// they overwrite the normal values on the TutorialData object itself, so later uses of
		// that object see them too.
		if (_tutorialData.isFocus_iPadPro3rd != 0 && SingleObject<SetCanvasBounds>.instance.IsIpadPro3rd())
		{
			_tutorialData.focusPosX = _tutorialData.focusPosX_iPadPro3rd;
			_tutorialData.focusPosY = _tutorialData.focusPosY_iPadPro3rd;
			_tutorialData.focusWidth = _tutorialData.focusWidth_iPadPro3rd;
			_tutorialData.focusHeight = _tutorialData.focusHeight_iPadPro3rd;
		}
		if (_tutorialData.isMask != 0)
		{
			_tm.maskAlpha = _tutorialData.focusMaskAlpha;
			float maskX = this.SetTutorialPivot(_tutorialData.focusPosX, (TutorialDataAsset.FocusPivot)_tutorialData.focusPivot);
			_tm.SetMask(this.contents, new Rect(maskX, _tutorialData.focusPosY, _tutorialData.focusWidth, _tutorialData.focusHeight), _tutorialData.focusMaskAlpha);
		}
		else
		{
			_tm.DestroyMask();
		}
		// The old focus is always destroyed before a new one is set.
		_tm.DestroyFocus();
		if (_tutorialData.isFocus != 0)
		{
			_tm.offset = 35f;
			float focusX = this.SetTutorialPivot(_tutorialData.focusPosX, (TutorialDataAsset.FocusPivot)_tutorialData.focusPivot);
			_tm.SetFocus(this.contents, new Rect(focusX, _tutorialData.focusPosY, _tutorialData.focusWidth, _tutorialData.focusHeight), 0);
		}
		// Extra focus areas from the step's list are added on top, each with its own emphasis.
		foreach (FocusDataParam focusData in _tutorialData.focusList)
		{
			_tm.SetFocus(this.contents, focusData.GetRect(), focusData.emphasis);
		}
		// Only FocusEvent steps get a collider over the focus rectangle; all other categories have
		// it removed.
		if (_tutorialData.category == (int)TutorialDataAsset.Categorys.FocusEvent)
		{
			float colliderX = this.SetTutorialPivot(_tutorialData.focusPosX, (TutorialDataAsset.FocusPivot)_tutorialData.focusPivot);
			_tm.SetCollider(this.contents, new Rect(colliderX, _tutorialData.focusPosY, _tutorialData.focusWidth, _tutorialData.focusHeight));
		}
		else
		{
			_tm.DestroyCollider();
		}
		if (_tutorialData.isCursor != 0)
		{
			// The cursor moves 40 units along the direction given by the step's cursor position.
			_tm.movingRangeX = 40f * TutorialDataAsset.CursorDirectionX(_tutorialData.cursorPos);
			_tm.movingRangeY = 40f * TutorialDataAsset.CursorDirectionY(_tutorialData.cursorPos);
			float from = this.SetTutorialPivot(_tutorialData.cursorFromX, (TutorialDataAsset.FocusPivot)_tutorialData.focusPivot);
			float to = this.SetTutorialPivot(_tutorialData.cursorToX, (TutorialDataAsset.FocusPivot)_tutorialData.focusPivot);
			_tm.SetCursor(this.contents, new Vector2(from, _tutorialData.cursorFromY), new Vector2(to, _tutorialData.cursorToY), TutorialDataAsset.CursorRotation(_tutorialData.cursorPos));
		}
		else
		{
			_tm.DestroyCursor();
		}
		if (SingleObject<CommonManager>.isInstance)
		{
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.footer.SetIconColorEach(_tutorialData.footerIcon);
		}
	}
	/// <summary>
	/// Converts an x measured from a screen edge into centre-based coordinates. The aspect is the
	/// larger of the real and virtual aspects, and half width is virtual height × aspect / 2. With
	/// a virtual height of 640 and an aspect of 2, half width is 640, so a Left x of 100 becomes
	/// -540. Other pivots return x unchanged.
	/// </summary>
	private float SetTutorialPivot(float tutorialX, TutorialDataAsset.FocusPivot pivot)
	{
		float aspect = Mathf.Max((float)Screen.width / Screen.height, SystemConfig.virtualScreenWidth / SystemConfig.virtualScreenHeight);
		float result = tutorialX;
		float halfWidth = SystemConfig.virtualScreenHeight * aspect / 2f;
		switch (pivot)
		{
		case TutorialDataAsset.FocusPivot.Left:
			result = -halfWidth + tutorialX;
			break;
		case TutorialDataAsset.FocusPivot.Right:
			result = halfWidth + tutorialX;
			break;
		}
		return result;
	}
	/// <summary>
	/// Runs as a coroutine. It waits for SceneManager, disables both colliders, registers the
	/// pages, removes the debug progress label and settles on Tutorial_None before setting isReady.
	/// </summary>
	private System.Collections.IEnumerator Start()
	{
		while (!SceneManager.isInitialize)
		{
			yield return null;
		}
		this.touchEventCollider.enabled = false;
		this.touchMaskCollider.enabled = false;
		this.isRunning = false;
		this.pages.AddPage(this.pageNaviCharaMessageLeft = new TutorialPageManager.PageNaviCharaMessageLeft(this, this.rootPageNaviCharaMessageLeft));
		this.pages.AddPage(this.pageNaviCharaMessageRight = new TutorialPageManager.PageNaviCharaMessageRight(this, this.rootPageNaviCharaMessageRight));
		this.pages.AddPage(this.pageDescriptionDisplay = new TutorialPageManager.PageDescriptionDisplay(this, this.rootPageDescriptionDisplay));
		this.pages.AddPage(this.pageBeginnerAchievement = new TutorialPageManager.PageBeginnerAchievement(this, this.rootPageBeginnerAchievement));
		this.pages.AddPage(this.pageBeginnerDescription = new TutorialPageManager.PageBeginnerDescription(this, this.rootPageBeginnerDescription));
		this.pages.AddPage(this.pageAchievementTelop = new TutorialPageManager.PageAchievementTelop(this, this.rootPageAchievementTelop));
		this.pages.AddPage(this.pageAchievementRewardConfirm = new TutorialPageManager.PageAchievementRewardConfirm(this, this.rootPageAchievementRewardConfirm));
		if (this.dataTutorialCommon.debugTutorialProgress)
		{
			Object.DestroyObject(this.dataTutorialCommon.debugTutorialProgress.gameObject);
			this.dataTutorialCommon.debugTutorialProgress = null;
		}
		this.TransitPage(TransitMode.Tutorial_None);
		this.isReady = true;
		yield break;
	}
	/// <summary>
	/// Used when a step has no navigator message: applies the step for any of the three entries,
	/// closes the navigator window and sets the colliders.
	/// </summary>
	public void OpenNaviTutorialData(TransitParam _transitParam, TutorialData _tutorialData)
	{
		switch ((TutorialDataAsset.TutorialNaviEntry)_tutorialData.naviEntry)
		{
		case TutorialDataAsset.TutorialNaviEntry.Top:
			this.SetTutorialData(this.tutorial, _tutorialData);
			break;
		case TutorialDataAsset.TutorialNaviEntry.Center:
			this.SetTutorialData(this.tutorial, _tutorialData);
			break;
		case TutorialDataAsset.TutorialNaviEntry.Bottom:
			this.SetTutorialData(this.tutorial, _tutorialData);
			break;
		}
		this.CloseNaviWindow();
		this.SetTouchEventCollider(_tutorialData);
	}
	/// <summary>
	/// Alternates sides: when the left window is showing, the right one opens, and when the right
	/// is showing, the left opens. From any other mode the left one opens.
	/// </summary>
	private void SetNaviMessage(TutorialManager _tutorial, TutorialData _tutorialData)
	{
		switch (this.transitMode)
		{
		case TransitMode.Tutorial_NaviMessageLeft:
			this.pageNaviCharaMessageRight.Open();
			this.dataTutorialCommon.naviMessageWindowRight.SetNaviMessage(_tutorial, _tutorialData);
			break;
		case TransitMode.Tutorial_NaviMessageRight:
			this.pageNaviCharaMessageLeft.Open();
			this.dataTutorialCommon.naviMessageWindowLeft.SetNaviMessage(_tutorial, _tutorialData);
			break;
		default:
			this.pageNaviCharaMessageLeft.Open();
			this.dataTutorialCommon.naviMessageWindowLeft.SetNaviMessage(_tutorial, _tutorialData);
			break;
		}
		this.SetTutorialProgressText();
	}
	/// <summary>
	/// Steps missing an image, a name or message text skip the window entirely. Otherwise the
	/// current side closes, the TutorialManager overlay is destroyed, input is masked, and the
	/// coroutine shows the new message.
	/// </summary>
	public void OpenNaviMessageWindow(TransitParam _transitParam, TutorialData _tutorialData)
	{
		this.touchMaskCollider.enabled = true;
		if (string.IsNullOrEmpty(_tutorialData.navigateImage) || string.IsNullOrEmpty(_tutorialData.naviNameLangId) || string.IsNullOrEmpty(_tutorialData.navigateLangId))
		{
			this.OpenNaviTutorialData(_transitParam, _tutorialData);
			return;
		}
		switch (this.transitMode)
		{
		case TransitMode.Tutorial_NaviMessageLeft:
			this.pageNaviCharaMessageRight.Close();
			this.tutorial.Destroy();
			break;
		case TransitMode.Tutorial_NaviMessageRight:
			this.pageNaviCharaMessageLeft.Close();
			this.tutorial.Destroy();
			break;
		default:
			this.pageNaviCharaMessageLeft.Close();
			this.tutorial.Destroy();
			break;
		}
		if (SingleObject<CommonManager>.isInstance)
		{
			SingleObject<CommonManager>.instance.SetTransitMaskCollider(true);
		}
		this.touchEventCollider.enabled = false;
		base.StartCoroutine(this.OpenNaviMessageWindowCoroutine(_transitParam, _tutorialData));
	}
	/// <summary>
	/// Waits half a second of real time with the footer icons disabled, then until the current
	/// scene manager exists and all its pages are in. It places both windows at y 300, 0 or -300 by
	/// entry, shows the message and waits for the navigator tweens. Finally it sets the colliders
	/// and lifts the transit mask.
	/// </summary>
	public System.Collections.IEnumerator OpenNaviMessageWindowCoroutine(TransitParam _transitParam, TutorialData _tutorialData)
	{
		if (this.isRunning)
		{
			yield break;
		}
		this.isRunning = true;
		// Uses real time, so the delay still passes when the time scale is 0.
		float startTime = Time.realtimeSinceStartup + 0.5f;
		SingleObject<CommonManager>.instance.pageManager.dataPageCommon.footer.SetIconEnabled(false);
		while (startTime > Time.realtimeSinceStartup)
		{
			yield return null;
		}
		ManagerPageBase nowManager = SingleObject<SceneManager>.instance.GetNowSceneCache();
		while (nowManager == null)
		{
			nowManager = SingleObject<SceneManager>.instance.GetNowSceneCache();
			yield return null;
		}
		while (!nowManager.IsAllPageIn())
		{
			yield return null;
		}
		SingleObject<CommonManager>.instance.pageManager.dataPageCommon.footer.SetIconEnabled(true);
		switch ((TutorialDataAsset.TutorialNaviEntry)_tutorialData.naviEntry)
		{
		case TutorialDataAsset.TutorialNaviEntry.Top:
			this.dataTutorialCommon.naviMessageWindowLeft.transform.localPosition = new Vector3(0f, 300f);
			this.dataTutorialCommon.naviMessageWindowRight.transform.localPosition = new Vector3(0f, 300f);
			this.SetNaviMessage(this.tutorial, _tutorialData);
			break;
		case TutorialDataAsset.TutorialNaviEntry.Center:
			this.dataTutorialCommon.naviMessageWindowLeft.transform.localPosition = new Vector3(0f, 0f);
			this.dataTutorialCommon.naviMessageWindowRight.transform.localPosition = new Vector3(0f, 0f);
			this.SetNaviMessage(this.tutorial, _tutorialData);
			break;
		case TutorialDataAsset.TutorialNaviEntry.Bottom:
			this.dataTutorialCommon.naviMessageWindowLeft.transform.localPosition = new Vector3(0f, -300f);
			this.dataTutorialCommon.naviMessageWindowRight.transform.localPosition = new Vector3(0f, -300f);
			this.SetNaviMessage(this.tutorial, _tutorialData);
			break;
		}
		while (this.isTweenActive())
		{
			yield return null;
		}
		this.SetTouchEventCollider(_tutorialData);
		if (SingleObject<CommonManager>.isInstance)
		{
			SingleObject<CommonManager>.instance.SetTransitMaskCollider(false);
		}
		this.isRunning = false;
		yield break;
	}
	/// <summary>
	/// Lifts the input mask. The event collider is on only for TouchEvent steps; Wait and every
	/// other category leave it off. Then the step's overlay is applied.
	/// </summary>
	public void SetTouchEventCollider(TutorialData _tutorialData)
	{
		this.touchMaskCollider.enabled = false;
		if (_tutorialData.category == (int)TutorialDataAsset.Categorys.Wait)
		{
			this.touchEventCollider.enabled = false;
		}
		else
		{
			this.touchEventCollider.enabled = (_tutorialData.category == (int)TutorialDataAsset.Categorys.TouchEvent);
		}
		this.SetTutorialData(this.tutorial, _tutorialData);
		this.SetTutorialProgressText();
	}
	public void SetTutorialProgressText()
	{
	}
	/// <summary>
	/// A description can show only if it matches the mode and is enabled, passes its day limit
	/// (which may store a date when _isSave is true), and stays under its play count unless
	/// _isInfinite. It must also fit the rom region, be open in ExternalData, pass the sub-state
	/// and version checks, and not target the league scene during a season change.
	/// </summary>
	public static bool IsOpenDescriptionState2(DescriptionDisplayData data, TransitMode _mode, bool isOpen, bool _isInfinite, bool _isSave = true)
	{
		ExternalData ed = SingleObject<ExternalData>.instance;
		if (data.isTransitMode(_mode) && data.enabled)
		{
			int playDescriptionCount = ed.userInfo.GetPlayDescriptionCount(data.id);
			bool isShowOnce = data.count == 0;
			// count 0 means show once. So count 3 with 3 plays is refused, and count 0 with 1 play
			// is refused.
			bool hasCountLimit = data.count > 0;
			if (data.dayLimit > 0 && !ed.userInfo.UpdatePlayDescriptionDate(data.id, data.dayLimit, data.dayofweek, _isSave))
			{
				return false;
			}
			if (!_isInfinite)
			{
				if (hasCountLimit && playDescriptionCount >= data.count)
				{
					return false;
				}
				if (isShowOnce && playDescriptionCount >= 1)
				{
					return false;
				}
			}
			// Country 1 shows only on a Japan rom, country 2 only elsewhere; other values have no
			// region limit.
			switch (data.country)
			{
			case 1:
				if (!SystemConfig.isJapanRom)
				{
					return false;
				}
				break;
			case 2:
				if (SystemConfig.isJapanRom)
				{
					return false;
				}
				break;
			}
			if (!ed.IsDescriptionOpen(data.id))
			{
				return false;
			}
			Net.RtPvP2Data selectedLeaguePlayerLeagueData = ed.selectedLeaguePlayerLeagueData;
			uint titlePoint = 0u;
			if (selectedLeaguePlayerLeagueData != null)
			{
				titlePoint = selectedLeaguePlayerLeagueData.title_pt;
			}
			if (!data.IsSubState(ed.getPlayerRank, ed.GetLeagueTitleID(titlePoint), (int)ed.selectedSeasonType, isOpen, _isInfinite))
			{
				return false;
			}
			string version = VersionInfo.Load().Version;
			if (!VersionUtility.CompareTo(data.appVersion, version, 3))
			{
				return false;
			}
			string transitParamScene = ed.transitParamScene;
			if (transitParamScene != null)
			{
				if (transitParamScene == "SceneLeague" && ed.isChangeLeagueSeason)
				{
					return false;
				}
			}
			return true;
		}
		return false;
	}
	/// <summary>
	/// Same checks with _isInfinite false, so play counts always apply.
	/// </summary>
	private bool IsOpenDescriptionState(DescriptionDisplayData _data, TransitMode _mode, bool _isOpen, bool _isSave = true)
	{
		return TutorialPageManager.IsOpenDescriptionState2(_data, _mode, _isOpen, false, _isSave);
	}
	/// <summary>
	/// True when any enabled description could show for _mode. It passes isOpen false and _isSave
	/// true, so the day limit check may store a date.
	/// </summary>
	public bool IsOpenDescription(TransitMode _mode)
	{
		using (List<DescriptionDisplayData>.Enumerator enumerator = this.ed.getEnableDescriptionDisplayDataList.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				DescriptionDisplayData data = enumerator.Current;
				if (this.IsOpenDescriptionState(data, _mode, false, true))
				{
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Opens the first eligible description for the destination mode that has not already been
	/// shown during this mode, and records its id. Returns false when there is none, and always
	/// when the destination is Home_Home.
	/// </summary>
	public bool OpenDescriptionWindow(TransitParam _transitParam)
	{
		DescriptionDisplayData descriptionDisplayData = null;
		this.previousDescription.CheckTransitAndClear((TransitMode)_transitParam.to);
		using (List<DescriptionDisplayData>.Enumerator enumerator = this.ed.getEnableDescriptionDisplayDataList.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				DescriptionDisplayData data = enumerator.Current;
				if (_transitParam.to == (uint)TransitMode.Home_Home)
				{
					continue;
				}
				if (this.IsOpenDescriptionState(data, (TransitMode)_transitParam.to, true, true))
				{
					if (this.previousDescription.noList.Contains(data.id))
					{
						continue;
					}
					this.previousDescription.noList.Add(data.id);
					descriptionDisplayData = data;
					break;
				}
			}
		}
		if (descriptionDisplayData == null)
		{
			return false;
		}
		this.pageDescriptionDisplay.Open(descriptionDisplayData);
		return true;
	}
	/// <summary>
	/// A news item can show when the mode has a news id, the item exists, its play count is under
	/// its count (count 0 meaning once), and ExternalData reports it open.
	/// </summary>
	private bool IsOpenNewsState(Net.NewsData data, TransitMode _mode)
	{
		if (this.ed.GetNewsId((uint)_mode) > 0 && data != null)
		{
			int playNewsCount = this.ed.userInfo.GetPlayNewsCount(data.news_id);
			bool isShowOnce = data.count == 0;
			bool hasCountLimit = data.count > 0;
			if (hasCountLimit && playNewsCount >= data.count)
			{
				return false;
			}
			if (isShowOnce && playNewsCount >= 1)
			{
				return false;
			}
			if (!this.ed.IsNewsOpen(data.news_id))
			{
				return false;
			}
			return true;
		}
		return false;
	}
	/// <summary>
	/// Opens the destination's news in the appeal web view, at most once per visit to that mode.
	/// </summary>
	public bool OpenNewsWindow(TransitParam _transitParam)
	{
		Net.NewsData openedNews = null;
		this.previousNews.CheckTransitAndClear((TransitMode)_transitParam.to);
		Net.NewsData newsData = this.ed.GetNewsData(_transitParam.to);
		// Short-circuit order matters. newsData.news_id is read only after IsOpenNewsState has
		// confirmed it is non-null.
		if (this.IsOpenNewsState(newsData, (TransitMode)_transitParam.to) && !this.previousNews.noList.Contains((int)newsData.news_id))
		{
			this.previousNews.noList.Add((int)newsData.news_id);
			openedNews = newsData;
		}
		if (openedNews == null)
		{
			return false;
		}
		SingleObject<WebViewManager>.instance.wvpm.OpenNewsAppealWebview(openedNews.news_id);
		return true;
	}
	/// <summary>
	/// True when every enabled description for the current mode is in playDescriptionNo, and also
	/// when none match.
	/// </summary>
	public bool isNowPlayDescriptionNo
	{
		get
		{
			using (List<DescriptionDisplayData>.Enumerator enumerator = this.ed.getEnableDescriptionDisplayDataList.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					DescriptionDisplayData data = enumerator.Current;
					if (data.isTransitMode((TransitMode)this.ed.transitParam.to))
					{
						if (!this.ed.userInfo.playDescriptionNo.Contains(data.id))
						{
							return false;
						}
					}
				}
			}
			return true;
		}
	}
	/// <summary>
	/// Same test as OpenNowNewsWindow, without clearing or recording shown ids.
	/// </summary>
	public bool IsOpenNowNewsWindow()
	{
		Net.NewsData newsData = this.ed.GetNewsData(this.ed.transitParam.to);
		return this.IsOpenNewsState(newsData, (TransitMode)this.ed.transitParam.to) && !this.previousNews.noList.Contains((int)newsData.news_id);
	}
	/// <summary>
	/// Like OpenNewsWindow for the current mode, using the detail web view. When nothing opens, the
	/// next queued pop-up action is dequeued instead.
	/// </summary>
	public void OpenNowNewsWindow()
	{
		Net.NewsData openedNews = null;
		this.previousNews.CheckTransitAndClear((TransitMode)this.ed.transitParam.to);
		Net.NewsData newsData = this.ed.GetNewsData(this.ed.transitParam.to);
		if (this.IsOpenNewsState(newsData, (TransitMode)this.ed.transitParam.to) && !this.previousNews.noList.Contains((int)newsData.news_id))
		{
			this.previousNews.noList.Add((int)newsData.news_id);
			openedNews = newsData;
		}
		if (openedNews == null)
		{
			this.um.DequeuePOPUP_Action();
			return;
		}
		SingleObject<WebViewManager>.instance.wvpm.OpenNewsDetailWebview(openedNews.news_id);
	}
	/// <summary>
	/// Checks descriptions with a subState other than 7 for the current mode. It does not store
	/// day-limit dates and does not consult previousDescription.
	/// </summary>
	public bool IsOpenNowDescriptionWindow()
	{
		using (List<DescriptionDisplayData>.Enumerator enumerator = this.ed.getEnableDescriptionDisplayDataList.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				DescriptionDisplayData data = enumerator.Current;
				if (data.subState != 7 && this.IsOpenDescriptionState(data, (TransitMode)this.ed.transitParam.to, true, false))
				{
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Opens the first eligible description for the current mode, skipping subState 7 and ids
	/// already shown. When none is found, the next queued pop-up action is dequeued.
	/// </summary>
	public void OpenNowDescriptionWindow()
	{
		DescriptionDisplayData descriptionDisplayData = null;
		this.previousDescription.CheckTransitAndClear((TransitMode)this.ed.transitParam.to);
		using (List<DescriptionDisplayData>.Enumerator enumerator = this.ed.getEnableDescriptionDisplayDataList.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				DescriptionDisplayData data = enumerator.Current;
				if (data.subState == 7)
				{
					continue;
				}
				if (this.IsOpenDescriptionState(data, (TransitMode)this.ed.transitParam.to, true, true))
				{
					if (this.previousDescription.noList.Contains(data.id))
					{
						continue;
					}
					this.previousDescription.noList.Add(data.id);
					descriptionDisplayData = data;
					break;
				}
			}
		}
		if (descriptionDisplayData == null)
		{
			this.um.DequeuePOPUP_Action();
			return;
		}
		this.pageDescriptionDisplay.Open(descriptionDisplayData);
	}
	/// <summary>
	/// Mirror of OpenNowDescriptionWindow that considers only entries with subState 7.
	/// </summary>
	public void OpenNowDailyOnceDescriptionWindow()
	{
		DescriptionDisplayData descriptionDisplayData = null;
		this.previousDescription.CheckTransitAndClear((TransitMode)this.ed.transitParam.to);
		using (List<DescriptionDisplayData>.Enumerator enumerator = this.ed.getEnableDescriptionDisplayDataList.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				DescriptionDisplayData data = enumerator.Current;
				if (data.subState != 7)
				{
					continue;
				}
				if (this.IsOpenDescriptionState(data, (TransitMode)this.ed.transitParam.to, true, true))
				{
					if (this.previousDescription.noList.Contains(data.id))
					{
						continue;
					}
					this.previousDescription.noList.Add(data.id);
					descriptionDisplayData = data;
					break;
				}
			}
		}
		if (descriptionDisplayData == null)
		{
			this.um.DequeuePOPUP_Action();
			return;
		}
		this.pageDescriptionDisplay.Open(descriptionDisplayData);
	}
	/// <summary>
	/// Opens the first description that lists _mode, with none of the eligibility checks.
	/// </summary>
	public bool OpenDescriptionWindow(TransitMode _mode)
	{
		DescriptionDisplayData descriptionDisplayData = this.ed.descriptionDisplayDataList.Find((DescriptionDisplayData data) => data.pageData.transitModeList.Contains(_mode));
		if (descriptionDisplayData == null)
		{
			return false;
		}
		this.pageDescriptionDisplay.Open(descriptionDisplayData);
		return true;
	}
	/// <summary>
	/// Opens a description by id, also without eligibility checks.
	/// </summary>
	public bool OpenDescriptionWindow(int descriptionId)
	{
		DescriptionDisplayData descriptionDisplayData = this.ed.descriptionDisplayDataList.Find((DescriptionDisplayData data) => data.id == descriptionId);
		if (descriptionDisplayData == null)
		{
			return false;
		}
		this.pageDescriptionDisplay.Open(descriptionDisplayData);
		return true;
	}
	public void OpenHelpWindow(HelpSubDirectory _helpSubDirectory)
	{
		this.pageDescriptionDisplay.OpenHelpDialog(_helpSubDirectory);
	}
	public void OpenCustomMessage(string _title, string _text)
	{
		this.pageDescriptionDisplay.OpenCustomMessage(_title, _text);
	}
	public void OpenExceedLimitWindow(string _title, string _text)
	{
		this.pageDescriptionDisplay.OpenExceedLimit(_title, _text);
	}
	public void OpenLotteryWindow(string _text)
	{
		this.pageDescriptionDisplay.OpenLotteryWindow(_text);
	}
	public void ClearPreviousDescriptionNo()
	{
		this.previousDescription.noList.Clear();
	}
	/// <summary>
	/// Refreshes the achievement list, and only on an OK response runs _callback and loads the
	/// achievements scene at its top menu.
	/// </summary>
	public void OpenAchievementTopPage(System.Action _callback = null)
	{
		this.nm.AchievementList(delegate(Net.CommonData res)
		{
			if (NetworkManager.IsConflictResponseOk((StatusCode)res.status_code))
			{
				if (_callback != null)
				{
					_callback();
				}
				this.sm.LoadScene(SceneList.SceneAchievements, TransitMode.Achievements_PageTopMenu, false, false, null);
			}
		});
	}
	/// <summary>
	/// Does nothing while a transit web view is open. Otherwise it reads progress for the category
	/// and stores a blank achievement of that category for the pages. Progress now ≤ 1 in state 1
	/// shows the category's description with two buttons. now equal to max opens the description
	/// page without rewards, and anything else opens the achievement page with rewards.
	/// </summary>
	public void OpenRankAchievementWindow(int _achievemtCategory)
	{
		if (!SingleObject<WebViewManager>.isInstance)
		{
			return;
		}
		if (SingleObject<WebViewManager>.instance.wvpm == null)
		{
			return;
		}
		if (SingleObject<WebViewManager>.instance.wvpm.isOpenTransitWebview)
		{
			return;
		}
		this.achievementRank = _achievemtCategory;
		this.rankAchievementProgress = this.ed.getAchievementProgress(this.achievementRank);
		this.dataPageBeginnerAchievement.achievementData = new ShinobiAchievementsData();
		this.dataPageBeginnerAchievement.achievementData.category = _achievemtCategory;
		if (this.rankAchievementProgress.now <= 1 && this.rankAchievementProgress.state == 1)
		{
			string achievementDescriptionId = this.ed.GetAchievementDescriptionId(_achievemtCategory);
			this.pageBeginnerDescription.OpenAchievementDescription(achievementDescriptionId, 2);
		}
		else if (this.rankAchievementProgress.now == this.rankAchievementProgress.max)
		{
			this.pageBeginnerDescription.OpenRankAchievement(false);
		}
		else
		{
			this.pageBeginnerAchievement.OpenRankAchievement(true);
		}
	}
	public void OpenRankAllAchievementWindow(int _achievemtCategory)
	{
		this.achievementRank = _achievemtCategory;
		this.dataPageBeginnerAchievement.achievementData = new ShinobiAchievementsData();
		this.dataPageBeginnerAchievement.achievementData.category = _achievemtCategory;
		string achievementDescriptionId = this.ed.GetAchievementDescriptionId(_achievemtCategory);
		this.pageBeginnerDescription.OpenAchievementDescription(achievementDescriptionId, 2);
	}
	public bool OpenAchievementDescription(int descriptionId)
	{
		DescriptionDisplayData descriptionDisplayData = this.ed.descriptionDisplayDataList.Find((DescriptionDisplayData data) => data.id == descriptionId);
		if (descriptionDisplayData == null)
		{
			return false;
		}
		this.pageBeginnerDescription.OpenAchievementDescription(descriptionDisplayData, 2);
		return true;
	}
	public void OpenAchievementWindow(ShinobiAchievementsData achievementData, Net.AchievementKeyData keyData, bool isRewardEnable = false)
	{
		this.pageBeginnerAchievement.OpenAchievement(achievementData, keyData, isRewardEnable);
	}
	public override void Awake()
	{
		base.Awake();
	}
	/// <summary>
	/// Tries on every frame to release one queued achievement telop.
	/// </summary>
	protected override void Update()
	{
		base.Update();
		this.OpenAchievementTelop();
	}
	public void CloseNaviWindow()
	{
		this.TransitPage(TransitMode.Tutorial_None);
	}
	/// <summary>
	/// Ignored until both navigator windows have finished tweening in, and while a network error
	/// dialog is open. Otherwise it masks input, advances to the next local tutorial step and plays
	/// it.
	/// </summary>
	public void OnClickTouchEvent()
	{
		if (!this.isTouchEvent())
		{
			return;
		}
		if (this.cm.isOpenNetworkErrorDialog)
		{
			return;
		}
		SingleObject<TutorialManager>.instance.tpm.touchMaskCollider.enabled = true;
		SingleObject<TutorialManager>.instance.tpm.ed.NextLocalTutorial();
		SingleObject<TutorialManager>.instance.PlayTutorialEvent(false);
	}
	/// <summary>
	/// True when neither navigator window is active or either one's tween is running. The navigator
	/// coroutine waits while this holds.
	/// </summary>
	public bool isTweenActive()
	{
		return !this.rootPageNaviCharaMessageLeft.gameObject.activeSelf && !this.rootPageNaviCharaMessageRight.gameObject.activeSelf || 
			this.rootPageNaviCharaMessageLeft.GetComponent<Tween>().IsActive || 
			this.rootPageNaviCharaMessageRight.GetComponent<Tween>().IsActive;
	}
	/// <summary>
	/// True when each navigator window is either inactive or at tween phase 1 or more.
	/// </summary>
	public bool isTouchEvent()
	{
		return (!this.rootPageNaviCharaMessageLeft.gameObject.activeSelf || this.rootPageNaviCharaMessageLeft.GetComponent<Tween>().getPhase >= 1f) && (!this.rootPageNaviCharaMessageRight.gameObject.activeSelf || this.rootPageNaviCharaMessageRight.GetComponent<Tween>().getPhase >= 1f);
	}
	/// <summary>
	/// While the display is open, plays the cancel sound and then closes on the last page or goes
	/// to the next page otherwise. The pending closeButtonCallBack runs once whether or not the
	/// display was open.
	/// </summary>
	public void OnClickDescriptionEvent()
	{
		if (this.isOpenDescriptionDisplay)
		{
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
			if (this.pageDescriptionDisplay.isDescriptionEnd())
			{
				this.pageDescriptionDisplay.Close();
				base.StartCoroutine(this.CloseDescriptionEvent());
			}
			else
			{
				this.pageDescriptionDisplay.NextDescriptionPage();
			}
		}
		if (this.closeButtonCallBack != null)
		{
			this.closeButtonCallBack();
			this.closeButtonCallBack = null;
		}
	}
	/// <summary>
	/// Waits for the close tween to reach phase 0 and for the page to report closed, then lifts the
	/// mask. Lottery results are first confirmed with the server and the local win data reset;
	/// other kinds go straight on.
	/// </summary>
	public System.Collections.IEnumerator CloseDescriptionEvent()
	{
		Tween tweenDescriptionDisplay = this.rootPageDescriptionDisplay.GetComponent<Tween>();
		if (tweenDescriptionDisplay)
		{
			while (tweenDescriptionDisplay.getPhase > 0f)
			{
				yield return null;
			}
		}
		while (this.pageDescriptionDisplay.isOpenDescription)
		{
			yield return null;
		}
		this.touchMaskCollider.enabled = false;
		SingleObject<TutorialManager>.instance.DestroyMask();
		switch (this.pageDescriptionDisplay.getDisplayKind)
		{
		default:
			this.CheckDrawDescriptionPage();
			break;
		case TutorialPageManager.PageDescriptionBase.DisplayKind.LotteryTicket:
			this.nm.LotteryWinConfirm(this.ed.getLotteryId, delegate(Net.CommonData res)
			{
				if (NetworkManager.IsConflictResponseOk((StatusCode)res.status_code))
				{
					this.ed.ResetPlayerLotteryWinData();
					this.CheckDrawDescriptionPage();
				}
			});
			break;
		}
		yield break;
	}
	/// <summary>
	/// Outside Home, TutorialManager plays the next description event. On Home, the next eligible
	/// description is opened directly, or the pop-up queue advances.
	/// </summary>
	private void CheckDrawDescriptionPage()
	{
		if ((TransitMode)this.ed.transitParam.to != TransitMode.Home_Home)
		{
			SingleObject<TutorialManager>.instance.PlayDescriptionDisplayEvent();
		}
		else
		{
			this.OpenNowDescriptionWindow();
		}
	}
	public void OnClickDescriptionPrevious()
	{
		this.pageDescriptionDisplay.PreviousDescriptionPage();
	}
	public void OnClickDescriptionNext()
	{
		this.pageDescriptionDisplay.NextDescriptionPage();
	}
	public bool isOpenDescriptionDisplay
	{
		get
		{
			return this.transitMode == TransitMode.Tutorial_DescriptionDisplay;
		}
	}
	/// <summary>
	/// Closes every tutorial page and returns true only if the description display was open.
	/// </summary>
	public bool CheckOpenDescriptionDisplay()
	{
		if (this.isOpenDescriptionDisplay)
		{
			this.AllClose();
			return true;
		}
		return false;
	}
	public bool IsOpenAchievementPage()
	{
		return this.transitMode == TransitMode.Tutorial_BeginnerDescription || this.transitMode == TransitMode.Tutorial_BeginnerAchievement;
	}
	public bool IsOpenAchievementRewardConfirm()
	{
		return this.transitMode == TransitMode.Tutorial_AchievementRewardConfirm;
	}
	/// <summary>
	/// For an achievement whose category is not 1, closing from the description page first
	/// refreshes and loads the achievements scene, while the achievement page simply closes.
	/// Otherwise, including when achievementData is null, the page closes and the home button is
	/// refreshed. State 3 then claims the reward before opening the next rank achievement; state 1
	/// opens it directly.
	/// </summary>
	public void OnClickRankAchievementClose()
	{
		TutorialPageManager.PageBeginnerDescription beginnerAchievementPage = this.GetBeginnerAchievementPage();
		if (this.dataPageBeginnerAchievement.achievementData != null && this.dataPageBeginnerAchievement.achievementData.category != 1)
		{
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
			if (beginnerAchievementPage == this.pageBeginnerDescription)
			{
				this.OpenAchievementTopPage(delegate
				{
					if (beginnerAchievementPage != null)
					{
						beginnerAchievementPage.Close();
					}
				});
			}
			else if (beginnerAchievementPage != null)
			{
				beginnerAchievementPage.Close();
			}
			return;
		}
		// State 3 plays the select sound; any other state plays the cancel sound.
		if (this.rankAchievementProgress != null && this.rankAchievementProgress.state == 3)
		{
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		}
		else
		{
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
		}
		if (beginnerAchievementPage != null)
		{
			beginnerAchievementPage.Close();
		}
		HomeManager homeManager = (HomeManager)this.sm.GetSceneCache(SceneList.SceneHome);
		if (homeManager != null)
		{
			homeManager.UpdateHomeBeginnerAchievementButton(this.rankAchievementProgress);
		}
		if (this.rankAchievementProgress != null)
		{
			if (this.rankAchievementProgress.state == 3)
			{
				this.ed.GetClearAchievementReward(this.rankAchievementProgress.id, delegate
				{
					this.OpenNextRankAchievement();
					if (homeManager != null)
					{
						homeManager.UpdateHomeBeginnerAchievementButton(homeManager.ed.getAchievementProgress(1));
						homeManager.UpdateHomePresentBoxButton();
					}
				});
			}
			else if (this.rankAchievementProgress.state == 1)
			{
				this.OpenNextRankAchievement();
			}
		}
	}
	public void OnClickAchievementRewardConfirm()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		this.pageAchievementRewardConfirm.Close();
	}
	/// <summary>
	/// Refreshes the list and re-reads progress. At now == max it opens the description page
	/// without rewards and closes the home beginner popup if it is open. If no definition was found
	/// and the league tutorial battle is incomplete, a dialog offers the league. Otherwise the
	/// achievement page opens with rewards and the home popup updates. If nothing opened, the
	/// system collider is turned off.
	/// </summary>
	public void OpenNextRankAchievement()
	{
		this.nm.AchievementList(delegate(Net.CommonData res)
		{
			if (NetworkManager.IsConflictResponseOk((StatusCode)res.status_code))
			{
				this.rankAchievementProgress = this.ed.getAchievementProgress(this.achievementRank);
				if (this.rankAchievementProgress == null)
				{
					return;
				}
				bool isOpened;
				HomeManager homeManager = (HomeManager)this.sm.GetSceneCache(SceneList.SceneHome);
				if (this.rankAchievementProgress.now == this.rankAchievementProgress.max)
				{
					isOpened = this.pageBeginnerDescription.OpenRankAchievement(false);
					if (homeManager != null && this.ed.beginnerPopupState == ExternalData.AchievementPopupState.opened)
					{
						homeManager.beginnerAchievementsPopup.Close();
					}
					if (!isOpened && !this.ed.isCompleteLeagueTutorialBattle)
					{
						this.cm.OpenCommonExDialog(CommonManager.CommonDialogType.BeginnerAchievementComplete, delegate(System.Action closeDialogYes)
						{
							closeDialogYes();
							this.um.OnClickLeague();
						}, delegate(System.Action closeDialogNo)
						{
							closeDialogNo();
						}, new object[0]);
						return;
					}
				}
				else
				{
					isOpened = this.pageBeginnerAchievement.OpenRankAchievement(true);
					if (homeManager != null)
					{
						homeManager.UpdateBeginnerAchievementPopup(this.rankAchievementProgress);
					}
				}
				if (!isOpened)
				{
					this.cm.pageManager.dataPageCommon.SystemColliderEnable(false);
				}
			}
		});
	}
	/// <summary>
	/// Closes the page, drops its close callback so it never fires, and passes the page's Close to
	/// DequeuePOPUP_Action.
	/// </summary>
	public void OnClickBeginnerAchievementCancel()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
		TutorialPageManager.PageBeginnerDescription beginnerAchievementPage = this.GetBeginnerAchievementPage();
		if (beginnerAchievementPage != null)
		{
			beginnerAchievementPage.Close();
			beginnerAchievementPage.ClearCloseCallback();
			this.um.DequeuePOPUP_Action(new System.Action(beginnerAchievementPage.Close));
		}
	}
	/// <summary>
	/// Closes the page and loads the scene stored in sceneString.
	/// </summary>
	public void OnClickBeginnerAchievementJump()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		TutorialPageManager.PageBeginnerDescription beginnerAchievementPage = this.GetBeginnerAchievementPage();
		if (beginnerAchievementPage != null)
		{
			beginnerAchievementPage.Close();
		}
		this.um.LoadSceneFromString(this.sceneString);
	}
	/// <summary>
	/// With no achievement data it only closes. Otherwise it finds the user record for the stored
	/// key by id and daily date (the record must exist) and requests that reward. On success it
	/// shows the confirm dialog for a category other than 1 or closes for category 1, then runs the
	/// init events.
	/// </summary>
	public void OnClickAchievementReceive()
	{
		if (this.dataPageBeginnerAchievement.achievementData == null)
		{
			TutorialPageManager.PageBeginnerDescription beginnerAchievementPage = this.GetBeginnerAchievementPage();
			if (beginnerAchievementPage != null)
			{
				beginnerAchievementPage.Close();
			}
			return;
		}
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		List<Net.AchievementKeyData> keyList = new List<Net.AchievementKeyData>();
		Net.AchievementData achievementData = this.ed.u_achievementList.Find((Net.AchievementData data) => data.achievement_id == this.dataPageBeginnerAchievement.achievementKeyData.achievement_id && data.daily_date == this.dataPageBeginnerAchievement.achievementKeyData.daily_date);
		keyList.Add(new Net.AchievementKeyData(achievementData.achievement_id, achievementData.daily_date));
		Dictionary<string, Dictionary<string, Net.AchievementKeyData>> param = this.ed.ConvertAchievementKeyListToDictionary(keyList);
		this.nm.AchievementGet(param, delegate(Net.CommonData getRes)
		{
			if (NetworkManager.IsConflictResponseOk((StatusCode)getRes.status_code))
			{
				TutorialPageManager.PageBeginnerDescription beginnerAchievementPage = this.GetBeginnerAchievementPage();
				if (beginnerAchievementPage != null)
				{
					if (this.dataPageBeginnerAchievement.achievementData.category != 1)
					{
						// The message is the reward lines followed by a language entry, and the
						// icons come from the page's received rewards.
						this.pageAchievementRewardConfirm.Open(beginnerAchievementPage.rewardString + this.ed.GetLanguageData("system_564"), beginnerAchievementPage.receiveRewards, null);
					}
					else
					{
						beginnerAchievementPage.Close();
					}
					this.InvokeAchievemenListInitEvent();
				}
			}
		});
	}
	/// <summary>
	/// Adding an action that is already registered has no effect.
	/// </summary>
	public void AddAchievemenListInitEvent(System.Action action)
	{
		if (this.achievementListInitEvents == null)
		{
			this.achievementListInitEvents = new List<System.Action>();
		}
		if (this.achievementListInitEvents.Contains(action))
		{
			return;
		}
		this.achievementListInitEvents.Add(action);
	}
	public void RemoveAchievemenListInitEvent(System.Action action)
	{
		if (this.achievementListInitEvents == null)
		{
			return;
		}
		if (!this.achievementListInitEvents.Contains(action))
		{
			return;
		}
		this.achievementListInitEvents.Remove(action);
	}
	/// <summary>
	/// Runs each registered action in registration order.
	/// </summary>
	public void InvokeAchievemenListInitEvent()
	{
		if (this.achievementListInitEvents == null)
		{
			return;
		}
		foreach (System.Action initEvent in this.achievementListInitEvents)
		{
			initEvent();
		}
	}
	public void PlayStampSE()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_LOGIN_MARK, SingleObject<ExternalData>.instance.getSEVolume, false);
	}
	/// <summary>
	/// Returns whichever beginner page is on, preferring the description page; null when neither is
	/// on.
	/// </summary>
	public TutorialPageManager.PageBeginnerDescription GetBeginnerAchievementPage()
	{
		if (this.pageBeginnerDescription.isOn)
		{
			return this.pageBeginnerDescription;
		}
		if (this.pageBeginnerAchievement.isOn)
		{
			return this.pageBeginnerAchievement;
		}
		return null;
	}
	/// <summary>
	/// Leaves the queue untouched while any gate fails: modes before Home_Home, an open dialog,
	/// telops disabled, any tutorial page on or tweening, and the listed scenes and modes. A
	/// current scene that is not fully in, or a running fade, also holds it. Then it drops entries
	/// whose reward was received and shows one item.
	/// </summary>
	public void OpenAchievementTelop()
	{
		if (this.reserveAchievementTelop.Count == 0)
		{
			return;
		}
		if (this.ed.transitParam.to < (uint)TransitMode.Home_Home)
		{
			return;
		}
		if (this.cm.isOpenCommonDialogOpen)
		{
			return;
		}
		if (this.ed.isDisableTelop)
		{
			return;
		}
		if (this.pageAchievementTelop.isOn || this.pageAchievementTelop.isTweensOn())
		{
			return;
		}
		if (this.pageDescriptionDisplay.isOn || this.pageDescriptionDisplay.isTweensOn())
		{
			return;
		}
		if (this.pageBeginnerAchievement.isOn || this.pageBeginnerAchievement.isTweensOn())
		{
			return;
		}
		if (this.pageBeginnerDescription.isOn || this.pageBeginnerDescription.isTweensOn())
		{
			return;
		}
		if (this.ed.transitParam.scene == EnumExtensions.ToStringFromEnum(SceneList.SceneGachaResult))
		{
			return;
		}
		if (this.ed.transitParam.scene == EnumExtensions.ToStringFromEnum(SceneList.SceneGashaView))
		{
			return;
		}
		if (this.ed.transitParam.scene == EnumExtensions.ToStringFromEnum(SceneList.SceneBattle))
		{
			return;
		}
		if (this.ed.transitParam.scene == EnumExtensions.ToStringFromEnum(SceneList.SceneBattleLoader))
		{
			return;
		}
		if (this.ed.transitParam.scene == EnumExtensions.ToStringFromEnum(SceneList.SceneStoryPlayer))
		{
			return;
		}
		if (this.ed.transitParam.scene == EnumExtensions.ToStringFromEnum(SceneList.SceneAchievements))
		{
			return;
		}
		if (this.ed.transitParam.scene == EnumExtensions.ToStringFromEnum(SceneList.SceneSkillViewer))
		{
			return;
		}
		if (this.ed.transitParam.to == (uint)TransitMode.Mix_Top)
		{
			return;
		}
		if (this.ed.transitParam.to == (uint)TransitMode.Mix_RareConfirm)
		{
			return;
		}
		if (this.ed.transitParam.to == (uint)TransitMode.Mix_FavoriteConfirm)
		{
			return;
		}
		if (this.ed.transitParam.to == (uint)TransitMode.Evolve_Top)
		{
			return;
		}
		if (this.ed.transitParam.to == (uint)TransitMode.Evolve_RareConfirm)
		{
			return;
		}
		if (this.ed.transitParam.to == (uint)TransitMode.Friend_MultiTop)
		{
			return;
		}
		if (this.ed.transitParam.to == (uint)TransitMode.Arena_Result)
		{
			return;
		}
		if (this.ed.transitParam.to == (uint)TransitMode.League_Matching)
		{
			return;
		}
		if (this.ed.transitParam.to == (uint)TransitMode.League_MatchingFriendBattle)
		{
			return;
		}
		if (this.ed.transitParam.to == (uint)TransitMode.Tutorial_DescriptionDisplay)
		{
			return;
		}
		if (this.ed.transitParam.to == (uint)TransitMode.Tutorial_AchievementTelop)
		{
			return;
		}
		ManagerPageBase nowSceneCache = SingleObject<SceneManager>.instance.GetNowSceneCache();
		if (nowSceneCache == null)
		{
			return;
		}
		if (!nowSceneCache.IsAllPageIn())
		{
			return;
		}
		if (this.cm.systemFade.InOperation())
		{
			return;
		}
		// Iterates backwards so RemoveAt does not shift entries not yet visited.
		for (int i = this.reserveAchievementTelop.Count - 1; i >= 0; i--)
		{
			if (this.ed.IsReceiveAchievement(this.reserveAchievementTelop[i]))
			{
				this.reserveAchievementTelop.RemoveAt(i);
			}
		}
		if (this.reserveAchievementTelop.Count == 0)
		{
			return;
		}
		// A category 1 head opens the beginner achievement page and is removed, unless the scene
		// is battle result, unit detail or league result or beginner achievement is disabled. In
		// those cases the head stays queued and the first later entry of another category is shown
		// as a telop instead. Any other head is shown and removed.
		ShinobiAchievementsData shinobiAchievementsData = this.ed.achievementsDataList.Find((ShinobiAchievementsData data) => data.id == this.reserveAchievementTelop[0].achievement_id);
		if (shinobiAchievementsData.category == 1)
		{
			if (this.ed.transitParam.scene != SceneList.SceneBattleResult.ToString())
			{
				if (this.ed.transitParam.scene != SceneList.SceneUnitDetail.ToString())
				{
					if (this.ed.transitParam.scene != SceneList.SceneLeagueResult.ToString() && !this.ed.isDisableBeginnerAchievement)
					{
						this.um.OpenBeginnerAchievement();
						this.reserveAchievementTelop.RemoveAt(0);
						return;
					}
				}
			}
			int j = 1;
			while (j < this.reserveAchievementTelop.Count)
			{
				ShinobiAchievementsData laterAchievementsData = this.ed.achievementsDataList.Find((ShinobiAchievementsData data) => data.id == this.reserveAchievementTelop[j].achievement_id);
				if (laterAchievementsData.category != 1)
				{
					this.pageAchievementTelop.Open(this.reserveAchievementTelop[j]);
					this.reserveAchievementTelop.RemoveAt(j);
					break;
				}
				j++;
			}
		}
		else
		{
			this.pageAchievementTelop.Open(this.reserveAchievementTelop[0]);
			this.reserveAchievementTelop.RemoveAt(0);
		}
	}
	/// <summary>
	/// Appends the keys as they are, duplicates included.
	/// </summary>
	public void AddAchievementTelop(List<Net.AchievementKeyData> openList)
	{
		this.reserveAchievementTelop.AddRange(openList);
	}
	/// <summary>
	/// True when any page other than the navigator pages is on.
	/// </summary>
	public bool isOn()
	{
		return this.pageAchievementTelop.isOn || this.pageDescriptionDisplay.isOn || this.pageBeginnerAchievement.isOn || this.pageBeginnerDescription.isOn || this.pageAchievementRewardConfirm.isOn;
	}
	public void AllClose()
	{
		if (this.pageAchievementTelop.isOn)
		{
			this.pageAchievementTelop.Close();
		}
		if (this.pageDescriptionDisplay.isOn)
		{
			this.pageDescriptionDisplay.Close();
		}
		if (this.pageBeginnerAchievement.isOn)
		{
			this.pageBeginnerAchievement.Close();
		}
		if (this.pageBeginnerDescription.isOn)
		{
			this.pageBeginnerDescription.Close();
		}
		if (this.pageAchievementRewardConfirm.isOn)
		{
			this.pageAchievementRewardConfirm.Close();
		}
	}
	/// <summary>
	/// Clears the close link on whichever description-type pages are on.
	/// </summary>
	public void ResetCloseLink()
	{
		if (this.pageDescriptionDisplay.isOn)
		{
			this.pageDescriptionDisplay.ResetCloseLink();
		}
		if (this.pageBeginnerAchievement.isOn)
		{
			this.pageBeginnerAchievement.ResetCloseLink();
		}
		if (this.pageBeginnerDescription.isOn)
		{
			this.pageBeginnerDescription.ResetCloseLink();
		}
	}
	/// <summary>
	/// Close link of the first page that is on, checked in the order display, achievement,
	/// description; empty when none is on.
	/// </summary>
	public string GetCloseLinkString()
	{
		string result = string.Empty;
		if (this.pageDescriptionDisplay.isOn)
		{
			result = this.pageDescriptionDisplay.closeLink;
		}
		else if (this.pageBeginnerAchievement.isOn)
		{
			result = this.pageBeginnerAchievement.closeLink;
		}
		else if (this.pageBeginnerDescription.isOn)
		{
			result = this.pageBeginnerDescription.closeLink;
		}
		return result;
	}
}
