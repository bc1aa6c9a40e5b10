using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The data download after the first battle (scene SceneDownLoader): loads the data files of the
/// asset list again, with the tips carousel on screen, then opens the home screen.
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
			((DownLoaderPageManager)mpb).LoadTipsImages();
			// The first battle ran on the app's own team: the player's comes back.
			SingleObject<InAppGameManager>.instance.RevertMasterAssetBundleList();
			cm.ConnectOpen();
			mpb.StartCoroutine(mpb.abrm.LoadMasterDataCoroutine(mpb.nm.asset_bundle_list, () =>
			{
				cm.ConnectClose();
				// The first battle was the tutorial's first step: its next one shows on the home screen.
				SingleObject<TutorialManager>.instance.PlayNextPage();
				mpb.sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home, false);
			}));
		}

		public override void End()
		{
			base.End();
			((DownLoaderPageManager)mpb).loadingHelpManager.UnloadTask();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.DownLoader_DownLoader;
		}
	}

	public Transform rootPageDownLoader;
	// The tips carousel shown while the data loads: a title and text a page, each page's item with its help image.
	public LoadingRollListAdviser loadingRollListAdviser;
	public LoadingHelpManager loadingHelpManager = new LoadingHelpManager();

	// Loads each tip page's image (the help images in their order) into the texture of the page's item.
	public void LoadTipsImages()
	{
		List<int> imageIds = rm.GetTextureIds(ResourceManager.TextureNamesType.HomeHelp);
		for (int i = 0; i < loadingRollListAdviser.contents.childCount && i < imageIds.Count; i++)
		{
			int imageId = imageIds[i];
			string textureName = Path.GetFileNameWithoutExtension(rm.GetTextureAssetName(ResourceManager.TextureNamesType.HomeHelp, imageId));
			UITexture texture = loadingRollListAdviser.contents.GetChild(i).GetComponent<UITexture>();
			loadingHelpManager.AddTask(textureName, loaded => texture.mainTexture = loaded);
			loadingHelpManager.StartLoad(textureName);
			StartCoroutine(abrm.LoadHelpTextureCoroutine(imageId, loaded => loadingHelpManager.ActionTask(textureName, loaded)));
		}
	}

	protected override SceneList sceneName { get { return SceneList.SceneDownLoader; } }

	protected override TransitMode startMode { get { return TransitMode.DownLoader_DownLoader; } }

	protected override void AddPages()
	{
		pages.AddPage(new PageDownLoader(this, rootPageDownLoader));
	}
}
