using UnityEngine;

/// <summary>
/// The title screen (scene SceneTitle), where the game goes back to after a lost league match: the
/// title banners, and a tap that starts the game again from the boot (login and data).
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
		sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top, false);
	}
}
