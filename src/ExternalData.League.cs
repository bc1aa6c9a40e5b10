using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// The league (RtPvP2 championship) and the arena (PvP): the schedule of both, the league master
// (cycles, seasons, leagues, titles, rankings), the player's standing, the teams, matching and
// results.
public partial class ExternalData : SingleObject<ExternalData>
{
	#region Types

	// A campaign of the league: a bonus that runs in a season type between two dates, on the
	// hours of the day and days of the week given (0 = every hour/day).
	[Serializable]
	public class RtPvP2CampaignData
	{
		public GameConfig.RtPvP2CampaignType type = GameConfig.RtPvP2CampaignType.GetPointCampaign;
		public RTPvPChampSeasonData.SeasonType seasonType;
		public uint hours;
		public uint weeks;
		public DateTime op_date;
		public DateTime ed_date;
		public float correction;
	}

	// A player's league team as it is sent to the opponent of a match.
	[Serializable]
	public class LeagueTeam
	{
		public ulong playerID;
		public string playerName = string.Empty;
		public uint playerRank;
		public uint seasonId;
		public uint titleId;
		public uint frameId;
		public uint rankPoint;
		public uint winningStreak;
		public uint totalLevel;
		public Net.CharaData[] teamCharacters = new Net.CharaData[6];

		public LeagueTeam()
		{
		}

		public LeagueTeam(LeagueTeam other)
		{
			playerID = other.playerID;
			playerName = other.playerName;
			playerRank = other.playerRank;
			seasonId = other.seasonId;
			titleId = other.titleId;
			frameId = other.frameId;
			rankPoint = other.rankPoint;
			winningStreak = other.winningStreak;
			totalLevel = other.totalLevel;
			teamCharacters = (other.teamCharacters ?? new Net.CharaData[6]).Select(c => c == null ? null : new Net.CharaData(c)).ToArray();
		}
	}

	// What the host of a match sends the guest: the battle's hash and the host's team.
	[Serializable]
	public class LeagueTeamHost
	{
		public string hash = string.Empty;
		public LeagueTeam leagueTeam = new LeagueTeam();

		public LeagueTeamHost()
		{
		}

		public LeagueTeamHost(string hash, LeagueTeam leagueTeam)
		{
			this.hash = hash;
			this.leagueTeam = new LeagueTeam(leagueTeam);
		}
	}

	// A row of a league ranking, or the player's own record of a past season.
	[Serializable]
	public class LeagueRankingInfo
	{
		public ulong playerId;
		public string playerName = string.Empty;
		public uint playerRank;
		public uint seasonId;
		public uint titleId;
		public uint rank;
		public uint rankPoint;
		public uint titlePoint;
		public uint win;
		public uint lose;
		public uint rankFrame;
		public Net.CharaData[] charas = new Net.CharaData[0];

		public LeagueRankingInfo()
		{
		}

		// The player's record of a past season: the standing from the log, the rest from its
		// record text.
		public LeagueRankingInfo(ulong playerId, Net.RtPvP2LogPastData log)
		{
			if (log != null && !string.IsNullOrEmpty(log.rtpvp2_info))
			{
				LeagueRankingInfo record = StringUtil.Deserialize<LeagueRankingInfo>(log.rtpvp2_info, true);
				if (record != null)
				{
					playerName = record.playerName;
					playerRank = record.playerRank;
					seasonId = record.seasonId;
					titlePoint = record.titlePoint;
					win = record.win;
					lose = record.lose;
					rankFrame = record.rankFrame;
					charas = record.charas ?? new Net.CharaData[0];
				}
			}
			this.playerId = playerId;
			if (log != null)
			{
				rank = log.ranking;
				rankPoint = log.ranking_pt;
				titleId = log.title_id;
			}
		}
	}

	// A past season shown in the world record list.
	[Serializable]
	public class LeagueRankingWorldRecordInfo
	{
		public uint seasonId;
		public string title = string.Empty;
	}

	// A league or title plate of the ranking plate list.
	[Serializable]
	public class LeagueRankingPlateInfo
	{
		public uint seasonId;
		public uint leagueId;
		public uint titleId;
		public bool isSelected;
	}

	// The outcome of the last arena battle as the result page shows it.
	public class PvPResultData
	{
		public uint result;
		public uint get_point;
		public uint tokkouArenaPoint;
		public int maxFloor;
		public Net.PlayerPvPData u_pvp = new Net.PlayerPvPData();
		public Dictionary<uint, Net.BoxData> pvp_floor_event_dict = new Dictionary<uint, Net.BoxData>();
		public List<Net.CharaData> team = new List<Net.CharaData>();
	}

	[Serializable]
	public class LeagueFriendBattleRecordMatchingInfo : LeagueRecordMatchingInfo
	{
	}

	#endregion

	#region Schedule and league master

	public Schedule schedule = new Schedule();
	LeagueMaster leagueMaster = new LeagueMaster();

	public void SetLeagueMaster(LeagueMaster master)
	{
		leagueMaster = master ?? new LeagueMaster();
	}

	// The battle rules of the season being played (none when it has no rules).
	public RTPvPChamp.ClientRuleData[] GetLeagueBattleRules()
	{
		RTPvPChamp.ClientRuleData[] rules;
		return leagueMaster.seasonRules.TryGetValue(selectedSeasonId, out rules) ? rules : null;
	}

	public RTPvPChampCycleData GetLeagueCycleData(uint cycleId)
	{
		return leagueMaster.cycles.Find(c => c.cycleId == cycleId);
	}

	RTPvPChampSeasonData GetLeagueSeasonData(uint seasonId)
	{
		return leagueMaster.seasons.Find(s => s.seasonId == seasonId);
	}

	public RTPvPChampLeagueListData GetLeagueLeagueDataFromLeagueId(uint leagueId)
	{
		return leagueMaster.leagues.Find(l => l.leagueId == leagueId);
	}

	public RTPvPChampTitleData GetLeagueTitleData(uint titleId)
	{
		return leagueMaster.titles.Find(t => t.titleId == titleId);
	}

	// The titles from the lowest to the highest.
	List<RTPvPChampTitleData> sortedLeagueTitles
	{
		get { return leagueMaster.titles.OrderBy(t => t.titlePoint).ThenBy(t => t.titleId).ToList(); }
	}

