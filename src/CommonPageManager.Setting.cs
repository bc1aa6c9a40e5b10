using System;
using UnityEngine;

public partial class CommonPageManager : ManagerPageBase
{
	// --------------------------------------------------------------------------------
	// 設定画面: sound volumes, notices and story playing (System), the language (Language).
	// Changes apply at once and are kept with OK.
	// --------------------------------------------------------------------------------

	public partial class PageOtherMenuSetting : PageBase
	{
		private bool isLanguageLocked;

		public override void End()
		{
			base.End();
			cpm.dataPageCommon.FooterColliderEnable(false);
		}

		public override void Update()
		{
			base.Update();
			if (isOnChanged && isOn)
			{
				startBgmValue = currentBgmValue = ed.getBgmVolume;
				startSeValue = currentSeValue = ed.getSEVolume;
				startVoiceValue = currentVoiceValue = ed.getVoiceVolume;
				startIsPush = currentIsPush = ed.userInfo.isPush;
				startIsStoryPlay = currentIsStoryPlay = ed.userInfo.isStoryPlay;
				startIsLocalPush = currentIsLocalPush = ed.userInfo.isLocalPush;
				pageOtherMenuSetting.BgmSlider.value = currentBgmValue;
				pageOtherMenuSetting.SeSlider.value = currentSeValue;
				pageOtherMenuSetting.VoiceSlider.value = currentVoiceValue;
				pageOtherMenuSetting.pushSliderButton.Init(currentIsPush);
				UpdateButtons();
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Common_OtherMenuSetting;
		}

		/// <summary>
		/// isLanguage: the language tab is greyed out (not offered, e.g. in battle). The callback
		/// runs after OK has kept the settings.
		/// </summary>
		public void Open(bool isLanguage, bool isCloseNowPage, Action _callback)
		{
			isLanguageLocked = isLanguage;
			callback = _callback;
			if (pageOtherMenuSetting.window == null)
			{
				pageOtherMenuSetting.CreateWindow(cpm.rootPageOtherMenuSetting, cpm.OnClickSettingOk);
			}
			pageOtherMenuSetting.SetState(ed.GetLanguageData(LanguageConfig.SceneLabelContents.OtherMenu_Setting), string.Empty, null, null);
			pageOtherMenuSetting.UpdateUI();
			SingleObject<SceneManager>.instance.SetBackKeyCallback(Decide);
			if (isCloseNowPage)
			{
				mpb.sm.GetNowSceneCache().TransitPage(TransitMode.Transit_NONE);
			}
			mpb.TransitPage(TransitMode.Common_OtherMenuSetting);
		}

		// The sliders change the volumes as they move.
		private void SetVolumeSlider()
		{
			pageOtherMenuSetting.BgmSlider.onChange.Add(new EventDelegate(OnChangeVolume));
			pageOtherMenuSetting.SeSlider.onChange.Add(new EventDelegate(OnChangeVolume));
			pageOtherMenuSetting.VoiceSlider.onChange.Add(new EventDelegate(OnChangeVolume));
		}

		// Only the slider that moved changes its volume: the others keep theirs (a slider set to its kept value
		// moves before the next one is set).
		private void OnChangeVolume()
		{
			UIProgressBar moved = UIProgressBar.current;
			if (moved == pageOtherMenuSetting.BgmSlider)
			{
				currentBgmValue = moved.value;
			}
			else if (moved == pageOtherMenuSetting.SeSlider)
			{
				currentSeValue = moved.value;
			}
			else if (moved == pageOtherMenuSetting.VoiceSlider)
			{
				currentVoiceValue = moved.value;
			}
			ed.SetVolume(currentBgmValue, currentSeValue, currentVoiceValue);
		}

		private void SetSettingWindow()
		{
			pageOtherMenuSetting.SetWindowMode(isLanguageLocked, true);
			pageOtherMenuSetting.SystemObject.SetActive(settingMode == SettingMode.System);
			pageOtherMenuSetting.LanguageObject.SetActive(settingMode == SettingMode.Language);
			pageOtherMenuSetting.systemButton.ChangeGrayOutMode(settingMode == SettingMode.System);
			pageOtherMenuSetting.languageButton.ChangeGrayOutMode(isLanguageLocked || settingMode == SettingMode.Language);
		}

		// The chosen state's button is greyed (selected), the other is pressable.
		private void UpdateButtons()
		{
			DataPageOtherMenuSetting data = pageOtherMenuSetting;
			data.storyPlayOnButton.ChangeGrayOutMode(currentIsStoryPlay);
			data.storyPlayOffButton.ChangeGrayOutMode(!currentIsStoryPlay);
			data.pvpNoticeOnButton.ChangeGrayOutMode(currentIsLocalPush);
			data.pvpNoticeOffButton.ChangeGrayOutMode(!currentIsLocalPush);
		}

		public void ChangeMode(SettingMode mode)
		{
			if (mode == SettingMode.Language && isLanguageLocked)
			{
				return;
			}
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_TAB_CHOICE, ed.getSEVolume);
			settingMode = mode;
			SetSettingWindow();
		}

		// The push switch: its slider button keeps the state and tells the push service.
		public void SetPush()
		{
			pageOtherMenuSetting.pushSliderButton.SetState();
			pageOtherMenuSetting.pushSliderButton.SetButtonBg();
			currentIsPush = pageOtherMenuSetting.pushSliderButton.IsState;
		}

		public void SetStoryPlay(bool on)
		{
			currentIsStoryPlay = on;
			UpdateButtons();
		}

		public void SetLocalPush(bool on)
		{
			currentIsLocalPush = on;
			UpdateButtons();
		}

		// OK (and the back key): keeps what changed, closes, then the caller's callback.
		public void Decide()
		{
			if (isOkClick)
			{
				return;
			}
			isOkClick = true;
			SingleObject<SceneManager>.instance.ClearBackKeyCallback();
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume);
			bool changed = currentBgmValue != startBgmValue || currentSeValue != startSeValue || currentVoiceValue != startVoiceValue
				|| currentIsPush != startIsPush || currentIsStoryPlay != startIsStoryPlay || currentIsLocalPush != startIsLocalPush;
			if (changed)
			{
				ed.userInfo.isStoryPlay = currentIsStoryPlay;
				// Through the PvP reminder's updater, which keeps the setting and drops its pending reminder when off.
				SingleObject<LocalNotificationManager>.instance.SetEnable(LocalNotificationDefine.NotificationCategory.PvPEnagyMax, currentIsLocalPush);
				ed.userInfo.Save();
			}
			mpb.TransitPage(TransitMode.Common_In);
			if (callback != null)
			{
				Action done = callback;
				callback = null;
				done();
			}
		}
	}
}
