using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The home scene: the mode carousel (story, trial, arena, tower, league), the banner strip, the
/// achievement and present buttons, and the queue of notices shown on arrival.
/// </summary>
public class HomeManager : ManagerPageBase
{
	// A home window that can be closed (the beginner achievements popup); the scene gives its root.
	[System.Serializable]
	public class HomePopup
	{
		public GameObject root;

		public void Close()
		{
			if (root != null)
			{
				root.SetActive(false);
			}
		}
	}

	public class PageHome : PageBase
	{
		public PageHome(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
			HomeManager hm = (HomeManager)mpb;
			hm.UpdateHomePresentBoxButton();
			hm.UpdateHomeBeginnerAchievementButton(hm.ed.getAchievementProgress(1));
			hm.UpdateAchievementButton();
			hm.um.POPUP_StartQueues();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Home_Home;
		}
	}

	public class PageMissionStoryCommonTop : PageBase
	{
		public PageMissionStoryCommonTop(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Home_MissionStoryCommonTop;
		}
	}

	public Transform rootPageHome;
	public Transform rootPageMissionStoryCommonTop;
	public HomeRollListAdviser rollListAdviser;
	public HomeBannerRollListAdviser bannerRollListAdviser;
	public GameObject bannerPrefab;
	public UILabel achievementProgressLabel;
	public UISprite achievementBadge;
	public UISprite presentBoxBadge;
	public HomePopup beginnerAchievementsPopup = new HomePopup();

	public override void Awake()
	{
		base.Awake();
		SetParam(SceneList.SceneHome);
	}

	private IEnumerator Start()
	{
		while (!SceneManager.isInitializeCommon)
		{
			yield return null;
		}
		// The carousel is set up before its items' first LateUpdate, which sets their lock texts from it, and
		// centred after its own first LateUpdate, which springs it onto entry 0.
		StartCoroutine(SetupCarousel());
		pages.AddPage(new PageHome(this, rootPageHome));
		pages.AddPage(new PageMissionStoryCommonTop(this, rootPageMissionStoryCommonTop));
		LoadBanners();
		cm.SceneFadeOut(() =>
		{
			TransitPage(CheckStartTransitMode(TransitMode.Home_Home, ed.transitParam));
			isReady = true;
		});
	}

	// Coming back to the cached home scene re-enters its start page.
	private void OnEnable()
	{
		if (SceneManager.isInitializeCommon && pages.list.Count > 0)
		{
			cm.SceneFadeOut(() =>
			{
				TransitPage(CheckStartTransitMode(TransitMode.Home_Home, ed.transitParam));
				isReady = true;
			});
		}
	}

	private IEnumerator SetupCarousel()
	{
		if (rollListAdviser.isInitialize)
		{
			yield break;
		}
		for (int i = 0; i < rollListAdviser.homeListItems.Count; i++)
		{
			rollListAdviser.homeListItems[i].Initialize(rollListAdviser, this);
		}
		// It is on the home page: its Start and first LateUpdate come in the frame after the page first shows.
		yield return new WaitUntil(() => rollListAdviser.gameObject.activeInHierarchy);
		yield return null;
		yield return new WaitForEndOfFrame();
		rollListAdviser.SetIListItem();
	}

	// Downloads the home banners, then lays them out in the banner strip.
	private void LoadBanners()
	{
		BannerDownloader downloader = SingleObject<BannerDownloader>.instance;
		downloader.LoadAllHomeBanners(CreateBanners, () => downloader.RetryDownload(1f));
	}

	private void CreateBanners()
	{
		foreach (BannerHomeBase banner in bannerRollListAdviser.banners)
		{
			if (banner != null)
			{
				Destroy(banner.gameObject);
			}
		}
		bannerRollListAdviser.banners.Clear();
		List<Net.BannerData> list = nm.startUpData.m_banner.Values
			.Where(b => b.banner_division == (int)GameConfig.BannerType.Home && ed.banners.IsCache(b.banner_id))
			.OrderBy(b => b.sort_no).ToList();
		for (int i = 0; i < list.Count; i++)
		{
			BannerHomeBase banner = ResourceManager.CreateObject<BannerHomeBase>(bannerPrefab, bannerRollListAdviser.scrollView,
				new Vector3(i * bannerRollListAdviser.itemSize, 0f), Vector3.one);
			banner.Initialize(bannerRollListAdviser, list[i], i);
			bannerRollListAdviser.banners.Add(banner);
		}
		bannerRollListAdviser.max = list.Count;
	}

	// The beginner achievements button: progress "now/(max-1)" as the tutorial's window shows it, and a badge while a reward waits.
	public void UpdateHomeBeginnerAchievementButton(ExternalData.AchievementProgress progress)
	{
		UpdateBeginnerAchievementPopup(progress);
	}

	public void UpdateBeginnerAchievementPopup(ExternalData.AchievementProgress progress)
	{
		if (progress == null || progress.max == 0)
		{
			achievementProgressLabel.text = string.Empty;
			return;
		}
		achievementProgressLabel.text = string.Format("{0}{1}{2}", progress.now, ed.GetLanguageData("comnon_name_464"), progress.max - 1);
		achievementBadge.gameObject.SetActive(progress.state == 3 || nm.achievement_badge_count > 0u);
	}

	// The achievements button's badge: rewards not yet received (the beginner ladder's step waiting too).
	public void UpdateAchievementButton()
	{
		achievementBadge.gameObject.SetActive(nm.achievement_badge_count > 0u
			|| ed.getAchievementProgress(1).state == 3);
	}

	// The achievements button: the achievements screen, after the list is loaded.
	public void OnClickAchievement()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume);
		um.LoadSceneFromTransitParam(new TransitParam(SceneList.SceneAchievements, TransitMode.Achievements_PageTopMenu));
	}

	// The present button: the present box.
	public void OnClickPresentBox()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume);
		sm.LoadScene(SceneList.ScenePresentBox, TransitMode.PresentBox_Top, false);
	}

	public void UpdateHomePresentBoxButton()
	{
		presentBoxBadge.gameObject.SetActive(ed.getPresentBoxCount > 0);
	}

	// The story top's buttons: the story stages, the side story stages.
	public void OnClickStoryMission()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume);
		sm.LoadScene(SceneList.SceneMission, TransitMode.Mission_Story_Stage_Normal, false);
	}

	public void OnClickSideStoryMission()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume);
		sm.LoadScene(SceneList.SceneMission, TransitMode.Mission_Story_Stage_SideStoryNormal, false);
	}
}
