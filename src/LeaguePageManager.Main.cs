using System.Collections;
using UnityEngine;

// The main part of the league scene's page manager: its pages and data, its start, and the
// actions the pages and list items ask of it.
public partial class LeaguePageManager
{
	// The tabs over the record lists (matches against anyone / friend battles): the open list's
	// tab is selected.
	public class PageLeagueRecordHeader : PageBase
	{
		public PageLeagueRecordHeader(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.League_RecordMatching || transitMode == TransitMode.League_FriendBattleRecordMatching
				|| transitMode == TransitMode.League_TeamDetailFriendList || transitMode == TransitMode.League_TeamDetailFriendListFriendBattle
				|| transitMode == TransitMode.League_FriendRequestConfirm;
		}

		public void SetLeagueRecordHeader(TransitMode recordMode)
		{
			bool isFriendBattle = recordMode == TransitMode.League_FriendBattleRecordMatching;
			lgpm.recordMatchingTab.SetButtonType(isFriendBattle ? CommonButtonSetting.ButtonType.TabNormal : CommonButtonSetting.ButtonType.TabSelect, !isFriendBattle);
			lgpm.recordFriendBattleTab.SetButtonType(isFriendBattle ? CommonButtonSetting.ButtonType.TabSelect : CommonButtonSetting.ButtonType.TabNormal, isFriendBattle);
		}
	}

	public Transform rootPageLeagueTop;
	public Transform rootPageLeagueBrigadeTeam;
	public Transform rootPageLeagueChangeTeamPosition;
	public Transform rootPageLeagueRecordHeader;
	public Transform rootPageLeagueFriendBattleRecordMatching;
	public Transform rootPageLeagueFriendRequestConfirm;
	public Transform rootPageLeagueGeneralPastRecord;
	public Transform rootPageLeagueMyPastRecord;
	public Transform rootPageLeagueRankingPlateScroller;
	public Transform rootPageLeagueMatching;
	public Transform rootPageLeagueMatchingFriendBattle;
	public Transform rootPageLeagueMask;

	public DataPageLeagueTop dataPageLeagueTop;
	public DataPageLeagueBrigadeTeam dataPageLeagueBrigadeTeam;
	public DataPageLeagueFriendBattleMatchingRecord dataPageLeagueFriendBattleMatchingRecord;
	public DataPageLeagueGeneralPastRecord dataPageLeagueGeneralPastRecord;
	public DataPageLeagueMyPastRecord dataPageLeagueMyPastRecord;
	public DataPageLeagueRankingPlateScroller dataPageLeagueRankingPlateScroller;
	public DataPageLeagueMatching dataPageLeagueMatching;
	public DataPageLeagueMatchingFriendBattle dataPageLeagueMatchingFriendBattle;
	public DataPageLeagueMask dataPageLeagueMask;
	public CommonButtonSetting recordMatchingTab;
	public CommonButtonSetting recordFriendBattleTab;
	// Replayed to point at the team members that break the season's special rule.
	public GameObject violateAnimation;

	[HideInInspector]
	public PageLeagueRecordHeader pageLeagueRecordHeader;
	[HideInInspector]
	public PageLeagueFriendBattleRecordMatching pageLeagueFriendBattleRecordMatching;
	[HideInInspector]
	public PageLeagueFriendRequestConfirm pageLeagueFriendRequestConfirm;
	[HideInInspector]
	public PageLeagueMatching pageLeagueMatching;
	[HideInInspector]
	public PageLeagueMatchingFriendBattle pageLeagueMatchingFriendBattle;

	// The battle start effect is playing (the mask keeps the top and team pages from touches).
	[HideInInspector]
	public bool isStartBattleEffect;
	// The matching button was pressed (it takes one press until the top page opens again).
	[HideInInspector]
	public bool isClickMatchingButton;
	[HideInInspector]
	public bool isStopBackAction;
	// The league team being edited (1-based).
	[HideInInspector]
	public uint editTeamNo = 1;
	// The league whose title rewards are shown.
	[HideInInspector]
	public uint selectedRewardTitleLeagueId;
	// The ranking entry whose team is shown in the team detail.
	[HideInInspector]
	public LeagueRankingItem rankingTeamDetailItem;

	// The record list last open, to go back to from a friend request.
	private TransitMode recordMatchingMode = TransitMode.League_RecordMatching;