	public List<uint> GetLeagueTitleIds()
	{
		return sortedLeagueTitles.Select(t => t.titleId).ToList();
	}

	// The place of the title on the ladder (0 = lowest); an unknown title counts as the lowest.
	public int GetLeagueTitleIndex(uint titleId)
	{
		return Math.Max(0, GetLeagueTitleIds().IndexOf(titleId));
	}

	// The highest title that the title points reach (0 when they reach none).
	public uint GetLeagueTitleID(uint titlePoint)
	{
		RTPvPChampTitleData title = sortedLeagueTitles.LastOrDefault(t => t.titlePoint <= titlePoint);
		return title == null ? 0 : title.titleId;
	}

	public RTPvPChampTitleData GetLeagueLastTitleData()
	{
		return sortedLeagueTitles.LastOrDefault();
	}

	public uint selectedLeagueLastTitleId
	{
		get
		{
			RTPvPChampTitleData last = GetLeagueLastTitleData();
			return last == null ? 0 : last.titleId;
		}
	}

	public uint GetLeagueNecessaryTitlePoint(uint titleId)
	{
		RTPvPChampTitleData title = GetLeagueTitleData(titleId);
		return title == null ? 0 : title.titlePoint;
	}

	public uint GetLeagueId(uint titleId)
	{
		RTPvPChampTitleData title = GetLeagueTitleData(titleId);
		return title == null ? 0 : title.leagueId;
	}

	public string GetLeagueLeagueText(uint titleId)
	{
		RTPvPChampLeagueListData league = GetLeagueLeagueDataFromLeagueId(GetLeagueId(titleId));
		return league == null ? string.Empty : GetLanguageData(league.leagueNameLangId);
	}

	public string GetLeagueTitleText(uint titleId)
	{
		RTPvPChampTitleData title = GetLeagueTitleData(titleId);
		return title == null ? string.Empty : GetLanguageData(title.nameLangId);
	}

	public string GetSmallLeaguePlateSpriteName(uint leagueId)
	{
		RTPvPChampLeagueListData league = GetLeagueLeagueDataFromLeagueId(leagueId);
		return league == null ? string.Empty : league.plateSSprite;
	}

	public string GetLargeLeaguePlateSpriteName(uint leagueId)
	{
		RTPvPChampLeagueListData league = GetLeagueLeagueDataFromLeagueId(leagueId);
		return league == null ? string.Empty : league.plateLSprite;
	}

	public string GetSmallLeagueIconSpriteName(uint leagueId)
	{
		RTPvPChampLeagueListData league = GetLeagueLeagueDataFromLeagueId(leagueId);
		return league == null ? string.Empty : league.iconSSprite;
	}

	public string GetLargeLeagueIconSpriteName(uint leagueId)
	{
		RTPvPChampLeagueListData league = GetLeagueLeagueDataFromLeagueId(leagueId);
		return league == null ? string.Empty : league.iconLSprite;
	}

	// The title the cycle's prelim asks for, by region.
	uint GetPrelimTitleId(uint cycleId)
	{
		RTPvPChampCycleData cycle = GetLeagueCycleData(cycleId);
		return cycle == null ? 0 : (isJPResion ? cycle.prelimTitleId : cycle.prelimTitleId_Global);
	}

	public string GetPrelimLeagueString(uint cycleId)
	{
		return GetLeagueLeagueText(GetPrelimTitleId(cycleId));
	}

	public string GetPrelimTitleString(uint cycleId)
	{
		return GetLeagueTitleText(GetPrelimTitleId(cycleId));
	}

	// The season changes units, equipment or skills.
	public bool IsLeagueItemUpdate(uint seasonId)
	{
		LeagueItemInfo info = leagueMaster.items.Find(i => i.seasonId == seasonId);
		return info != null && info.IsUpdate();
	}

	// The news of the season being played (0 = none).
	public uint GetLeagueCurrentNewsId()
	{
		uint newsId;
		return leagueMaster.seasonNews.TryGetValue(getCurrentLeagueSeasonId, out newsId) ? newsId : 0;
	}

	#endregion

	#region League schedule and seasons

	// The league cycle that runs now or comes next: the first on the schedule that has not ended.
	public Net.RtPvP2OpenData getLeagueOpenData
	{
		get
		{
			DateTime now = TimeUtility.GetNow();
			return schedule.league.Where(o => now < o.ed_date_f && GetLeagueCycleData(o.rtpvp2_id) != null).OrderBy(o => o.ed_date_f).FirstOrDefault();
		}
	}

	public bool isExistOpenLeague { get { return getLeagueOpenData != null; } }

	public uint getOpenLeagueCycleId
	{
		get
		{
			Net.RtPvP2OpenData open = getLeagueOpenData;
			return open == null ? 0 : open.rtpvp2_id;
		}
	}

	// The part of the cycle by the dates: Academy before the prelim, Prelim, Exhibition between
	// the prelim and the final, Final.
	public RTPvPChampSeasonData.SeasonType GetOpenLeagueSeasonType(Net.RtPvP2OpenData openData)
	{
		if (openData == null)
		{
			return RTPvPChampSeasonData.SeasonType.Academy;
		}
		DateTime now = TimeUtility.GetNow();
		if (now < openData.op_date_p)
		{
			return RTPvPChampSeasonData.SeasonType.Academy;
		}
		if (now < openData.ed_date_p)
		{
			return RTPvPChampSeasonData.SeasonType.Prelim;
		}
		if (now < openData.op_date_f)
		{
			return RTPvPChampSeasonData.SeasonType.Exhibition;
		}
		return RTPvPChampSeasonData.SeasonType.Final;
	}

	// The season of the cycle that runs now: the prelim and final seasons in their periods, the
	// cycle's other season (seasonId_e) outside them.
	uint GetLeagueSeasonId(Net.RtPvP2OpenData openData)
	{
		RTPvPChampCycleData cycle = openData == null ? null : GetLeagueCycleData(openData.rtpvp2_id);
		if (cycle == null)
		{
			return 0;
		}
		switch (GetOpenLeagueSeasonType(openData))
		{
		case RTPvPChampSeasonData.SeasonType.Prelim:
			return cycle.seasonId_p;
		case RTPvPChampSeasonData.SeasonType.Final:
			return cycle.seasonId_f;
		default:
			return cycle.seasonId_e;
		}
	}

