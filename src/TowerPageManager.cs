using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tower (legend) screens (scene SceneTower): the tower top and the brigade team carousel, a
/// looping carousel of team cards (brigadeListItems) over the player's tower teams (brigadeTeams).
/// </summary>
public class TowerPageManager : ScenePageManagerBase
{
	[Serializable]
	public class DataPageTowerBrigadeTeam
	{
		public BrigadeRollListAdviser rollListAdviser;
		public GameObject brigadeListItemPrefab;
		// Cards in the carousel; the teams rotate through them.
		public int cardCount = 3;
	}

	[Serializable]
	public class DataPageTowerConfirmTeam
	{
		public GameObject confirmListItemPrefab;
		public UIGrid grid;
	}

	// The check before the climb: a row for each tower team with its members and life.
	public class PageTowerConfirmTeam : PageBase
	{
		public PageTowerConfirmTeam(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
			TowerPageManager tpm = (TowerPageManager)mpb;
			DataPageTowerConfirmTeam data = tpm.dataPageTowerConfirmTeam;
			tpm.CreateBrigadeTeams();
			for (int i = 0; i < tpm.brigadeTeams.Count; i++)
			{
				if (i == tpm.confirmListItems.Count)
				{
					ConfirmListItem item = ResourceManager.CreateObject<ConfirmListItem>(data.confirmListItemPrefab, data.grid.transform);
					item.mpb = tpm;
					tpm.confirmListItems.Add(item);
				}
				tpm.confirmListItems[i].SetItem(i);
			}
			data.grid.Reposition();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Tower_ConfirmTeam;
		}
	}

	// The tower top, under the open tower's banner.
	public class PageTowerTop : PageBase
	{
		public PageTowerTop(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
			TowerPageManager tpm = (TowerPageManager)mpb;
			SingleObject<SystemOnDemand>.instance.DownloadBanner(() => tpm.towerBanner.InitializeBanner((int)ed.openTowerStageId), GameConfig.BannerType.TowerMission);
		}

		public override bool isOnTransitMode(TransitMode mode)
		{
			return mode >= TransitMode.Tower_AutoBrigadeConfirm && mode <= TransitMode.Tower_Top
				&& mode != TransitMode.Tower_BrigadeTeamTop && mode != TransitMode.Tower_ChangeTeamPosition && mode != TransitMode.Tower_ConfirmTeam;
		}
	}

	// The team carousel: built on first opening, then re-centred on the current team.
	public class PageTowerBrigadeTeam : PageBase
	{
		public PageTowerBrigadeTeam(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
			TowerPageManager tpm = (TowerPageManager)mpb;
			tpm.CreateBrigadeTeams();
			tpm.dataPageTowerBrigadeTeam.rollListAdviser.Initialize((int)ed.currentTowerTeamNo - 1);
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Tower_BrigadeTeamTop || transitMode == TransitMode.Tower_ChangeTeamPosition;
		}
	}

	public Transform rootPageTowerTop;
	public BannerTowerStageBase towerBanner;
	public Transform rootPageTowerBrigadeTeam;
	public DataPageTowerBrigadeTeam dataPageTowerBrigadeTeam;
	public Transform rootPageTowerConfirmTeam;
	public DataPageTowerConfirmTeam dataPageTowerConfirmTeam;
	[HideInInspector]
	public List<ConfirmListItem> confirmListItems = new List<ConfirmListItem>();
	[HideInInspector]
	public List<BrigadeTeam> brigadeTeams = new List<BrigadeTeam>();
	[HideInInspector]
	public List<BrigadeListItem> brigadeListItems = new List<BrigadeListItem>();
	// The tower team being edited (1-based).
	[HideInInspector]
	public uint editTeamNo = 1;

	protected override SceneList sceneName { get { return SceneList.SceneTower; } }

	protected override TransitMode startMode { get { return TransitMode.Tower_Top; } }

	protected override void AddPages()
	{
		pages.AddPage(new PageTowerTop(this, rootPageTowerTop));
		pages.AddPage(new PageTowerBrigadeTeam(this, rootPageTowerBrigadeTeam));
		pages.AddPage(new PageTowerConfirmTeam(this, rootPageTowerConfirmTeam));
	}

	// The tower top's start: shows the tower teams to edit before the climb.
	public void OnClickTowerStartButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume);
		sm.TransitTo(TransitMode.Tower_BrigadeTeamTop);
	}

	// The teams' start: shows the teams to check before the climb; with no unit in any team, asks
	// for one.
	public void OnClickBrigadeStartButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume);
		if (ed.GetTowerTeamAllCharaDatas().TrueForAll(c => c == null))
		{
			cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.LocationMultiNoLeader, (closeDialog) => closeDialog());
			return;
		}
		sm.TransitTo(TransitMode.Tower_ConfirmTeam);
	}

	// The checked teams climb.
	public void OnClickConfirmTeamStartButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume);
		um.StartTowerBattle();
	}

	// One BrigadeTeam per tower team of the player, and the carousel cards (made once).
	private void CreateBrigadeTeams()
	{
		brigadeTeams.Clear();
		for (int i = 0; i < ed.userInfo.towerTeams.Count; i++)
		{
			brigadeTeams.Add(new BrigadeTeam(i));
		}
		BrigadeRollListAdviser adviser = dataPageTowerBrigadeTeam.rollListAdviser;
		adviser.mpb = this;
		if (brigadeListItems.Count > 0 || brigadeTeams.Count == 0)
		{
			return;
		}
		for (int i = 0; i < Mathf.Min(dataPageTowerBrigadeTeam.cardCount, brigadeTeams.Count); i++)
		{
			BrigadeListItem item = ResourceManager.CreateObject<BrigadeListItem>(dataPageTowerBrigadeTeam.brigadeListItemPrefab, adviser.contents);
			item.mpb = this;
			item.itemIndex = i;
			item.transform.localPosition = new Vector3(i * adviser.itemSize, 0f, 0f);
			brigadeListItems.Add(item);
		}
	}
}