	public override void Awake()
	{
		base.Awake();
		SetParam(SceneList.SceneLeague);
	}

	private IEnumerator Start()
	{
		while (!SceneManager.isInitializeCommon)
		{
			yield return null;
		}
		pages.AddPage(new PageLeagueTop(this, rootPageLeagueTop));
		pages.AddPage(new ModePage(this, rootPageLeagueBrigadeTeam, mode => mode >= TransitMode.League_BrigadeTeam && mode <= TransitMode.League_ChangeTeamPositionLocked));
		pages.AddPage(new PageLeagueChangeTeamPosition(this, rootPageLeagueChangeTeamPosition));
		pages.AddPage(pageLeagueRecordHeader = new PageLeagueRecordHeader(this, rootPageLeagueRecordHeader));
		pages.AddPage(pageLeagueFriendBattleRecordMatching = new PageLeagueFriendBattleRecordMatching(this, rootPageLeagueFriendBattleRecordMatching));
		pages.AddPage(pageLeagueFriendRequestConfirm = new PageLeagueFriendRequestConfirm(this, rootPageLeagueFriendRequestConfirm));
		pages.AddPage(new PageLeagueGeneralPastRecord(this, rootPageLeagueGeneralPastRecord));
		pages.AddPage(new PageLeagueMyPastRecord(this, rootPageLeagueMyPastRecord));
		pages.AddPage(new PageLeagueRankingPlateScroller(this, rootPageLeagueRankingPlateScroller));
		pages.AddPage(pageLeagueMatching = new PageLeagueMatching(this, rootPageLeagueMatching));
		pages.AddPage(pageLeagueMatchingFriendBattle = new PageLeagueMatchingFriendBattle(this, rootPageLeagueMatchingFriendBattle));
		pages.AddPage(new PageLeagueMask(this, rootPageLeagueMask));
		AddMenuPages();
		Enter();
	}

	private void OnEnable()
	{
		if (SceneManager.isInitializeCommon && pages.list.Count > 0)
		{
			Enter();
		}
	}

	private void Enter()
	{
		cm.SceneFadeOut(() =>
		{
			TransitPage(CheckStartTransitMode(TransitMode.League_Top, ed.transitParam));
			isReady = true;
		});
	}

	protected override void Update()
	{
		base.Update();
		if (transitMode == TransitMode.League_RecordMatching || transitMode == TransitMode.League_FriendBattleRecordMatching)
		{
			recordMatchingMode = transitMode;
		}
	}

	// ---- matching ----

