using SpriteStudioForUnity;
using UnityEngine;

/// <summary>
/// The draw presentation (scene SceneGashaView), played after a draw request succeeded; at its end
/// (or on a tap) the draw results open (SceneGachaResult).
/// </summary>
public class GashaViewPageManager : ScenePageManagerBase
{
	public class PageGashaView : PageBase
	{
		public PageGashaView(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
			GashaViewPageManager gvpm = (GashaViewPageManager)mpb;
			gvpm.isToResult = false;
			SSTRPlayer player = gvpm.gashaUX.cachedSSTRPlayer;
			player.loop = false;
			player.time = 0f;
			player.onPlayEnd = gvpm.OnClickSkip;
			player.Play();
		}

		public override void End()
		{
			base.End();
			((GashaViewPageManager)mpb).gashaUX.cachedSSTRPlayer.onPlayEnd = null;
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.GashaView_Top;
		}
	}

	public Transform rootPageGashaView;
	public SSController gashaUX;
	private bool isToResult;

	protected override SceneList sceneName { get { return SceneList.SceneGashaView; } }

	protected override TransitMode startMode { get { return TransitMode.GashaView_Top; } }

	protected override void AddPages()
	{
		pages.AddPage(new PageGashaView(this, rootPageGashaView));
	}

	// Skips the rest of the presentation.
	public void OnClickSkip()
	{
		if (isToResult)
		{
			return;
		}
		isToResult = true;
		gashaUX.cachedSSTRPlayer.Stop();
		sm.LoadScene(SceneList.SceneGachaResult, TransitMode.GashaResult_Result, false);
	}
}