	// The type of the season being played, as its master data says (Academy or Exhibition for the
	// days around the prelim).
	public RTPvPChampSeasonData.SeasonType GetCurrentLeagueSeasonType(Net.RtPvP2OpenData openData)
	{
		RTPvPChampSeasonData season = GetLeagueSeasonData(GetLeagueSeasonId(openData));
		return season == null ? GetOpenLeagueSeasonType(openData) : (RTPvPChampSeasonData.SeasonType)season.seasonType;
	}

	public uint getCurrentLeagueSeasonId { get { return GetLeagueSeasonId(getLeagueOpenData); } }

	uint getOpenLeagueSeasonId { get { return getCurrentLeagueSeasonId; } }

	// True once when the league's season changed since the home last moved its reel to it.
	uint seenLeagueSeasonId;

	public bool isChangeLeagueSeason
	{
		get { return getCurrentLeagueSeasonId != 0 && getCurrentLeagueSeasonId != seenLeagueSeasonId; }
		set { seenLeagueSeasonId = value ? 0 : getCurrentLeagueSeasonId; }
	}

	public string GetOpenLeagueSeasonString(Net.RtPvP2OpenData openData)
	{
		return openData == null ? string.Empty : TimeUtility.CalcTimeDifference(openData.op_date_p).ToString("yyyy/MM/dd HH:mm");
	}

	public string GetLeagueRemainTimeString(DateTime endDate)
	{
		return GetRemainTimeText(endDate);
	}

	// Selects the league's open cycle and season and the mission they are fought on; false when
	// no league runs or its season has no mission.
	public bool SetLeagueMissionData()
	{
		Net.RtPvP2OpenData open = getLeagueOpenData;
		RTPvPChampSeasonData season = GetLeagueSeasonData(GetLeagueSeasonId(open));
		if (open == null || season == null)
		{
			return false;
		}
		StageData stage = GetStageData((int)season.stageId);
		if (stage == null || stage.missionList.Count == 0)
		{
			return false;
		}
		selectedCycleId = open.rtpvp2_id;
		selectedSeasonId = season.seasonId;
		selectedSeasonType = (RTPvPChampSeasonData.SeasonType)season.seasonType;
		selectedLeagueMissionId = stage.missionList[0];
		stageId = stage.id;
		return true;
	}

	// League maintenance: the league is stopped or not open, only the teams can be edited.
	public bool IsLeagueMaintenanceOnlyUseTeam()
	{
		return mainteFunctionStatusCodeList.Contains(StatusCode.ServiceUnavailableRtpvp2) || getLeagueOpenData == null;
	}

	// The screen shown is a league page other than the team editing.
	public bool IsOnLeagueMaintenancePage()
	{
		if (transitParamScene != SceneList.SceneLeague.ToString())
		{
			return false;
		}
		switch (transitParamTo)
		{
		case TransitMode.League_BrigadeTeam:
		case TransitMode.League_BrigadeTeamLocked:
		case TransitMode.League_ChangeTeamPosition:
		case TransitMode.League_ChangeTeamPositionLocked:
			return false;
		default:
			return true;
		}
	}

	public Dictionary<GameConfig.RtPvP2CampaignType, RtPvP2CampaignData> GetRtPvP2CampaignData(RTPvPChampSeasonData.SeasonType seasonType)
	{
		Dictionary<GameConfig.RtPvP2CampaignType, RtPvP2CampaignData> list = new Dictionary<GameConfig.RtPvP2CampaignType, RtPvP2CampaignData>();
		DateTime now = TimeUtility.GetNow();
		foreach (RtPvP2CampaignData campaign in schedule.leagueCampaigns)
		{
			if (campaign.seasonType == seasonType && IsOpenDateTime(campaign.op_date, campaign.ed_date, now) && !list.ContainsKey(campaign.type))
			{
				list.Add(campaign.type, campaign);
			}
		}
		return list;
	}

	public Dictionary<GameConfig.RtPvP2CampaignType, float> GetRtPvP2Campaigns()
	{
		if (getLeagueOpenData == null)
		{
			return new Dictionary<GameConfig.RtPvP2CampaignType, float>();
		}
		return GetRtPvP2CampaignData(GetCurrentLeagueSeasonType(getLeagueOpenData)).ToDictionary(kv => kv.Key, kv => kv.Value.correction);
	}

	#endregion

	#region League standing and selections

	public uint selectedCycleId;
	public uint selectedSeasonId;
	public RTPvPChampSeasonData.SeasonType selectedSeasonType;
	public uint selectedLeagueMissionId;
	public uint selectedTitleRankingTitleId;
	public uint selectedTitleRankingLeagueId;
	public LeagueRankingPlateType selectedRankingPlateType = LeagueRankingPlateType.League;
	public string rankingWorldRecordTitle = string.Empty;

	// The player's standing in the cycle: the server's answer when it is about that cycle, else
	// a fresh standing at the lowest title.
	public Net.RtPvP2Data GetLeagueInfo(RTPvPChampCycleData cycleData)
	{
		Net.RtPvP2Data data = nm.rtPvP2Data == null ? null : nm.rtPvP2Data.u_rtpvp2;
		if (data != null && cycleData != null && data.rtpvp2_id == cycleData.cycleId)
		{
			return data;
		}
		List<uint> titles = GetLeagueTitleIds();
		return new Net.RtPvP2Data { rtpvp2_id = cycleData == null ? 0 : cycleData.cycleId, title_id = titles.Count > 0 ? titles[0] : 0 };
	}

	public Net.RtPvP2Data selectedLeaguePlayerLeagueData
	{
		get { return GetLeagueCycleData(selectedCycleId) == null ? null : GetLeagueInfo(GetLeagueCycleData(selectedCycleId)); }
	}

	// How far the title points went from the current title to the next (0..1).
	public float selectedLeaguePercentageToNextTitle
	{
		get
		{
			Net.RtPvP2Data data = selectedLeaguePlayerLeagueData;
			if (data == null)
			{
				return 0f;
			}
			List<RTPvPChampTitleData> titles = sortedLeagueTitles;
			int index = titles.FindIndex(t => t.titleId == data.title_id);
			if (index < 0 || index + 1 >= titles.Count)
			{
				return index < 0 ? 0f : 1f;
			}
			float from = titles[index].titlePoint;
			float to = titles[index + 1].titlePoint;
			return to <= from ? 1f : Mathf.Clamp01((data.title_pt - from) / (to - from));
		}
	}

