using System.Collections;
using UnityEngine;

/// <summary>
/// The title screen (scene SceneTitle), which the boot opens after login and data and the game goes
/// back to after a lost league match: the title banners, and a tap that goes on into the game.
/// </summary>
public class TitlePageManager : ScenePageManagerBase
{
	public class PageTitle : PageBase
	{
		public PageTitle(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
			TitleBannerRollListAdviser banners = ((TitlePageManager)mpb).bannerRollListAdviser;
			BannerDownloader downloader = SingleObject<BannerDownloader>.instance;
			// The banner strip lays out the downloaded banners when it starts.
			downloader.LoadAllTitleBanners(() => banners.gameObject.SetActive(true), () => downloader.RetryDownload(1f));
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Title_Title;
		}
	}

	public Transform rootPageTitle;
	public TitleBannerRollListAdviser bannerRollListAdviser;

	protected override SceneList sceneName { get { return SceneList.SceneTitle; } }

	protected override TransitMode startMode { get { return TransitMode.Title_Title; } }

	// The banner strip waits for the download (see PageTitle).
	public override void Awake()
	{
		base.Awake();
		bannerRollListAdviser.gameObject.SetActive(false);
	}

	protected override void AddPages()
	{
		pages.AddPage(new PageTitle(this, rootPageTitle));
	}

	public void OnClickTitle()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume);
		StartCoroutine(GoOn());
	}

	private IEnumerator GoOn()
	{
		// An account whose tutorial has not ended goes on from its step: the first, the in-app first battle.
		TutorialManager tm = SingleObject<TutorialManager>.instance;
		if (ed.isTutorialOpen)
		{
			yield return StartCoroutine(tm.LoadTutorialData());
			tm.PlayTutorialEvent(true);
		}
		if (ed.IsInAppFirstBattle)
		{
			InAppGameManager iagm = SingleObject<InAppGameManager>.instance;
			iagm.FirstPlaySettingDownload(() =>
			{
				iagm.SetUpInAppGame();
				sm.LoadScene(SceneList.SceneBattleLoader, TransitMode.BattleLoader_PageTop, false);
			});
			yield break;
		}
		// A story or tower battle left midway goes on from its save (cleared at its result or give-up); the league's
		// save, which hands its battle the two teams, is not one.
		ExternalData.MissionPlayMode mode = (ExternalData.MissionPlayMode)ed.userInfo.missionMode;
		if (mode <= ExternalData.MissionPlayMode.Tower && Net.BattleInterruptedData.CheckVersion())
		{
			ed.SetMissionPlayMode(mode);
			ed.battleMode = mode == ExternalData.MissionPlayMode.Tower
				? GameConfig.BattleMode.Tower : GameConfig.BattleMode.Normal;
			sm.LoadScene(SceneList.SceneBattle, TransitMode.Battle_Main, false, false, null);
			yield break;
		}
		sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home, false, false, null);
	}
}
