using UnityEngine;

/// <summary>
/// The evolution screens (scene SceneEvolve): evolve, limit break, revert and blazing evolution of
/// the selected unit (ed.selectCharaData), each with its rare-material confirmation over it.
/// </summary>
public class EvolvePageManager : ScenePageManagerBase
{
	// The unit being evolved; stays under the confirmation.
	public class PageEvolveTop : PageBase
	{
		public PageEvolveTop(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
			((EvolvePageManager)mpb).unitDetailInfo.Initialize(ed.selectCharaData, UnitDetailInfo.UnitDetailType.Normal);
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return IsEvolveMode(transitMode);
		}
	}

	public Transform rootPageEvolveTop;
	public Transform rootPageRareConfirm;
	public UnitDetailInfo unitDetailInfo;

	protected override SceneList sceneName { get { return SceneList.SceneEvolve; } }

	protected override TransitMode startMode { get { return TransitMode.Evolve_Top; } }

	protected override void AddPages()
	{
		pages.AddPage(new PageEvolveTop(this, rootPageEvolveTop));
		pages.AddPage(new ModePage(this, rootPageRareConfirm, mode => mode == TransitMode.Evolve_RareConfirm || mode == TransitMode.ExceedLimit_RareConfirm
			|| mode == TransitMode.RevertEvolve_RareConfirm || mode == TransitMode.BlazingEvolve_RareConfirm));
	}

	private static bool IsEvolveMode(TransitMode mode)
	{
		return mode == TransitMode.Evolve_Top || mode == TransitMode.Evolve_RareConfirm || (mode >= TransitMode.ExceedLimit_Top && mode <= TransitMode.BlazingEvolve_RareConfirm);
	}
}