	// The player reached the title the prelim asks for.
	public bool isCompletePrelimTitle
	{
		get
		{
			Net.RtPvP2Data data = selectedLeaguePlayerLeagueData;
			uint titleId = GetPrelimTitleId(selectedCycleId);
			return data != null && titleId != 0 && data.title_pt >= GetLeagueNecessaryTitlePoint(titleId);
		}
	}

	// The first league battle (the league tutorial battle) has been fought.
	public bool isCompleteLeagueTutorialBattle
	{
		get
		{
			Net.RtPvP2Data data = nm.rtPvP2Data == null ? null : nm.rtPvP2Data.u_rtpvp2;
			bool hasLog = nm.rtPvP2Data != null && nm.rtPvP2Data.log_past != null && nm.rtPvP2Data.log_past.Count > 0;
			return hasLog || (data != null && data.win_count + data.lose_count > 0);
		}
	}

	// The frame last seen, kept with the user info; UserInfo.UpdateLeagueFrameId moves it to the title's frame.
	public Net.FrameInfoData getFrameInfoData
	{
		get
		{
			return userInfo.leagueFrame;
		}
	}

	// Clears what the league screens keep between visits; done each time the league top starts.
	public void ClearLeagueExternalDataEveryTime()
	{
		otherLeagueTeam = null;
		opponentPlayerData = null;
		leagueResultData = null;
		isLeagueResultData = false;
		isMatched = false;
		isFriendBattle = false;
		SetLeagueMissionData();
	}

	#endregion

	#region League rankings and records

	// The ranking of the server's last league answer, by place.
	public List<LeagueRankingInfo> GetLeagueRankingInfos(LeagueRankingType rankingType)
	{
		List<LeagueRankingInfo> list = new List<LeagueRankingInfo>();
		if (nm.rtPvP2Data == null || nm.rtPvP2Data.ranking_list == null)
		{
			return list;
		}
		foreach (KeyValuePair<string, Net.PvPRankingData> row in nm.rtPvP2Data.ranking_list)
		{
			ulong playerId;
			ulong.TryParse(row.Key, out playerId);
			Net.PvPRankingData r = row.Value;
			list.Add(new LeagueRankingInfo
			{
				playerId = playerId,
				playerName = r.player_name ?? string.Empty,
				playerRank = r.player_rank,
				seasonId = rankingType == LeagueRankingType.WorldTotal ? selectedSeasonId : 0,
				titleId = r.rtpvp2_title_id,
				rank = r.ranking,
				rankPoint = r.pvp_point,
				titlePoint = r.rtpvp2_title_pt,
				win = r.win_count,
				lose = r.lose_count,
				rankFrame = r.rtpvp2_frame_id,
				charas = r.u_chara == null ? new Net.CharaData[0] : r.u_chara.Values.Select(c => new Net.CharaData(c)).ToArray(),
			});
		}
		return list.OrderBy(i => i.rank).ToList();
	}

	public string getMyPastRRankingTotalText
	{
		get
		{
			LeagueRankingInfo mine = GetLeagueRankingInfos(LeagueRankingType.WorldPastLog).Find(i => i.playerId == getPlayerId);
			return mine == null ? "-" : GetLanguageData("common_name_423", mine.rank);
		}
	}

	// The player's record of the prelim and final of a past cycle, from the server's detail answer
	// (its log holds the cycle's seasons by season id).
	Net.RtPvP2LogPastData GetPastDetailData(bool isFinal)
	{
		if (nm.rtPvP2LogPastDetailData != null && nm.rtPvP2LogPastDetailData.log_past != null)
		{
			foreach (KeyValuePair<string, Net.RtPvP2LogPastData> log in nm.rtPvP2LogPastDetailData.log_past)
			{
				RTPvPChampCycleData cycle = GetLeagueCycleData(log.Value.rtpvp2_id);
				if (cycle != null && log.Key == (isFinal ? cycle.seasonId_f : cycle.seasonId_p).ToString())
				{
					return log.Value;
				}
			}
		}
		return new Net.RtPvP2LogPastData();
	}

	public Net.RtPvP2LogPastData rtPvP2LogPrelimPastDetailData { get { return GetPastDetailData(false); } }
	public Net.RtPvP2LogPastData rtPvP2LogFinalPastDetailData { get { return GetPastDetailData(true); } }

	// The past cycles (before the open one) whose world ranking can be looked up, the newest first.
	public List<LeagueRankingWorldRecordInfo> GetLeagueRankingWorldRecordInfos()
	{
		uint openCycleId = getOpenLeagueCycleId;
		return leagueMaster.cycles.Where(c => c.cycleId != openCycleId).OrderByDescending(c => c.cycleNo)
			.Select(c => new LeagueRankingWorldRecordInfo { seasonId = c.seasonId_f, title = GetLanguageData("common_name_819", c.cycleNo % 100u) }).ToList();
	}

	// The ranking brackets' rewards by ranking id, named by the places they cover (the region's ranges; the row
	// shows them as a rank).
	public Dictionary<uint, LeagueRewardInfo> GetLeagueRankingRewardInfos()
	{
		Dictionary<uint, LeagueRewardInfo> rewards = new Dictionary<uint, LeagueRewardInfo>();
		foreach (RTPvPChampRankingData ranking in leagueMaster.rankings)
		{
			uint start = isJPResion ? ranking.rankingStart : ranking.rankingStartGlobal;
			uint end = isJPResion ? ranking.rankingEnd : ranking.rankingEndGlobal;
			string name = start == end ? start.ToString() : start + " - " + end;
			RTPvPChampReward reward = ranking.rewards.Count > 0 ? ranking.rewards[0] : new RTPvPChampReward();
			rewards[ranking.rankingId] = new LeagueRewardInfo(LeagueRewardInfo.RewardType.Ranking, name, reward, 0, isJPResion ? ranking.frameId : ranking.frameIdGlobal);
		}
		return rewards;
	}

