/*
 * Builds every page of the common layer in Awake from the serialized roots and data holders,
 * registers itself with the parent CommonManager and starts in Common_None. The dialog buttons
 * play a sound and then pass the answer to the matching data holder or page, together with the
 * action that closes that dialog. The nested data classes hold what pages share: a system collider
 * over the whole screen, the colliders masking the header and footer, the header's player labels
 * and the footer icons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The common layer over every scene (a child of CommonManager): the header and footer (PageIn),
/// the connecting indicator, the common dialogs and the common windows that any scene opens.
/// Its pages are on while their Common_* transit mode is; Common_In closes them all.
/// </summary>
public partial class CommonPageManager : ManagerPageBase
{
	/// <summary>
	/// Each root is handed in Awake to the constructor of the page of the same name, so a page's
	/// objects live under its root.
	/// </summary>
	public Transform rootPageIn;
	public Transform rootPageConnecting;
	public Transform rootPageLoading;
	public Transform rootPageNetworkError;
	public Transform rootPageFrameWindow;
	public Transform rootPageConfirmDialogWindow;
	public Transform rootPageFriendDialogWindow;
	public Transform rootPageCharaListFullDialogWindow;
	public Transform rootPageCharaListConfirm;
	public Transform rootPageLeagueResetDialogWindow;
	public Transform rootPageLimitedNekobaaDropWindow;
	public Transform rootPageMixFavoriteConfirm;
	public Transform rootPageMixRareConfirm;
	public Transform rootPageMultiSelectWindow;
	public Transform rootPageMultiStamp;
	public Transform rootPageOtherMenuHelpDescription;
	public Transform rootPageOtherMenuSetting;
	public Transform rootPageGashaTokkouCharaList;
	public Transform rootPageTokkouCharaStage;
	public Transform rootPageTokkouCharaDetail;
	public Transform rootPageLeagueMatching;

	/// <summary>
	/// Serialized data of the pages; the page classes read them back through the manager, for
	/// example cpm.dataPageFrameWindow.
	/// </summary>
	public DataPageCommon dataPageCommon;
	public DataPageFrameWindow dataPageFrameWindow;
	public DataPageFrameWindow dataPageConfirmDialogWindow;
	public DataPageNetworkError dataPageNetworkError;
	public DataPageFriendDialogWindow dataPageFriendDialogWindow;
	public DataPageCharaListFullDialogWindow dataPageCharaListFullDialogWindow;
	public DataPageCharaListConfirm dataPageCharaListConfirm;
	public DataPageLeagueResetDialogWindow dataPageLeagueResetDialogWindow;
	public DataPageLimitedNekobaaDropWindow dataPageLimitedNekobaaDropWindow;
	public DataPageMixFavoriteConfirm dataPageMixFavoriteConfirm;
	public DataPageMixRareConfirm dataPageMixRareConfirm;
	public DataPageMultiSelectWindow dataPageMultiSelectWindow;
	public DataPageMultiStamp dataPageMultiStamp;
	public DataDescription dataDescription;
	public DataPageOtherMenuSetting dataPageOtherMenuSetting;
	public DataPageGashaTokkouCharaList dataPageGashaTokkouCharaList;
	public DataPageTokkouCharaStage dataPageTokkouCharaStage;
	public DataPageTokkouCharaDetail dataPageTokkouCharaDetail;
	public DataPageLeagueMatching dataPageLeagueMatching;

	/// <summary>
	/// Plain objects created in Awake rather than scene references, so they stay null until Awake
	/// has run.
	/// </summary>
	[HideInInspector] public PageIn pageIn;
	[HideInInspector] public PageConnecting pageConnecting;
	[HideInInspector] public PageLoading pageLoading;
	[HideInInspector] public PageNetworkError pageNetworkError;
	[HideInInspector] public PageFrameWindow pageFrameWindow;
	[HideInInspector] public PageConfirmDialogWindow pageConfirmDialogWindow;
	[HideInInspector] public PageFriendDialogWindow pageFriendDialogWindow;
	[HideInInspector] public PageCharaListFullDialogWindow pageCharaListFullDialogWindow;
	[HideInInspector] public PageCharaListConfirm pageCharaListConfirm;
	[HideInInspector] public PageLeagueResetDialogWindow pageLeagueResetDialogWindow;
	[HideInInspector] public PageLimitedNekobaaDropWindow pageLimitedNekobaaDropWindow;
	[HideInInspector] public PageMixFavoriteConfirm pageMixFavoriteConfirm;
	[HideInInspector] public PageMixRareConfirm pageMixRareConfirm;
	[HideInInspector] public PageMultiSelectWindow pageMultiSelectWindow;
	[HideInInspector] public PageMultiStamp pageMultiStamp;
	[HideInInspector] public PageOtherMenuHelpDescription pageOtherMenuHelpDescription;
	[HideInInspector] public PageOtherMenuSetting pageOtherMenuSetting;
	[HideInInspector] public PageGashaTokkouCharaList pageGashaTokkouCharaList;
	[HideInInspector] public PageTokkouCharaStage pageTokkouCharaStage;
	[HideInInspector] public PageTokkouCharaDetail pageTokkouCharaDetail;
	[HideInInspector] public PageLeagueMatching pageLeagueMatching;

	public override void Awake()
	{
		base.Awake();
		// The pages reach this layer through CommonManager.pageManager from their constructors on.
		GetComponentInParent<CommonManager>().pageManager = this;
		// Each page gets this manager and its root; the field keeps the page so the button
		// handlers below can reach it directly.
		pages.AddPage(pageIn = new PageIn(this, rootPageIn));
		pages.AddPage(pageConnecting = new PageConnecting(this, rootPageConnecting));
		pages.AddPage(pageLoading = new PageLoading(this, rootPageLoading));
		pages.AddPage(pageNetworkError = new PageNetworkError(this, rootPageNetworkError));
		pages.AddPage(pageFrameWindow = new PageFrameWindow(this, rootPageFrameWindow));
		pages.AddPage(pageConfirmDialogWindow = new PageConfirmDialogWindow(this, rootPageConfirmDialogWindow));
		pages.AddPage(pageFriendDialogWindow = new PageFriendDialogWindow(this, rootPageFriendDialogWindow));
		pages.AddPage(pageCharaListFullDialogWindow = new PageCharaListFullDialogWindow(this, rootPageCharaListFullDialogWindow));
		pages.AddPage(pageCharaListConfirm = new PageCharaListConfirm(this, rootPageCharaListConfirm));
		pages.AddPage(pageLeagueResetDialogWindow = new PageLeagueResetDialogWindow(this, rootPageLeagueResetDialogWindow));
		pages.AddPage(pageLimitedNekobaaDropWindow = new PageLimitedNekobaaDropWindow(this, rootPageLimitedNekobaaDropWindow));
		pages.AddPage(pageMixFavoriteConfirm = new PageMixFavoriteConfirm(this, rootPageMixFavoriteConfirm));
		pages.AddPage(pageMixRareConfirm = new PageMixRareConfirm(this, rootPageMixRareConfirm));
		pages.AddPage(pageMultiSelectWindow = new PageMultiSelectWindow(this, rootPageMultiSelectWindow));
		pages.AddPage(pageMultiStamp = new PageMultiStamp(this, rootPageMultiStamp));
		pages.AddPage(pageOtherMenuHelpDescription = new PageOtherMenuHelpDescription(this, rootPageOtherMenuHelpDescription));
		pages.AddPage(pageOtherMenuSetting = new PageOtherMenuSetting(this, rootPageOtherMenuSetting));
		pages.AddPage(pageGashaTokkouCharaList = new PageGashaTokkouCharaList(this, rootPageGashaTokkouCharaList));
		pages.AddPage(pageTokkouCharaStage = new PageTokkouCharaStage(this, rootPageTokkouCharaStage));
		pages.AddPage(pageTokkouCharaDetail = new PageTokkouCharaDetail(this, rootPageTokkouCharaDetail));
		pages.AddPage(pageLeagueMatching = new PageLeagueMatching(this, rootPageLeagueMatching));
		// Nothing common is open; the header shows when the scene uses it.
		TransitPage(TransitMode.Common_None);
		// isReady turns true only after all pages are added and the first transit has run.
		isReady = true;
	}

	private void PlaySE(AudioManager.SE_Type type)
	{
		// Every button sound of this layer is played at ed.getSEVolume.
		SingleObject<AudioManager>.instance.SE_UI_play(type, ed.getSEVolume);
	}

	// ---- buttons of the common dialogs ----

	public void OnClickFrameWindowYes()
	{
		PlaySE(AudioManager.SE_Type.SE_SELECT);
		// The answer goes with cm.CloseDialog as the action that closes the dialog.
		dataPageFrameWindow.Answer(true, cm.CloseDialog);
	}

	public void OnClickFrameWindowNo()
	{
		// No plays the cancel sound, Yes the select sound; the dialogs below follow the same
		// split.
		PlaySE(AudioManager.SE_Type.SE_CANCEL_AUDIO);
		dataPageFrameWindow.Answer(false, cm.CloseDialog);
	}

	public void OnClickConfirmDialogWindow()
	{
		PlaySE(AudioManager.SE_Type.SE_SELECT);
		// Clears the back key callback Open set, so the back key cannot answer the notice a second
		// time after the button did.
		SingleObject<SceneManager>.instance.ClearBackKeyCallback();
		dataPageConfirmDialogWindow.Answer(true, cm.CloseDialog);
	}

	// The network error's retry: back to connecting and the failed request again; without a retry
	// the game restarts from the boot.
	public void OnClickErrorWindow()
	{
		PlaySE(AudioManager.SE_Type.SE_SELECT);
		// The callback is taken and cleared before it runs, so a request that fails again during
		// the retry can set a new callback without it being wiped afterwards.
		Action retry = dataPageNetworkError.retryCallback;
		dataPageNetworkError.retryCallback = null;
		if (retry == null)
		{
			// The dialog is closed before the boot scene loads at Boot_Top.
			cm.CloseDialog();
			sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
			return;
		}
		pageNetworkError.Retry();
		retry();
	}

	public void OnClickFriendDialogYes()
	{
		PlaySE(AudioManager.SE_Type.SE_SELECT);
		// The friend dialog closes through its own page's Close, not through cm.CloseDialog.
		dataPageFriendDialogWindow.Answer(true, pageFriendDialogWindow.Close);
	}

	public void OnClickFriendDialogNo()
	{
		PlaySE(AudioManager.SE_Type.SE_CANCEL_AUDIO);
		sm.ClearBackKeyCallback();
		dataPageFriendDialogWindow.Answer(false, pageFriendDialogWindow.Close);
	}

	public void OnClickLeagueResetDialogOK()
	{
		PlaySE(AudioManager.SE_Type.SE_SELECT);
		sm.ClearBackKeyCallback();
		dataPageLeagueResetDialogWindow.Answer(true, pageLeagueResetDialogWindow.Close);
	}

	public void OnClickMixFavoriteConfirm()
	{
		PlaySE(AudioManager.SE_Type.SE_SELECT);
		// The favourite materials notice has only this answer; the rare materials dialog below has
		// yes and no.
		dataPageMixFavoriteConfirm.Answer(true, pageMixFavoriteConfirm.Close);
	}

	public void OnClickMixRareConfirmOk()
	{
		PlaySE(AudioManager.SE_Type.SE_SELECT);
		dataPageMixRareConfirm.Answer(true, pageMixRareConfirm.Close);
	}

	public void OnClickMixRareConfirmNo()
	{
		PlaySE(AudioManager.SE_Type.SE_CANCEL_AUDIO);
		dataPageMixRareConfirm.Answer(false, pageMixRareConfirm.Close);
	}

	public void OnClickCharaListConfirmOk()
	{
		PlaySE(AudioManager.SE_Type.SE_SELECT);
		// The page's Answer clears the back key callback itself and leaves closing the page to the
		// caller.
		pageCharaListConfirm.Answer(true);
	}

	public void OnClickCharaListConfirmNo()
	{
		PlaySE(AudioManager.SE_Type.SE_CANCEL_AUDIO);
		pageCharaListConfirm.Answer(false);
	}

	public void OnClickLimitedNekobaaDropWindowClose()
	{
		// Closes without a sound, unlike the other close buttons here.
		pageLimitedNekobaaDropWindow.Close();
	}

	public void OnClickHelpDescriptionClose()
	{
		PlaySE(AudioManager.SE_Type.SE_SELECT);
		pageOtherMenuHelpDescription.Close();
	}

	public void OnClickTokkouCharaListClose()
	{
		PlaySE(AudioManager.SE_Type.SE_SELECT);
		pageGashaTokkouCharaList.Close();
	}

	public void OnClickTokkouCharaStageClose()
	{
		PlaySE(AudioManager.SE_Type.SE_SELECT);
		pageTokkouCharaStage.Close();
	}

	public void OnClickTokkouCharaDetailClose()
	{
		PlaySE(AudioManager.SE_Type.SE_SELECT);
		pageTokkouCharaDetail.Close();
	}

	public void OnClickLeagueMatchingCancel()
	{
		// Does nothing while the own team's intro is still initializing or when no cancel callback
		// was given; otherwise it plays the cancel sound and calls back.
		pageLeagueMatching.Cancel();
	}

	// ---- multi stamp ----

	public void OpenMultiStampMenu()
	{
		// The multi stamp menu is opened and closed through cm, not through a transit of this
		// layer.
		cm.OpenMultiStampMenu();
	}

	public void OnClickMultiStampMenuClose()
	{
		cm.CloseMultiStampMenu();
	}

	// ---- settings ----

	public void OnClickSettingSystem()
	{
		// Switches the settings page between its System and Language modes.
		pageOtherMenuSetting.ChangeMode(PageOtherMenuSetting.SettingMode.System);
	}

	public void OnClickSettingLanguage()
	{
		pageOtherMenuSetting.ChangeMode(PageOtherMenuSetting.SettingMode.Language);
	}

	/// <summary>
	/// Each button forwards a single setting to the settings page; nothing else in this layer keeps
	/// the values.
	/// </summary>
	public void OnClickSettingPush() { pageOtherMenuSetting.SetPush(); }
	public void OnClickSettingStoryPlayOn() { pageOtherMenuSetting.SetStoryPlay(true); }
	public void OnClickSettingStoryPlayOff() { pageOtherMenuSetting.SetStoryPlay(false); }
	public void OnClickSettingPvpNoticeOn() { pageOtherMenuSetting.SetLocalPush(true); }
	public void OnClickSettingPvpNoticeOff() { pageOtherMenuSetting.SetLocalPush(false); }

	public void OnClickSettingOk()
	{
		// OK hands over to the page's Decide.
		pageOtherMenuSetting.Decide();
	}

	// --------------------------------------------------------------------------------
	// 共通部分: header, footer and the masks over them.
	// --------------------------------------------------------------------------------

	[Serializable]
	public class DataPageCommon
	{
		// Covers the whole screen while a dialog, a transit or a request must not be touched through.
		public BoxCollider systemCollider;
		/// <summary>
		/// Both masks are switched together by FooterColliderEnable; SetFooterColliderOnly switches
		/// the footer's alone.
		/// </summary>
		public BoxCollider headerCollider;
		public BoxCollider footerCollider;
		public DataCommonHeader header;
		public DataCommonFooter footer;
		// How long WaitCollider blocks touches (against repeated taps).
		public float waitColliderTime = 0.3f;

		public void SystemColliderEnable(bool enable)
		{
			systemCollider.enabled = enable;
		}

		// Masks the header and the footer, so only the page in between can be touched.
		public void FooterColliderEnable(bool enable)
		{
			headerCollider.enabled = enable;
			footerCollider.enabled = enable;
		}

		// The same masks for pages drawn by their own camera (battle result), which the UI
		// camera's mask does not cover.
		public void FooterColliderEnableWithoutUICamera(bool enable)
		{
			// Toggles the same header and footer colliders as FooterColliderEnable.
			FooterColliderEnable(enable);
		}

		public void SetFooterColliderOnly(bool enable)
		{
			// Leaves the header collider as it is.
			footerCollider.enabled = enable;
		}

		public IEnumerator WaitCollider()
		{
			// Has to be run as a coroutine; with the default 0.3 the whole screen ignores touches
			// for 0.3 seconds, then the system collider is switched off.
			systemCollider.enabled = true;
			yield return new WaitForSeconds(waitColliderTime);
			systemCollider.enabled = false;
		}
	}

	[Serializable]
	public class DataCommonHeader
	{
		public UILabel playerNameLabel;
		public UILabel playerRankLabel;
		public HeaderStaminaInfo staminaInfo;
		public SceneLabelContents sceneLabelContents;
		public CommonTips commonTips;

		// A scene's new transit mode: what its help button does, its title and its tips.
		public void SetTransitMode(ExternalData ed, TransitMode mode)
		{
			// The mode's help parameters are stored on ed, where the header's help button reads
			// them; the scene title and the tips follow the same mode.
			ed._transitParamHelp = ed.GetTransitModeParamData(mode);
			sceneLabelContents.SetSceneLabel(mode);
			commonTips.SetTipsValue(mode);
		}

		// The player's name, rank and stamina as the status has them now.
		public void Refresh(ExternalData ed)
		{
			// Without player data the status is null and the name label is left empty, while the
			// rank and stamina are still shown.
			Net.UserStatusData status = ed.userInfo.playerData == null ? null : ed.userInfo.playerData.u_status;
			playerNameLabel.text = status == null ? string.Empty : status.player_name;
			playerRankLabel.text = ed.getPlayerRank.ToString();
			staminaInfo.Show();
		}
	}

	[Serializable]
	public class DataCommonFooter
	{
		// The footer buttons' icons, in FooterType order.
		public UISprite[] icons = new UISprite[0];

		/// <summary>
		/// Mid grey at full alpha, so a greyed icon stays opaque.
		/// </summary>
		private static readonly Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);

		// Lights the icons whose flag is set and greys the others (a tutorial's focus).
		public void SetIconColorEach(List<bool> lit)
		{
			for (int i = 0; i < icons.Length; i++)
			{
				// Indices past the end of lit are greyed: with five icons and lit = [true, false],
				// icon 0 is white and icons 1 to 4 are grey.
				icons[i].color = i < lit.Count && lit[i] ? Color.white : disabledColor;
			}
		}

		public void SetIconEnabled(bool enable)
		{
			for (int i = 0; i < icons.Length; i++)
			{
				// Unlike SetIconColorEach, all icons get the same colour.
				icons[i].color = enable ? Color.white : disabledColor;
			}
		}
	}
}
