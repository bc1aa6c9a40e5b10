using UnityEngine;

/// <summary>
/// The data download after the first battle (scene SceneDownLoader): loads the data files of the
/// asset list again, then opens the home screen.
/// </summary>
public class DownLoaderPageManager : ScenePageManagerBase
{
	public class PageDownLoader : PageBase
	{
		public PageDownLoader(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
			cm.ConnectOpen();
			mpb.StartCoroutine(mpb.abrm.LoadMasterDataCoroutine(mpb.nm.asset_bundle_list, () =>
			{
				cm.ConnectClose();
				mpb.sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home, false);
			}));
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.DownLoader_DownLoader;
		}
	}

	public Transform rootPageDownLoader;

	protected override SceneList sceneName { get { return SceneList.SceneDownLoader; } }

	protected override TransitMode startMode { get { return TransitMode.DownLoader_DownLoader; } }

	protected override void AddPages()
	{
		pages.AddPage(new PageDownLoader(this, rootPageDownLoader));
	}
}
