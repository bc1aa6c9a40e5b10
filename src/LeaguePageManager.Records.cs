using System.Collections.Generic;
using System.Linq;
using Net;
using UnityEngine;

// The league menu's pages: the reward and ranking choices, the records (matches, seasons), the
// rankings and the rewards (by ranking, by title).
public partial class LeaguePageManager
{
	// A page of one mode that fills its list each time it opens.
	public class PageLeagueList : PageBase
	{
		readonly TransitMode mode;
		readonly System.Action fill;

		public PageLeagueList(ManagerPageBase mpb, Transform root, TransitMode mode, System.Action fill) : base(mpb, root)
		{
			this.mode = mode;
			this.fill = fill;
		}

		public override void Update()
		{
			base.Update();
			if (isOnChanged && isOn)
			{
				fill();
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == mode;
		}
	}

	[System.Serializable]
	public class DataPageLeagueRecordMatching
	{
		public InfiniteScrollLeagueMatchingRecordList scrollList;
		public GameObject nonPeriodicRoot;
	}

	// The opponents of the player's league battles, newest first.
	public class PageLeagueRecordMatching : PageLeagueScrollBase
	{
		public PageLeagueRecordMatching(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		public override void Update()
		{
			base.Update();
			if (isOnChanged && isOn)
			{
				ResetPage();
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.League_RecordMatching || transitMode == TransitMode.League_TeamDetailFriendList;
		}

		protected override void SetPage()
		{
			mpb.ed.friendListType = ExternalData.FriendListType.LeagueRecordMatching;
			lgpm.dataPageLeagueRecordMatching.scrollList.Initialize(mpb.ed.leagueRecordMatchingInfos);
			lgpm.dataPageLeagueRecordMatching.nonPeriodicRoot.SetActive(mpb.ed.leagueRecordMatchingInfos.Count == 0);
			lgpm.pageLeagueRecordHeader.SetLeagueRecordHeader(TransitMode.League_RecordMatching);
		}
	}

	// The plates of the leagues, or of the chosen league's titles (the plates tell their items which).
	public partial class PageLeagueRankingPlateScroller
	{
		protected override void SetPage()
		{
			mpb.ed.selectedRankingPlateType = rankingPlateType;
			dataPageLeagueRankingPlateScroller.scrollList.Initialize(mpb.ed.GetLeagueRankingPlateInfos(rankingPlateType));
		}
	}

	[System.Serializable]
	public class DataPageLeagueRecordSeason
	{
		public InfiniteScrollLeagueSeasonRecordList scrollList;
	}

	[System.Serializable]
	public class DataPageLeagueRanking
	{
		public InfiniteScrollLeagueRankingList scrollList;
	}

	// A ranking as the server last answered it; it stays as it is while a row's team is shown.
	public class PageLeagueRanking : PageLeagueScrollBase
	{
		TransitMode transitMode;

		public PageLeagueRanking(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		public override void Update()
		{
			base.Update();
			TransitMode now = (TransitMode)mpb.sm.nowScene.to;
			if (now != transitMode)
			{
				bool isTeamDetail = IsTeamDetail(transitMode) || IsTeamDetail(now);
				transitMode = now;
				if (isOn && !isTeamDetail)
				{
					ResetPage();
				}
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			switch (transitMode)
			{
			case TransitMode.League_RankingWorldTotal:
			case TransitMode.League_RankingTitleTotal:
			case TransitMode.League_RankingWorldRecordTotal:
				return true;
			}
			return IsTeamDetail(transitMode);
		}

		static bool IsTeamDetail(TransitMode transitMode)
		{
			return transitMode == TransitMode.League_TeamDetailRankingWorldTotal || transitMode == TransitMode.League_TeamDetailRankingTitleTotal
				|| transitMode == TransitMode.League_TeamDetailRankingWorldRecordTotal;
		}

		protected override void SetPage()
		{
			lgpm.dataPageLeagueRanking.scrollList.Initialize(mpb.ed.GetLeagueRankingInfos(ExternalData.LeagueRankingType.WorldTotal));
		}
	}

	[System.Serializable]
	public class DataPageLeagueRankingWorldRecord
	{
		public InfiniteScrollLeagueRankingWorldRecordList scrollList;
	}

	[System.Serializable]
	public class DataPageLeagueRewardRanking
	{
		public InfiniteScrollLeagueRankingRewardList scrollList;
	}

	[System.Serializable]
	public class DataPageLeagueRewardTitle
	{
		public GameObject leagueTabPrefab;
		public UIGrid leagueTabGrid;
		public InfiniteScrollLeagueTitleRewardList scrollList;
	}

	// The title rewards of the selected league, under a tab for each league.
	public class PageLeagueRewardTitle : PageBase
	{
		uint shownLeagueId;

		public PageLeagueRewardTitle(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		DataPageLeagueRewardTitle data
		{
			get { return lgpm.dataPageLeagueRewardTitle; }
		}

		public override void Update()
		{
			base.Update();
			if (!isOn || (!isOnChanged && shownLeagueId == lgpm.selectedRewardTitleLeagueId))
			{
				return;
			}
			shownLeagueId = lgpm.selectedRewardTitleLeagueId;
			if (data.leagueTabGrid.transform.childCount == 0)
			{
				foreach (uint leagueId in mpb.ed.GetLeagueTitleIds().Select(id => mpb.ed.GetLeagueId(id)).Distinct())
				{
					LeagueRewardTitleLeagueTab tab = ResourceManager.CreateObject<LeagueRewardTitleLeagueTab>(data.leagueTabPrefab, data.leagueTabGrid.transform);
					tab.SetLeagueTab(lgpm, mpb.ed.selectedSeasonId, leagueId);
					tab.SelectLeagueTab(shownLeagueId);
				}
				data.leagueTabGrid.Reposition();
			}
			data.scrollList.Initialize(mpb.ed.GetLeagueTitleRewardInfos(shownLeagueId));
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.League_RewardTitle;
		}
	}

	[System.Serializable]
	public class DataPageLeagueSelectFriendBattle
	{
		public UIInput codeInput;
	}

	// The player shown on the team detail modes, with the buttons of a player met in the league.
	public class PageLeagueTeamDetail : PageBase
	{
		public PageLeagueTeamDetail(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		public override void Start()
		{
			base.Start();
			lgpm.teamDetail.SetFriendDetail(lgpm.teamDetailFriend, LeagueFriendDetail.Caller.MatchingList);
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode.ToString().StartsWith("League_TeamDetail");
		}
	}

	public Transform rootPageLeagueTeamDetail;
	public LeagueFriendDetail teamDetail;
	[HideInInspector]
	public Net.FriendData teamDetailFriend;
	public Transform rootPageLeagueSelectFriendBattle;
	public DataPageLeagueSelectFriendBattle dataPageLeagueSelectFriendBattle;
	public Transform rootPageLeagueSelectReward;
	public Transform rootPageLeagueSelectRanking;
	public Transform rootPageLeagueRecordMatching;
	public Transform rootPageLeagueRecordSeason;
	public Transform rootPageLeagueRanking;
	public Transform rootPageLeagueRankingWorldRecord;
	public Transform rootPageLeagueRewardRanking;
	public Transform rootPageLeagueRewardTitle;

	public DataPageLeagueRecordMatching dataPageLeagueRecordMatching;
	public DataPageLeagueRecordSeason dataPageLeagueRecordSeason;
	public DataPageLeagueRanking dataPageLeagueRanking;
	public DataPageLeagueRankingWorldRecord dataPageLeagueRankingWorldRecord;
	public DataPageLeagueRewardRanking dataPageLeagueRewardRanking;
	public DataPageLeagueRewardTitle dataPageLeagueRewardTitle;

	void AddMenuPages()
	{
		pages.AddPage(new PageLeagueTeamDetail(this, rootPageLeagueTeamDetail));
		pages.AddPage(new ModePage(this, rootPageLeagueSelectFriendBattle, mode => mode == TransitMode.League_SelectFriendBattle));
		pages.AddPage(new ModePage(this, rootPageLeagueSelectReward, mode => mode == TransitMode.League_SelectReward));
		pages.AddPage(new ModePage(this, rootPageLeagueSelectRanking, mode => mode == TransitMode.League_SelectRanking));
		pages.AddPage(new PageLeagueRecordMatching(this, rootPageLeagueRecordMatching));
		// The player's past seasons (the server's log): each opens its general ranking or the own record.
		pages.AddPage(new PageLeagueList(this, rootPageLeagueRecordSeason, TransitMode.League_RecordSeason, () => dataPageLeagueRecordSeason.scrollList.Initialize(nm.rtPvP2Data.log_past)));
		pages.AddPage(new PageLeagueRanking(this, rootPageLeagueRanking));
		// The past seasons whose world ranking can be looked at.
		pages.AddPage(new PageLeagueList(this, rootPageLeagueRankingWorldRecord, TransitMode.League_RankingWorldRecord, () => dataPageLeagueRankingWorldRecord.scrollList.Initialize(ed.GetLeagueRankingWorldRecordInfos())));
		pages.AddPage(new PageLeagueList(this, rootPageLeagueRewardRanking, TransitMode.League_RewardRanking, () => dataPageLeagueRewardRanking.scrollList.Initialize(ed.GetLeagueRankingRewardInfos())));
		pages.AddPage(new PageLeagueRewardTitle(this, rootPageLeagueRewardTitle));
	}

	// ---- the league top's menu ----

	void OpenMenuPage(TransitMode mode, AudioManager.SE_Type se = AudioManager.SE_Type.SE_SELECT)
	{
		SingleObject<AudioManager>.instance.SE_UI_play(se, ed.getSEVolume);
		sm.TransitTo(mode);
	}

	// The page opens once the server has answered the request.
	void OpenMenuPage(TransitMode mode, System.Action<System.Action<CommonData>> request)
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume);
		request(res =>
		{
			if (NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code))
			{
				sm.TransitTo(mode);
			}
		});
	}

	public void OnClickMenuReward()
	{
		OpenMenuPage(TransitMode.League_SelectReward);
	}

	public void OnClickMenuRanking()
	{
		OpenMenuPage(TransitMode.League_SelectRanking);
	}

	public void OnClickMenuRecord()
	{
		OpenMenuPage(TransitMode.League_RecordMatching);
	}

	public void OnClickSelectReward_Ranking()
	{
		OpenMenuPage(TransitMode.League_RewardRanking);
	}

	// Opens on the league of the player's title.
	public void OnClickSelectReward_Title()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume);
		Net.RtPvP2Data data = ed.selectedLeaguePlayerLeagueData;
		ChangeRewardTitlePage(ed.GetLeagueId(data == null ? 0 : data.title_id));
	}