	// The ranking menu's plates: a plate for each league (with its lowest title), or for each title of the chosen
	// league; the player's own is selected.
	public List<LeagueRankingPlateInfo> GetLeagueRankingPlateInfos(LeagueRankingPlateType type)
	{
		Net.RtPvP2Data mine = selectedLeaguePlayerLeagueData;
		uint myTitleId = mine == null ? 0 : mine.title_id;
		IEnumerable<RTPvPChampTitleData> titles = type == LeagueRankingPlateType.League
			? sortedLeagueTitles.GroupBy(t => t.leagueId).Select(g => g.First())
			: sortedLeagueTitles.Where(t => t.leagueId == selectedTitleRankingLeagueId);
		return titles.Select(t => new LeagueRankingPlateInfo
		{
			seasonId = selectedSeasonId, leagueId = t.leagueId, titleId = t.titleId,
			isSelected = type == LeagueRankingPlateType.League ? t.leagueId == GetLeagueId(myTitleId) : t.titleId == myTitleId,
		}).ToList();
	}

	// The rewards of the league's titles, from the lowest.
	public List<LeagueRewardInfo> GetLeagueTitleRewardInfos(uint leagueId)
	{
		return sortedLeagueTitles.Where(t => t.leagueId == leagueId)
			.Select(t => new LeagueRewardInfo(LeagueRewardInfo.RewardType.Title, GetLanguageData(t.nameLangId), t.reward, t.titlePoint, t.frameId)).ToList();
	}

	// Opponents of league battles and of friend battles, the newest first.
	public List<LeagueRecordMatchingInfo> leagueRecordMatchingInfos = new List<LeagueRecordMatchingInfo>();
	public List<LeagueFriendBattleRecordMatchingInfo> leagueFriendBattleRecordMatchingInfos = new List<LeagueFriendBattleRecordMatchingInfo>();
	const int LeagueRecordMax = 30;

	public int selectedLeagueFriendBattleWinCount { get { return leagueFriendBattleRecordMatchingInfos.Count(i => i.result == LeagueRecordMatchingInfo.Result.Win); } }
	public int selectedLeagueFriendBattleLoseCount { get { return leagueFriendBattleRecordMatchingInfos.Count(i => i.result == LeagueRecordMatchingInfo.Result.Lose); } }
	public int selectedLeagueFriendBattleDrawCount { get { return leagueFriendBattleRecordMatchingInfos.Count(i => i.result == LeagueRecordMatchingInfo.Result.Draw); } }

	// A battle against the matched opponent (opponentPlayerData) begins: nothing of it is sent
	// or reported yet.
	public void SetMatchingOpponentPlayer()
	{
		isLeagueResultData = false;
		leagueBattleReport = new LeagueBattleReport();
	}

	// The wins in a row of the latest league battles.
	public uint selectedLeagueWinningStreak
	{
		get
		{
			int index = leagueRecordMatchingInfos.FindIndex(i => i.result != LeagueRecordMatchingInfo.Result.Win);
			return (uint)(index < 0 ? leagueRecordMatchingInfos.Count : index);
		}
	}

	static void AddRecord<T>(List<T> list, T record) where T : LeagueRecordMatchingInfo
	{
		list.Insert(0, record);
		if (list.Count > LeagueRecordMax)
		{
			list.RemoveAt(LeagueRecordMax);
		}
	}

	#endregion

	#region League teams

	public uint currentLeagueTeamNo = 1;

	public void SetCurrentLeagueTeamNo(uint teamNo)
	{
		currentLeagueTeamNo = Math.Max(1u, teamNo);
	}

	CharaTeamMissionData GetLeagueTeam(uint teamNo)
	{
		CharaTeamMissionData team = userInfo.leagueTeams.Find(t => t.team_no == teamNo);
		if (team == null)
		{
			team = new CharaTeamMissionData { team_no = teamNo };
			// A new league team starts as the current mission team.
			if (userInfo.playerData != null)
			{
				team.SetMembers(currentMissionTeam.GetMembers());
			}
			userInfo.leagueTeams.Add(team);
		}
		return team;
	}

	// The members in place order (six places; empty places give null).
	public List<Net.CharaData> GetLeagueTeamCharaDatas(uint teamNo)
	{
		return GetLeagueTeam(teamNo).GetMembers().Select(no => no == 0 ? null : GetPlayerCharaData(no)).ToList();
	}

	public void RemoveAllCurrentLeagueTeamCharaNos()
	{
		GetLeagueTeam(currentLeagueTeamNo).SetMembers(new ulong[6]);
	}

	public void SetLeagueTeamLocation(ulong charaNo, int locationId)
	{
		CharaTeamMissionData team = GetLeagueTeam(currentLeagueTeamNo);
		team.SetMembers(PlaceTeamMember(team.GetMembers(), charaNo, locationId));
		userInfo.Save();
	}

	// Puts the picked units into the current league team at their places.
	public void ChangeLeagueTeamLocation()
	{
		foreach (SelectUICharaData s in selectCharaList)
		{
			SetLeagueTeamLocation(s.chara_no, s.location_id);
		}
	}

	public void DeleteLeagueTeamLocation()
	{
		CharaTeamMissionData team = GetLeagueTeam(currentLeagueTeamNo);
		team.SetMembers(RemoveTeamMembers(team.GetMembers(), selectCharaNoList));
		userInfo.Save();
	}

	// Selects the current league team's members (for editing the whole team at once).
	public void SelectLeagueTeamAllCharacterDatas()
	{
		SelectTeamMembers(GetLeagueTeam(currentLeagueTeamNo).GetMembers());
	}

	// The player's league team as the opponent sees it.
	public LeagueTeam myLeagueTeam
	{
		get
		{
			Net.RtPvP2Data data = selectedLeaguePlayerLeagueData ?? new Net.RtPvP2Data();
			RTPvPChampTitleData title = GetLeagueTitleData(data.title_id);
			Net.CharaData[] charas = GetLeagueTeamCharaDatas(currentLeagueTeamNo).Select(c => c == null ? null : new Net.CharaData(c)).ToArray();
			return new LeagueTeam
			{
				playerID = getPlayerId,
				playerName = status == null ? string.Empty : status.player_name,
				playerRank = getPlayerRank,
				seasonId = selectedSeasonId,
				titleId = data.title_id,
				frameId = title == null ? 0 : title.frameId,
				rankPoint = data.ranking_pt,
				winningStreak = selectedLeagueWinningStreak,
				totalLevel = (uint)charas.Where(c => c != null).Sum(c => (long)c.chara_level),
				teamCharacters = charas,
			};
		}
	}