	public void OnClickMatching_MatchingButton(GameObject button)
	{
		if (isClickMatchingButton)
		{
			return;
		}
		isClickMatchingButton = true;
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume);
		um.SetMatching1stTime();
		StartMatching();
	}

	// Connects to the season's ranked lobby; the matching page then runs the search (a failed connect has told the player).
	private void StartMatching()
	{
		if (!um.SetupBattleOkLeague(ed.selectedSeasonId))
		{
			isClickMatchingButton = false;
			return;
		}
		sm.TransitTo(TransitMode.League_Matching);
	}

	// Stops the search here, then tells the server.
	public void OnClickMatching_CancelMatchingButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, ed.getSEVolume);
		pageLeagueMatching.StopMatching();
		nm.RtPvP2Matching(ed.selectedCycleId, ed.selectedSeasonId, NetworkManager.RtPvP2MatchingStatus.SearchCancel, (res) =>
		{
			if (NetworkManager.IsLeagueResponseOk(res.status_code))
			{
				um.SetMatching1stTime();
			}
		});
	}

	// Starts the second (wider) search: the matching page starts over on a new connection.
	public void ToMatching2ndTime()
	{
		TransitPage(TransitMode.League_Top);
		StartMatching();
	}

	// The friend battle: first the choice of host or guest (a guest enters the host's room code).
	public void OnClickFriendBattle()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume);
		sm.TransitTo(TransitMode.League_SelectFriendBattle);
	}

	// The friend battle room's start button (the host's, once the guest is ready).
	public void OnClickMatchingFriendBattle_StartButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume);
		pageLeagueMatchingFriendBattle.OcClickStartButton();
	}

	// ---- records and rankings ----

	// Back to the record list the friend request came from.
	public void OpenLeagueRecordMatching()
	{
		sm.TransitTo(recordMatchingMode);
	}

	// The friend lists changed: reloads them, then shows the record list again.
	public void ResetLeagueRecordMatching()
	{
		nm.FriendList((res) =>
		{
			if (NetworkManager.IsConflictResponseOk((StatusCode)res.status_code))
			{
				OpenLeagueRecordMatching();
				if (recordMatchingMode == TransitMode.League_FriendBattleRecordMatching)
				{
					pageLeagueFriendBattleRecordMatching.UpdateScrollList();
				}
			}
		});
	}

	public void OpenLeagueRankingTitleSelectTitle()
	{
		sm.TransitTo(TransitMode.League_RankingTitleSelectTitle);
	}

	public void OpenLeagueRankingTitleTotal()
	{
		sm.TransitTo(TransitMode.League_RankingTitleTotal);
	}

	// Shows the team of a ranking entry; back returns to the ranking it was opened from.
	public void OpenRankingTeamDetailWindow(LeagueRankingItem item, TransitMode from)
	{
		rankingTeamDetailItem = item;
		// The player's id and last play come with the detail that the row's tap asked the server for.
		Net.FriendData detail;
		if (nm.friendDetailData.friend_list.TryGetValue(item.friendData.player_id.ToString(), out detail))
		{
			item.friendData.public_id = detail.public_id;
			item.friendData.last_access_date = detail.last_access_date;
		}
		OpenTeamDetail(item.friendData, from);
	}

	// Shows a player of a list (a record's opponent, the friend battle's players) over it.
	public void OpenTeamDetail(Net.FriendData friend, TransitMode from)
	{
		teamDetailFriend = friend;
		ed.selectPlayerId = friend.player_id;
		sm.TransitTo(GetTeamDetailMode(from));
		sm.SetBackKeyCallback(() => sm.TransitTo(from));
	}

	private static TransitMode GetTeamDetailMode(TransitMode ranking)
	{
		switch (ranking)
		{
		case TransitMode.League_RankingTitleMy: return TransitMode.League_TeamDetailRankingTitleMy;
		case TransitMode.League_RankingTitleTotal: return TransitMode.League_TeamDetailRankingTitleTotal;
		case TransitMode.League_RankingWorldMy: return TransitMode.League_TeamDetailRankingWorldMy;
		case TransitMode.League_RankingWorldFriend: return TransitMode.League_TeamDetailRankingWorldFriend;
		case TransitMode.League_RankingWorldRecordMy: return TransitMode.League_TeamDetailRankingWorldRecordMy;
		case TransitMode.League_RankingWorldRecordTotal: return TransitMode.League_TeamDetailRankingWorldRecordTotal;
		case TransitMode.League_RankingWorldRecordFriend: return TransitMode.League_TeamDetailRankingWorldRecordFriend;
		case TransitMode.League_MyPastRecord: return TransitMode.League_TeamDetailMyPastRankingTotal;
		case TransitMode.League_GeneralPastRecord: return TransitMode.League_TeamDetailPastRankingWorldTotal;
		case TransitMode.League_FriendBattleRecordMatching: return TransitMode.League_TeamDetailFriendListFriendBattle;
		case TransitMode.League_RecordMatching: return TransitMode.League_TeamDetailFriendList;
		case TransitMode.League_MatchingFriendBattle: return TransitMode.League_TeamDetailFriendBattle;
		default: return TransitMode.League_TeamDetailRankingWorldTotal;
		}
	}

	// Shows the title rewards of a league: its tab is selected, the others not.
	public void ChangeRewardTitlePage(uint leagueId)
	{
		selectedRewardTitleLeagueId = leagueId;
		foreach (LeagueRewardTitleLeagueTab tab in GetComponentsInChildren<LeagueRewardTitleLeagueTab>(true))
		{
			tab.SelectLeagueTab(leagueId);
		}
		sm.TransitTo(TransitMode.League_RewardTitle);
	}

	// On the team page: replays the marks of the members that break the special rule.
	public void CheckAndPlayViolateAnim()
	{
		if (transitMode != TransitMode.League_BrigadeTeam && transitMode != TransitMode.League_BrigadeTeamLocked)
		{
			return;
		}
		violateAnimation.SetActive(false);
		violateAnimation.SetActive(true);
	}
}