	// The season's ranking over all titles.
	public void OnClickSelectRanking_World()
	{
		OpenMenuPage(TransitMode.League_RankingWorldTotal, done => nm.RtPvP2TRankingTotal(ed.selectedCycleId, 0, done));
	}

	public void OnClickSelectRanking_Title()
	{
		OpenMenuPage(TransitMode.League_RankingTitleSelectLeague);
	}

	public void OnClickSelectRanking_WorldRecord()
	{
		OpenMenuPage(TransitMode.League_RankingWorldRecord);
	}

	// The friend battle's host opens a room; its code shows on the matching page.
	public void OnClickSelectFriendBattle_Host()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume);
		StartFriendBattle(UIManager.FrienfBattleMatchingMode.Host);
	}

	// A guest joins the room of the code entered (the seven digits the host's page shows).
	public void OnClickSelectFriendBattle_Guest()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume);
		string code = dataPageLeagueSelectFriendBattle.codeInput.value;
		if (string.IsNullOrEmpty(code))
		{
			cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.MultiNothingPassword, null);
			return;
		}
		if (code.Length != 7 || !code.All(char.IsDigit))
		{
			cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.MultiWrongPassword, null);
			return;
		}
		ed.friendBattleInputId = code;
		um.originalPW = um.GetOriginalPW();
		StartFriendBattle(UIManager.FrienfBattleMatchingMode.Guest);
	}

	// The room's lobby is joined, then the matching page waits for the other player.
	void StartFriendBattle(UIManager.FrienfBattleMatchingMode mode)
	{
		if (um.SetupBattleOkFriendBattle(mode))
		{
			sm.TransitTo(TransitMode.League_MatchingFriendBattle);
		}
	}

	// The record header's tabs.
	public void OnClickRecordMatchingTab()
	{
		OpenMenuPage(TransitMode.League_RecordMatching, AudioManager.SE_Type.SE_TAB_CHOICE);
	}

	public void OnClickRecordFriendBattleTab()
	{
		OpenMenuPage(TransitMode.League_FriendBattleRecordMatching, AudioManager.SE_Type.SE_TAB_CHOICE);
	}

	// The past seasons: the server's log of them, then their list.
	public void OnClickRecordSeason()
	{
		OpenMenuPage(TransitMode.League_RecordSeason, done => nm.RtPvP2Top(ed.selectedCycleId, true, done));
	}
}