	#endregion

	#region League matching and battle

	public LeagueTeam otherLeagueTeam;
	public LeagueRecordMatchingInfo opponentPlayerData;
	public LeagueResultData leagueResultData;
	public bool isMatched;
	public bool isFriendBattle;
	public string lastFriendBattleRoomName = string.Empty;
	public string friendBattleInputId = string.Empty;
	public string friendBattleDisplayRoomId = string.Empty;
	// Filled by the battle while it runs; sent with the result.
	public LeagueBattleReport leagueBattleReport = new LeagueBattleReport();

	// The host of the battle is the player who made the room; a CPU opponent never hosts.
	bool isLeagueHost
	{
		get
		{
			bool cpu = otherLeagueTeam == null || isCpuPlayer(otherLeagueTeam.playerID, true) || isS10CPUPlayer(otherLeagueTeam.playerID);
			return cpu || !SingleObject<ExitGames.Client.MultiplayCode.MultiplayManager>.isInstance || SingleObject<ExitGames.Client.MultiplayCode.MultiplayManager>.instance.IsHost;
		}
	}

	public LeagueTeam GetLeagueHostTeam()
	{
		return isLeagueHost ? myLeagueTeam : otherLeagueTeam;
	}

	public LeagueTeam GetLeagueGuestTeam()
	{
		return isLeagueHost ? otherLeagueTeam : myLeagueTeam;
	}

	// The opponent of the match as the records keep it.
	public LeagueRecordMatchingInfo GetOpponentPlayerData()
	{
		LeagueTeam other = otherLeagueTeam ?? new LeagueTeam();
		RTPvPChampTitleData last = GetLeagueLastTitleData();
		return new LeagueRecordMatchingInfo
		{
			playerId = other.playerID,
			playerRank = other.playerRank,
			playerName = other.playerName,
			seasonId = other.seasonId,
			leagueId = GetLeagueId(other.titleId),
			titleId = other.titleId,
			titlePoint = GetLeagueNecessaryTitlePoint(other.titleId),
			rankPoint = other.rankPoint,
			rankFrame = other.frameId,
			lastAccessDate = TimeUtility.GetNow(),
			charas = other.teamCharacters.Where(c => c != null).ToArray(),
			finalTitleFlag = last != null && other.titleId == last.titleId,
		};
	}

	// A CPU opponent of the player's strength: the player's own title and a team of the same
	// units, used when no player is found.
	public void CreateLeagueCPUOtherTeamData()
	{
		LeagueTeam mine = myLeagueTeam;
		LeagueTeam cpu = new LeagueTeam(mine);
		cpu.playerID = LeagueCpuPlayerId;
		cpu.playerName = "CPU";
		cpu.winningStreak = 0;
		otherLeagueTeam = cpu;
	}

	// The id the league's CPU opponents play under.
	public const ulong LeagueCpuPlayerId = 1;

	// The battle's end (type 1 win, 2 loss, 3 draw) is being sent: records it against the
	// opponent and counts the winning streak.
	public void SetLeagueResultData(uint type, uint giveup, uint turn, uint combo)
	{
		isLeagueResultData = true;
		LeagueRecordMatchingInfo opponent = opponentPlayerData ?? GetOpponentPlayerData();
		LeagueRecordMatchingInfo record = isFriendBattle ? new LeagueFriendBattleRecordMatchingInfo() : new LeagueRecordMatchingInfo();
		foreach (System.Reflection.FieldInfo field in typeof(LeagueRecordMatchingInfo).GetFields())
		{
			field.SetValue(record, field.GetValue(opponent));
		}
		record.result = type == 1 ? LeagueRecordMatchingInfo.Result.Win : type == 3 ? LeagueRecordMatchingInfo.Result.Draw : LeagueRecordMatchingInfo.Result.Lose;
		if (isFriendBattle)
		{
			AddRecord(leagueFriendBattleRecordMatchingInfos, (LeagueFriendBattleRecordMatchingInfo)record);
		}
		else
		{
			AddRecord(leagueRecordMatchingInfos, record);
		}
	}

	// The battle's end has been sent (a give-up after it sends nothing more).
	public bool isLeagueResultData { get; private set; }

	// The standing before the battle, for the result page to show the change.
	public LeagueResultData GetLeagueResultData(GameConfig.LeagueResultType result, bool isDisconect)
	{
		Net.RtPvP2Data data = selectedLeaguePlayerLeagueData ?? new Net.RtPvP2Data();
		LeagueResultData resultData = new LeagueResultData(result, isFriendBattle ? LeagueBattleKind.FriendBattle : LeagueBattleKind.Normal, selectedSeasonType,
			isDisconect, data.ranking_pt, getPlayerLeaguePoint, data.title_pt, data.ranking, data.title_id);
		resultData.SetUserData(getPlayerRank, getPlayerRank, 0, status == null ? 0 : status.exp);
		return resultData;
	}

	// The battle report sent with the result; after a resumed battle it is the one saved with
	// the interrupted battle.
	public List<string> GetLeagueResultInfo(bool isInterrupted)
	{
		if (isInterrupted)
		{
			Net.BattleInterruptedData.ReflectReport(ref leagueBattleReport);
		}
		List<string> info = new List<string>();
		leagueBattleReport.MostPlayer(info);
		info.Add(leagueBattleReport.deadUnit_Player.ToString());
		info.Add(leagueBattleReport.deadUnit_Opponent.ToString());
		info.Add(leagueBattleReport.exUseDamageCount.ToString());
		return info;
	}

	#endregion

	#region Friend battle

	// A friend battle room id is seven digits.
	public bool IsValidFriendBattleId()
	{
		string id = userInfo.friendBattleRoomId;
		return !string.IsNullOrEmpty(id) && id.Length == 7 && id.All(char.IsDigit);
	}

	public void SetFriendBattleId(string id)
	{
		userInfo.friendBattleRoomId = id ?? string.Empty;
		userInfo.Save();
	}

	#endregion

	#region Banners and achievement ranks

	// The league stage banners downloaded, by their name.
	public Utility.DeployBanner<string> leagueBanners = new Utility.DeployBanner<string>("LeagueBanner");

