using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The unit list screen (scene SceneUnit) in all its selection modes (Unit_*), with the sale
/// confirmations and the confirmation for moving a unit out of another tower team.
/// </summary>
public class UnitPageManager : ScenePageManagerBase
{
	[System.Serializable]
	public class DataPageTop
	{
		// Set when the list must rebuild its icons on the next opening (after a sale).
		[HideInInspector]
		public bool forceInitIcons;
	}

	// A sale confirmation: on opening, shows the common confirmation window with the characters.
	public class PageSellConfirm : PageBase
	{
		private readonly TransitMode mode;
		private readonly bool isRare;
		private List<Net.CharaMaterialData> charas;
		private string title;
		private string body;
		private System.Action yesCallback;
		private System.Action noCallback;

		public PageSellConfirm(ManagerPageBase mpb, Transform root, TransitMode mode, bool isRare) : base(mpb, root)
		{
			this.mode = mode;
			this.isRare = isRare;
		}

		public override void Start()
		{
			base.Start();
			if (isRare)
			{
				cpm.pageMixRareConfirm.Open(charas, title, body, (close) => yesCallback(), (close) => noCallback());
			}
			else
			{
				cpm.pageCharaListConfirm.Open(charas, title, body, yesCallback, noCallback);
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == mode;
		}

		// The callbacks close the common window themselves.
		public void Open(List<Net.CharaMaterialData> _charas, string _title, string _body, System.Action _yesCallback, System.Action _noCallback)
		{
			charas = _charas;
			title = _title;
			body = _body;
			yesCallback = _yesCallback;
			noCallback = _noCallback;
			mpb.sm.TransitTo(mode);
		}
	}

	public Transform rootPageUnitTop;
	public Transform rootPageSellConfirm;
	public Transform rootPageSellRareConfirm;
	public Transform rootPageTowerConfirm;
	public DataPageTop dataPageTop;
	[HideInInspector]
	public PageSellConfirm pageSellConfirm;
	[HideInInspector]
	public PageSellConfirm pageSellRareConfirm;

	// The unit and place waiting for the tower-team move confirmation.
	private UnitIconBase towerConfirmIcon;
	private int towerConfirmLocationId;

	protected override SceneList sceneName { get { return SceneList.SceneUnit; } }

	protected override TransitMode startMode { get { return TransitMode.Unit_Top; } }

	protected override void AddPages()
	{
		pages.AddPage(new ModePage(this, rootPageUnitTop, mode => mode >= TransitMode.Unit_Top && mode <= TransitMode.Unit_SellRareConfirm));
		pages.AddPage(pageSellConfirm = new PageSellConfirm(this, rootPageSellConfirm, TransitMode.Unit_SellConfirm, false));
		pages.AddPage(pageSellRareConfirm = new PageSellConfirm(this, rootPageSellRareConfirm, TransitMode.Unit_SellRareConfirm, true));
		pages.AddPage(new ModePage(this, rootPageTowerConfirm, mode => mode == TransitMode.Unit_TowerConfirmSelectOne || mode == TransitMode.Unit_TowerConfirmAddMulti));
	}

	// The unit is in another tower team: asks before moving it to the team being edited.
	public void OpenTowerConfirmSelectOne(UnitIconBase unitIconBase, int locationId)
	{
		towerConfirmIcon = unitIconBase;
		towerConfirmLocationId = locationId;
		TransitPage(TransitMode.Unit_TowerConfirmSelectOne);
	}

	public void OpenTowerConfirmAddMulti(UnitIconBase unitIconBase, int locationId)
	{
		towerConfirmIcon = unitIconBase;
		towerConfirmLocationId = locationId;
		TransitPage(TransitMode.Unit_TowerConfirmAddMulti);
	}

	public void OnClickTowerConfirmYes()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume);
		if (transitMode == TransitMode.Unit_TowerConfirmSelectOne)
		{
			ed.SelectTowerTeamCharacterData(towerConfirmIcon, towerConfirmLocationId);
			sm.LoadScene(new TransitParam(SceneList.SceneTower, TransitMode.Tower_BrigadeTeamTop), false);
			return;
		}
		ed.SelectTowerTeamCharacterData(towerConfirmIcon, ref towerConfirmLocationId);
		TransitPage(TransitMode.Unit_TowerAddMulti);
		um.RefreshUnitTowerList(SceneList.SceneUnit);
	}

	public void OnClickTowerConfirmNo()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, ed.getSEVolume);
		TransitPage(transitMode == TransitMode.Unit_TowerConfirmSelectOne ? TransitMode.Unit_TowerSelectOne : TransitMode.Unit_TowerAddMulti);
	}

	// Sent by UIManager when the selection of a selection mode changed: the icons are redone.
	private void UpdateUnitAddMulti() { dataPageTop.forceInitIcons = true; }
	private void UpdateUnitPvPAddMulti() { dataPageTop.forceInitIcons = true; }
	private void UpdateUnitTowerAddMulti() { dataPageTop.forceInitIcons = true; }
	private void UpdateUnitLeagueAddMulti() { dataPageTop.forceInitIcons = true; }
	private void UpdateUnitMixAddMulti() { dataPageTop.forceInitIcons = true; }
	private void UpdateUnitSellMulti() { dataPageTop.forceInitIcons = true; }
}
