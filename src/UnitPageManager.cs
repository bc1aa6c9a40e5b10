using System.Collections.Generic;
using System.Linq;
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
		public GameObject unitIconPrefab;
		// The remove icon and the material stacks; the units are the rows of unitList.
		[HideInInspector]
		public List<UnitIconBase> icons = new List<UnitIconBase>();
		public InfiniteScrollCommonUnitList unitList;
		// The rows' order (ascending or descending by the sort type) and the attribute filter.
		public SortOrderManager sortOrderManager;
		public GameObject attributeFilterPrefab;
		[HideInInspector]
		public List<SortFilterIcon> attributeFilters = new List<SortFilterIcon>();
		public InfiniteScrollItemBase.SFState sortFilter = new InfiniteScrollItemBase.SFState();
	}

	// The unit list: a row for each of the player's units that the filter lets through, in the
	// sort's order (and material stacks where materials can be picked), with a "remove" icon first
	// when one team place is being chosen. A tap on an icon goes to UIManager.OnClickSelectChara
	// with the place being chosen.
	public class PageUnitTop : PageBase
	{
		private static readonly TransitMode[] SelectOneModes =
		{
			TransitMode.Unit_LocationSelectOne, TransitMode.Unit_LocationSelectOne_Mission_Solo, TransitMode.Unit_LocationSelectOne_Mission_Host,
			TransitMode.Unit_LocationSelectOne_Mission_Guest, TransitMode.Unit_LocationSelectOne_Mission_Guest_mode, TransitMode.Unit_PvPSelectOne,
			TransitMode.Unit_TowerSelectOne, TransitMode.Unit_LeagueSelectOne
		};
		private TransitMode iconMode;

		public PageUnitTop(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
			DataPageTop data = ((UnitPageManager)mpb).dataPageTop;
			if (data.attributeFilters.Count == 0)
			{
				data.sortOrderManager.Initialize();
				for (int i = 0; i < GameConfig.UNIT_ATTRIBUTE_MAX; i++)
				{
					SortFilterIcon filter = ResourceManager.CreateObject<SortFilterIconAttribute>(data.attributeFilterPrefab, data.sortOrderManager.transform);
					filter.name = "attributeFilter" + (i + 1);
					filter.SetEvent(i, mpb.gameObject, "OnClickFilterAttribute");
					data.attributeFilters.Add(filter);
				}
			}
			UpdateIcons();
		}

		public override void Update()
		{
			base.Update();
			if (isOn && (((UnitPageManager)mpb).dataPageTop.forceInitIcons || iconMode != mpb.transitMode))
			{
				UpdateIcons();
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode >= TransitMode.Unit_Top && transitMode <= TransitMode.Unit_SellRareConfirm;
		}

		private void UpdateIcons()
		{
			DataPageTop data = ((UnitPageManager)mpb).dataPageTop;
			data.forceInitIcons = false;
			iconMode = mpb.transitMode;
			TransitMode mode = iconMode;
			bool isSelectOne = System.Array.IndexOf(SelectOneModes, mode) >= 0;
			int locationId = isSelectOne && ed.selectCharaList.Count > 0 ? ed.selectCharaList[0].location_id : 0;
			int n = 0;
			if (isSelectOne)
			{
				UnitIconBase remove = NextIcon(data, ref n, locationId);
				remove.SetEject();
				remove.isDelete = true;
			}
			InfiniteScrollItemBase.SFState.Data sf = data.sortFilter.data;
			data.sortOrderManager.SetSelect(sf.sortOrder == (int)InfiniteScrollItemBase.SortOrder.down);
			for (int i = 0; i < data.attributeFilters.Count; i++)
			{
				if (sf.filterAttrs[i]) data.attributeFilters[i].Select(); else data.attributeFilters[i].UnSelect();
			}
			// The album shows each unit the player ever got, once.
			IEnumerable<Net.CharaData> charas = (mode == TransitMode.Unit_Album_Top ? ed.albumGetIds.Select(id => new Net.CharaData(id)) : ed.userCharas.Values)
				.Where(c => ed.units.ContainsKey(c.chara_id) && sf.filterAttrs[ed.units[c.chara_id].attr - 1]);
			// The limit break offers only the units that can break their limit.
			if (mode == TransitMode.Unit_ExceedLimitSelect)
			{
				charas = charas.Where(c => ed.units[c.chara_id].IsExLimitEnabled());
			}
			charas = sf.sortOrder == (int)InfiniteScrollItemBase.SortOrder.down
				? charas.OrderByDescending(c => SortValue(c, sf.sortType)).ThenByDescending(c => c.chara_no)
				: charas.OrderBy(c => SortValue(c, sf.sortType)).ThenBy(c => c.chara_no);
			data.unitList.Initialize(ed.units.Values.ToList(), charas.ToList());
			// A unit in a team can be neither sold nor fused away: its icon is greyed and takes no tap.
			HashSet<ulong> teamNos = new HashSet<ulong>(ed.missionTeams.Values.SelectMany(t => t.GetMembers()).Concat(ed.pvpTeams.Values.SelectMany(t => t.GetMembers())));
			bool isTeamBlocked = mode == TransitMode.Unit_SellAddMulti || mode == TransitMode.Unit_MixAddMulti;
			foreach (UnitIconBase icon in data.unitList.GetComponentsInChildren<UnitIconBase>())
			{
				icon.isDelete = false;
				icon.locationId = locationId;
				icon.selectMark.SetActive(ed.IsExistSelectChara(icon));
				bool isBlocked = isTeamBlocked && teamNos.Contains(icon.charaNo);
				icon.SetDisableColor(isBlocked);
				icon.boxCollider.enabled = !isBlocked;
			}
			if (mode == TransitMode.Unit_Material || mode == TransitMode.Unit_MixAddMulti || mode == TransitMode.Unit_SellAddMulti)
			{
				foreach (Net.CharaMaterialData material in ed.userMaterialCharas.Values.Where(m => m.num > 0).OrderBy(m => m.chara_id))
				{
					ShowIcon(NextIcon(data, ref n, locationId), new Net.CharaData(material.chara_id), material.num);
				}
			}
			for (int i = n; i < data.icons.Count; i++)
			{
				data.icons[i].gameObject.SetActive(false);
			}
		}

		// What the rows are sorted by (a sort type of the unit's own values; any other sorts by the
		// order the units were got in).
		private long SortValue(Net.CharaData chara, int sortType)
		{
			Unit unit = ed.units[chara.chara_id];
			switch ((InfiniteScrollItemBase.SortType)sortType)
			{
			case InfiniteScrollItemBase.SortType.Attribute: return unit.attr;
			case InfiniteScrollItemBase.SortType.Level: return chara.chara_level;
			case InfiniteScrollItemBase.SortType.Rare: return unit.rare;
			default: return (long)chara.chara_no;
			}
		}

		private UnitIconBase NextIcon(DataPageTop data, ref int n, int locationId)
		{
			if (n == data.icons.Count)
			{
				data.icons.Add(ResourceManager.CreateObject<UnitIconBase>(data.unitIconPrefab, root));
			}
			UnitIconBase icon = data.icons[n++];
			icon.gameObject.SetActive(true);
			icon.isDelete = false;
			icon.locationId = locationId;
			return icon;
		}

		private void ShowIcon(UnitIconBase icon, Net.CharaData chara, uint num)
		{
			if (icon.EditUnitData(false, false, false, chara, _charaNum: num) == null)
			{
				icon.gameObject.SetActive(false);
				return;
			}
			icon.selectMark.SetActive(ed.IsExistSelectChara(icon));
			// A picked stack shows the count left of it; the icon keeps the count owned, which bounds the picking.
			if (icon.selectMark.activeSelf)
			{
				icon.numLabel.text = "x" + (num - ed.GetSelectMaterialNum(chara.chara_id));
			}
		}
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
		pages.AddPage(new PageUnitTop(this, rootPageUnitTop));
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

	// Coming back to the cached scene shows the units as they are now.
	protected override void OnEnable()
	{
		dataPageTop.forceInitIcons = true;
		base.OnEnable();
	}

	// The order buttons: ascending or descending rows.
	public void OnClickSortOrder(GameObject button)
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume);
		dataPageTop.sortFilter.data.sortOrder = button.GetComponentInParent<SortOrderButton>().IsReverse() ? (int)InfiniteScrollItemBase.SortOrder.down : (int)InfiniteScrollItemBase.SortOrder.up;
		dataPageTop.forceInitIcons = true;
	}

	// An attribute filter icon: its attribute's units show or hide.
	public void OnClickFilterAttribute(GameObject button)
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume);
		// The button message sits on the icon's child and sends that child.
		int attr = dataPageTop.attributeFilters.IndexOf(button.GetComponentInParent<SortFilterIcon>());
		dataPageTop.sortFilter.data.filterAttrs[attr] = !dataPageTop.sortFilter.data.filterAttrs[attr];
		dataPageTop.forceInitIcons = true;
	}

	// Sent by UIManager when the selection of a selection mode changed: the icons are redone.
	private void UpdateUnitAddMulti() { dataPageTop.forceInitIcons = true; }
	private void UpdateUnitPvPAddMulti() { dataPageTop.forceInitIcons = true; }
	private void UpdateUnitTowerAddMulti() { dataPageTop.forceInitIcons = true; }
	private void UpdateUnitLeagueAddMulti() { dataPageTop.forceInitIcons = true; }
	private void UpdateUnitMixAddMulti() { dataPageTop.forceInitIcons = true; }
	private void UpdateUnitSellMulti() { dataPageTop.forceInitIcons = true; }
}