	// The title text of the achievement category shown (achieveCategory).
	public string getAchievementCategoryTitleId
	{
		get
		{
			var data = achievementsCategoryDataList.Find(c => c.category == achieveCategory);
			return data == null ? string.Empty : data.titleTextId;
		}
	}

	// True the first time it is asked once the player's rank opened the category's achievements
	// (the league needs them); from then on the opening counts as seen.
	public bool IsSawAchievementOpenRank(int category)
	{
		var data = achievementsCategoryDataList.Find(c => c.category == category);
		string key = "SawAchievementOpenRank" + category;
		if (data == null || getPlayerRank < data.openRank || PlayerPrefs.GetInt(key, 0) != 0)
		{
			return false;
		}
		PlayerPrefs.SetInt(key, 1);
		return true;
	}

	#endregion

	#region Rankings shown

	static readonly Color[] rankingColors = { new Color(1f, 0.84f, 0f), new Color(0.75f, 0.75f, 0.8f), new Color(0.8f, 0.5f, 0.2f) };

	// The top three places get gold, silver and bronze text; the others stay white.
	public void SetRankingTextColors(uint rank, UILabel label)
	{
		label.color = rank >= 1 && rank <= 3 ? rankingColors[rank - 1] : Color.white;
	}

	// The top three places show a crown sprite instead of the number.
	public string GetRankingSpriteName(uint rank)
	{
		return rank >= 1 && rank <= 3 ? "ranking_" + rank : string.Empty;
	}

	#endregion

	#region Arena (PvP)

	Dictionary<uint, ArenaList> PvPListDatas = new Dictionary<uint, ArenaList>();
	Dictionary<uint, Dictionary<int, int>> PvPPointDatas = new Dictionary<uint, Dictionary<int, int>>();
	Dictionary<uint, Dictionary<int, ArenaFloorReward>> PvPFloorRewards = new Dictionary<uint, Dictionary<int, ArenaFloorReward>>();
	Dictionary<uint, Dictionary<int, ArenaRankingReward>> PvPRankingRewards = new Dictionary<uint, Dictionary<int, ArenaRankingReward>>();
	Dictionary<uint, Dictionary<int, RankingTableData>> PvPRankingTable = new Dictionary<uint, Dictionary<int, RankingTableData>>();
	int _damageTo;
	int _damageFrom;

	public TabItemTypePvPLocation tabItemTypePvPLocation = TabItemTypePvPLocation.Parameter;
	public ArenaDeckType arenaDeckType = ArenaDeckType.Location;
	public Net.PvPOopponentData PvPOopponentData;
	// The team and the arena points the battle starts with, for the result.
	List<Net.CharaData> pvpBattleTeam = new List<Net.CharaData>();
	uint pvpPointBeforeBattle;

	// The arena season that runs now.
	public PvPData getOpenPvPData
	{
		get
		{
			DateTime now = TimeUtility.GetNow();
			return schedule.pvp.Find(p => IsOpenDateTime(p.op_date, p.ed_date, now));
		}
	}

	public uint getOpenPvPId
	{
		get
		{
			PvPData open = getOpenPvPData;
			return open == null ? 0 : open.pvp_id;
		}
	}

	public bool isExsistOpenPvP { get { return getOpenPvPId != 0; } }
	public bool isPvPClosed { get { return !isExsistOpenPvP; } }

	public DateTime GetPvPEdDate()
	{
		PvPData open = getOpenPvPData;
		return open == null ? TimeUtility.GetNow() : open.ed_date;
	}

	public Dictionary<GameConfig.PvPCampaignType, float> GetPvPCampaigns()
	{
		PvPData open = getOpenPvPData;
		return open == null ? new Dictionary<GameConfig.PvPCampaignType, float>() : new Dictionary<GameConfig.PvPCampaignType, float>(open.campaigns);
	}

	public uint getPvPMissionId
	{
		get
		{
			ArenaData arena = GetPvPData(getOpenPvPId);
			return arena == null ? 0 : arena.missionId;
		}
	}

	public string getPvPTips
	{
		get
		{
			ArenaData arena = GetPvPData(getOpenPvPId);
			return arena == null ? string.Empty : GetLanguageData(arena.tipsLangId);
		}
	}

	// Takes the rules of the open arena season for its battles.
	public void SetSelectArenaData()
	{
		ArenaData arena = GetPvPData(getOpenPvPId);
		PvPParamData = new ArenaParamData { arenaHp = arena == null || arena.arenaHp <= 0 ? 100 : arena.arenaHp };
	}

	Net.PlayerPvPData playerPvP
	{
		get { return userInfo.playerData == null || userInfo.playerData.u_pvp == null ? new Net.PlayerPvPData() : userInfo.playerData.u_pvp; }
	}

	public uint getPlayerPvPPoint { get { return playerPvP.pvp_point; } }
	public uint getPvPWinCount { get { return playerPvP.win_count; } }
	public uint getPvPLoseCount { get { return playerPvP.lose_count; } }
	public int getPvPRanking { get { return (int)playerPvP.ranking; } }

	public List<Net.PvPOopponentData> getOpponentDatas
	{
		get { return nm.opponentListData ?? new List<Net.PvPOopponentData>(); }
	}

	// The open season's points that end each floor.
	public Dictionary<int, int> getPvPPointDatas
	{
		get
		{
			Dictionary<int, int> points;
			return PvPPointDatas.TryGetValue(getOpenPvPId, out points) ? points : new Dictionary<int, int>();
		}
	}

	public Dictionary<int, ArenaRankingReward> getPvPRankingRewards
	{
		get
		{
			Dictionary<int, ArenaRankingReward> rewards;
			return PvPRankingRewards.TryGetValue(getOpenPvPId, out rewards) ? rewards : new Dictionary<int, ArenaRankingReward>();
		}
	}

	public uint getPvPFloorMaxCount { get { return getPvPPointDatas.Count == 0 ? 0 : (uint)getPvPPointDatas.Keys.Max(); } }

	// The points at which the floor ends (0 below the first floor).
	public uint GetFloorMaxPoint(uint floor)
	{
		int point;
		return floor >= 1 && getPvPPointDatas.TryGetValue((int)floor, out point) ? (uint)Math.Max(0, point) : 0;
	}

	// The floor the player's points stand on.
	public uint getPlayerPvPFloorCount { get { return GetPvPFloorOf(getPlayerPvPPoint); } }

