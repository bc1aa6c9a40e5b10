using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.MultiplayCode;
using UnityEngine;

/// <summary>
/// The team formation screen of a mission (scene SceneLocation): the team being edited, its connect
/// skills and the mission start button, which is held off while a start request is on its way.
/// </summary>
public class LocationPageManager : ScenePageManagerBase
{
	// The team's places as icons: a tap on one goes to UIManager.OnClickSelectChara with its
	// place, which opens the unit list to choose the unit for it.
	public class PageLocationTop : PageBase
	{
		public PageLocationTop(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
			((LocationPageManager)mpb).UpdateTeamIcons();
		}

		public override void Update()
		{
			base.Update();
			if (isOn && ((LocationPageManager)mpb).isIconsDirty)
			{
				((LocationPageManager)mpb).UpdateTeamIcons();
			}
			// The co-op host's room is made: the host's standby waits for the guests (its connecting ends).
			if (isOn && mpb.transitMode == TransitMode.Location_Top_mission_Host_Setting
				&& SingleObject<MultiplayManager>.instance.CurrentPlayerState == MultiplayPlayer.ActionStateCode.Entered)
			{
				cm.ConnectClose();
				mpb.sm.TransitTo(TransitMode.Location_Top_mission_Host_standby);
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode >= TransitMode.Location_Top && transitMode <= TransitMode.Location_SubMission_Mission_Guest_mode;
		}
	}

	public Transform rootPageLocationTop;
	public UIButton missionStartButton;
	public GameObject unitIconPrefab;
	public InfiniteScrollCommonTeamConnectSkillList connectSkillList;
	// The mission team being edited (1-based).
	[HideInInspector]
	public uint editTeam = 1;
	// The places the team screens fill: 1 to 4 and 6 (see UIManager.OnClickAddMultiCommit).
	private static readonly int[] TeamPlaces = { 1, 2, 3, 4, 6 };
	[HideInInspector]
	public List<UnitIconBase> teamIcons = new List<UnitIconBase>();
	private bool isIconsDirty;

	protected override SceneList sceneName { get { return SceneList.SceneLocation; } }

	protected override TransitMode startMode { get { return TransitMode.Location_Top; } }

	protected override void AddPages()
	{
		pages.AddPage(new PageLocationTop(this, rootPageLocationTop));
	}

	// Coming back to the cached scene shows the team as it is now.
	protected override void OnEnable()
	{
		isIconsDirty = true;
		base.OnEnable();
	}

	// The OK of the co-op setting: connects as the mission's host or guest, as the solo start
	// (UIManager.OnClickSelectMissionStageSolo) starts the solo mission.
	public void OnClickStandbyOk()
	{
		um.SetupBattleOkMulti();
	}

	public void SetMissionStartButtonActive(bool isActive)
	{
		missionStartButton.isEnabled = isActive;
	}

	// Shows the team; a changed team is sent to the server, which keeps the mission teams.
	private void UpdateTeamIcons()
	{
		isIconsDirty = false;
		if (ed.isMemberChange)
		{
			nm.TeamMission(ed.missionTeams, (res) =>
			{
				if (NetworkManager.IsConflictResponseOk((StatusCode)res.status_code))
				{
					ed.isMemberChange = false;
				}
			});
		}
		List<Net.CharaData> members = ed.getCurrentTeamCharaDatas;
		for (int i = 0; i < TeamPlaces.Length; i++)
		{
			if (teamIcons.Count == i)
			{
				UnitIconBase icon = ResourceManager.CreateObject<UnitIconBase>(unitIconPrefab, rootPageLocationTop);
				icon.locationId = TeamPlaces[i];
				teamIcons.Add(icon);
			}
			Net.CharaData member = members[TeamPlaces[i] - 1];
			if (member == null || teamIcons[i].EditUnitData(false, false, false, member) == null)
			{
				teamIcons[i].SetEject();
			}
		}
		UpdateConnectSkills(members);
	}

	// A row for each member's connect skill, with the members that link it.
	private void UpdateConnectSkills(List<Net.CharaData> members)
	{
		List<Unit> units = members.Select(m => m != null && m.chara_id != 0 ? ed.GetUnit(m.chara_id) : null).ToList();
		var skills = new List<InfiniteScrollCommonTeamConnectSkillList.ItemValue>();
		for (int i = 0; i < units.Count; i++)
		{
			if (units[i] == null || units[i].connectSkillId == 0)
			{
				continue;
			}
			uint[] linked = ed.ConnectSkillMatch(units[i].connectSkillId, units.ToArray()).Select(u => u.id).ToArray();
			skills.Add(new InfiniteScrollCommonTeamConnectSkillList.ItemValue
			{
				connectSkillNo = i,
				connectSkillId = units[i].connectSkillId,
				unitIndices = Enumerable.Range(0, units.Count).Where(j => units[j] != null && linked.Contains(units[j].id)).ToList(),
				units = units,
				charas = members,
			});
		}
		connectSkillList.Initialize(skills);
	}
}
