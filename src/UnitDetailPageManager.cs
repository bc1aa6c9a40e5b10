using UnityEngine;

/// <summary>
/// The unit detail screen (scene SceneUnitDetail): the selected unit (ed.selectCharaData, else the
/// long-pressed one) with its status and skills; also shown after a mix (UnitDetail_Mix_UXView).
/// </summary>
public class UnitDetailPageManager : ScenePageManagerBase
{
	public class PageUnitDetail : PageBase
	{
		public PageUnitDetail(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
			Net.CharaData chara = ed.selectCharaData ?? ed.longPressCharaData;
			// A unit of the player is shown as it is now (grown by a mix).
			if (chara != null && chara.chara_no != 0)
			{
				chara = ed.GetPlayerCharaData(chara.chara_no) ?? chara;
			}
			((UnitDetailPageManager)mpb).unitDetailInfo.Initialize(chara, UnitDetailInfo.UnitDetailType.Normal);
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode >= TransitMode.UnitDetail_Status && transitMode <= TransitMode.UnitDetail_Mix_UXView;
		}
	}

	public Transform rootPageUnitDetail;
	public UnitDetailInfo unitDetailInfo;

	protected override SceneList sceneName { get { return SceneList.SceneUnitDetail; } }

	protected override TransitMode startMode { get { return TransitMode.UnitDetail_Status; } }

	protected override void AddPages()
	{
		pages.AddPage(new PageUnitDetail(this, rootPageUnitDetail));
	}
}