	// The floor of the points: the first whose end is above them.
	uint GetPvPFloorOf(uint point)
	{
		uint max = getPvPFloorMaxCount;
		for (uint floor = 1; floor <= max; floor++)
		{
			if (point < GetFloorMaxPoint(floor))
			{
				return floor;
			}
		}
		return max;
	}

	bool IsExistTargetPvPFloorReward(GameConfig.PresentItemType type, uint id)
	{
		Dictionary<int, ArenaFloorReward> rewards;
		return type == GameConfig.PresentItemType.Charactor && PvPFloorRewards.TryGetValue(getOpenPvPId, out rewards)
			&& rewards.Values.Any(r => r.units.Any(u => u != null && u.unitId == id));
	}

	bool IsExistTargetPvPRankingReward(GameConfig.PresentItemType type, uint id)
	{
		return type == GameConfig.PresentItemType.Charactor && getPvPRankingRewards.Values.Any(r => r.units.Any(u => u != null && u.unitId == id));
	}

	bool IsExistTargetLeagueRankingReward(GameConfig.PresentItemType type, uint id)
	{
		return type == GameConfig.PresentItemType.Charactor && leagueMaster.rankings.Any(r => r.rewards.Any(w => w.HasUnit(id)));
	}

	bool IsExistTargetLeagueTitleReward(GameConfig.PresentItemType type, uint id)
	{
		return type == GameConfig.PresentItemType.Charactor && leagueMaster.titles.Any(t => t.reward != null && t.reward.HasUnit(id));
	}

	// The result of the last arena battle: the player's standing from the server's answer and the
	// points it brought.
	public PvPResultData pvpResultData
	{
		get
		{
			Net.PlayerPvPData pvp = playerPvP;
			uint gain = pvp.pvp_point > pvpPointBeforeBattle ? pvp.pvp_point - pvpPointBeforeBattle : 0;
			PvPResultData result = new PvPResultData
			{
				result = gain > 0 ? 1u : 0u,
				get_point = gain,
				maxFloor = (int)getPvPFloorMaxCount,
				u_pvp = pvp,
				team = pvpBattleTeam,
			};
			// The rewards of the floors the battle reached, as the server put them in the present box.
			if (nm.pvpResultRes != null)
			{
				result.pvp_floor_event_dict = nm.pvpResultRes.pvp_floor_event_dict;
			}
			return result;
		}
	}

	#endregion

	#region Arena teams

	int currentPvPTeamNo = 1;

	public Dictionary<string, Net.CharaTeamPvPData> pvpTeams
	{
		get
		{
			if (userInfo.playerData == null)
			{
				return new Dictionary<string, Net.CharaTeamPvPData>();
			}
			return userInfo.playerData.u_chara_team_pvp ?? (userInfo.playerData.u_chara_team_pvp = new Dictionary<string, Net.CharaTeamPvPData>());
		}
	}

	public int getPvPTeamCount { get { return Math.Max(1, pvpTeams.Count); } }
	public int getCurrentPvPTeamNo { get { return currentPvPTeamNo; } }

	// The current arena team's units by place (null where a place is empty).
	public List<Net.CharaData> getCurrentPvPTeamCharaDatas
	{
		get { return GetPvPTeamCharaNos((uint)currentPvPTeamNo).Select(no => no == 0 ? null : GetPlayerCharaData(no)).ToList(); }
	}

	// The roll list gives the team's index (0 = the first team).
	public void SetCurrentPvPTeam(int index)
	{
		currentPvPTeamNo = Mathf.Clamp(index + 1, 1, getPvPTeamCount);
	}

	Net.CharaTeamPvPData GetPvPTeam(uint teamNo)
	{
		Net.CharaTeamPvPData team;
		if (!pvpTeams.TryGetValue(teamNo.ToString(), out team))
		{
			team = new Net.CharaTeamPvPData { team_no = teamNo };
			pvpTeams[teamNo.ToString()] = team;
		}
		return team;
	}

	public string GetPvPTeamName(uint teamNo)
	{
		return teamNo.ToString();
	}

	public ulong[] GetPvPTeamCharaNos(uint teamNo)
	{
		return GetPvPTeam(teamNo).GetMembers();
	}

	int GetArenaHp(Net.CharaData chara)
	{
		Unit unit = chara == null || chara.chara_id == 0 ? null : GetUnit(chara.chara_id);
		return unit == null ? 0 : unit.GetHp(Math.Max(1u, chara.chara_level));
	}

	public int GetPvPTeamTotalHp(uint teamNo)
	{
		return GetPvPTeamCharaNos(teamNo).Sum(no => no == 0 ? 0 : GetArenaHp(GetPlayerCharaData(no)));
	}

	public int GetPvPOpponentTeamTotalHp(List<Net.CharaData> charas)
	{
		return charas.Sum(c => GetArenaHp(c));
	}

	public void RemoveAllCurrentPvPTeamCharaNos()
	{
		GetPvPTeam((uint)currentPvPTeamNo).SetMembers(new ulong[3]);
	}

	public void SetPvPTeamLocation(ulong charaNo, int index)
	{
		Net.CharaTeamPvPData team = GetPvPTeam((uint)currentPvPTeamNo);
		team.SetMembers(PlaceTeamMember(team.GetMembers(), charaNo, index));
	}

	// Puts the picked unit into the current arena team at its place.
	public void ChangePvPTeamLocation()
	{
		foreach (SelectUICharaData s in selectCharaList)
		{
			SetPvPTeamLocation(s.chara_no, s.location_id);
		}
	}

	public void DeletePvPTeamLocation()
	{
		Net.CharaTeamPvPData team = GetPvPTeam((uint)currentPvPTeamNo);
		team.SetMembers(RemoveTeamMembers(team.GetMembers(), selectCharaNoList));
	}

	// Selects the current arena team's members (for editing the whole team at once).
	public void SetUnitPvPAddMultiDeckMembers()
	{
		SelectTeamMembers(GetPvPTeamCharaNos((uint)currentPvPTeamNo));
	}

	// The teams were saved on the server before a battle: keeps the team that fights and the
	// points it starts from.
	public void CacheCharaTeamPvPData()
	{
		pvpBattleTeam = getCurrentPvPTeamCharaDatas;
		pvpPointBeforeBattle = getPlayerPvPPoint;
	}

	#endregion
}
