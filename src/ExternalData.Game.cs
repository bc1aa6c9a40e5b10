using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// The game's progress as the screens read it: missions and stages (clears, open dates, limited
// plays), the tower (Shinobi Road) and its teams, the battle results, multiplay rooms, the
// league's final qualification, news, descriptions and the unit growth checks.
public partial class ExternalData : SingleObject<ExternalData>
{
	public enum MissionPlayMode
	{
		Solo,
		MultiHost,
		MultiGuest,
		Tower,
		PvP,
		League,
		FriendBattle,
		// No mission chosen (the team screens of the unit menu).
		None,
	}

	public enum FriendListType
	{
		List,
		Request,
		Accept,
		MailBox,
		FriendSelect,
		ResultFriendRequest,
		LeagueRecordMatching,
		LeagueFriendBattleMatcing,
	}

	public enum TabItemTypeLocation
	{
		Parameter,
		BadySkill,
		FieldSkill,
	}

	public enum BirthdayCondition
	{
		None,
		UnderTwenty,
		OverTwenty,
	}

	public enum TowerResultType
	{
		None,
		Clear,
	}

	// The result of the mission just played; the battle stores the team as it was before, the
	// result screens compare it with the team now.
	public class MissionResultData
	{
		public List<Net.CharaData> beforeCharas = new List<Net.CharaData>();
		public int clearMap;
		public int maxHit;
		public bool denyContinue;
		public uint meetBonusNum;
		public float charaExpBonusRatio = 1f;
		public float tokkouNekobaaCoinCorrection;
		public float tokkouTrialCoinCorrection;
		public Dictionary<string, Net.EventInfoData> map_first_event_info = new Dictionary<string, Net.EventInfoData>();
		public Dictionary<string, Net.EventInfoData> map_event_info = new Dictionary<string, Net.EventInfoData>();
		public Dictionary<string, Net.EventInfoData> mission_event_info = new Dictionary<string, Net.EventInfoData>();
		public Dictionary<string, Net.EventInfoData> mission_bonus_event_info = new Dictionary<string, Net.EventInfoData>();
		public Dictionary<string, Net.EventInfoData> hit_bonus_event_info = new Dictionary<string, Net.EventInfoData>();
		public Dictionary<string, MapEventInfoData> rare_map_event_info = new Dictionary<string, MapEventInfoData>();

		// The same units as they are now (after the server applied the result).
		public List<Net.CharaData> afterCharas
		{
			get
			{
				ExternalData ed = SingleObject<ExternalData>.instance;
				return beforeCharas.Select(c => c == null ? null : ed.GetPlayerCharaData(c.chara_no)).ToList();
			}
		}
	}

	// How often a mission with a daily limit was played today.
	public class LimitedMissionInfo
	{
		public uint count;
		public uint limitedCount;

		public bool CanChallenge()
		{
			return count < limitedCount;
		}
	}

	// The players of a multiplay room, as the host sends them to the guests.
	public class MultiPlayerList
	{
		public Net.MultiJoinPlayerData multi_host;
		public Dictionary<string, Net.MultiJoinPlayerData> multi_guest = new Dictionary<string, Net.MultiJoinPlayerData>();
	}

	// An invitation to a multiplay room.
	public class MailData
	{
		public string room_id = string.Empty;
	}

	// The master data of stage opening: stage open periods and tower periods (master/stageopen.json).
	class StageOpenFile
	{
		public List<Net.StageOpenData> stages = new List<Net.StageOpenData>();
		public List<TowerOpenData> towers = new List<TowerOpenData>();
	}

	// A period in which a tower stage is open.
	public class TowerOpenData
	{
		public uint mission_stage_id;
		public DateTime op_date;
		public DateTime ed_date;
	}

	const int TowerTeamCount = 3;
	const uint LuckMax = 99;
	const uint PlusMax = 99;

	List<Net.StageOpenData> stageOpenDatas = new List<Net.StageOpenData>();
	List<TowerOpenData> towerOpenDatas = new List<TowerOpenData>();
	List<Net.NewsData> newsList = new List<Net.NewsData>();

	public MissionResultData missionResultData = new MissionResultData();
	public MissionResultData sroadResultData = new MissionResultData();
	public TowerResultType towerResultType = TowerResultType.None;
	public uint[] interruptedEnemySets = new uint[0];
	public bool isBattleCharaDetail;
	public bool isMemberChange;
	public bool isMemberChangeConnectSkillAnimFlag;
	public bool isDisableTelop;
	public ulong selectPlayerId;
	public MailData selectMailData = new MailData();
	public MultiPlayerList multi_player_list = new MultiPlayerList();
	public List<StatusCode> mainteFunctionStatusCodeList = new List<StatusCode>();
	public AchievementPopupState beginnerPopupState = AchievementPopupState.closed;
	public Utility.DeployBanner<uint> homeBgs = new Utility.DeployBanner<uint>("HomeBg");

	void SetStageOpenData(UnityEngine.Object asset)
	{
		StageOpenFile file = Read<StageOpenFile>(asset);
		stageOpenDatas = file.stages;
		towerOpenDatas = file.towers;
	}

	#region Mission progress

	Net.MissionData GetMissionData(uint _missionId)
	{
		Net.MissionData data;
		if (userInfo.playerData == null || userInfo.playerData.u_mission == null)
		{
			return null;
		}
		return userInfo.playerData.u_mission.TryGetValue(_missionId.ToString(), out data) ? data : null;
	}

	public bool IsMissionClear(uint _missionId)
	{
		Net.MissionData data = GetMissionData(_missionId);
		return data != null && data.clear_count > 0;
	}

	// Which of the mission's sub-missions were achieved, in the mission's order.
	public bool[] GetSubMissionProgress(uint _missionId)
	{
		MissionInfo info = GetMissionInfo(_missionId);
		Net.MissionData data = GetMissionData(_missionId);
		if (info == null)
		{
			return new bool[0];
		}
		return info.subMission.Select(id => data != null && data.sub_missions != null && data.sub_missions.Contains(id)).ToArray();
	}

	public bool IsStageClear(StageData _stage)
	{
		return _stage != null && _stage.missionList.Count > 0 && _stage.missionList.All(IsMissionClear);
	}

	public int getSelectMissionStamina
	{
		get
		{
			MissionInfo info = GetMissionInfo(missionId);
			return info == null ? 0 : (int)info.stamina;
		}
	}

	// The selected stage's missions that can be played (each after the one before it is cleared),
	// in order, with their clear flags.
	public Dictionary<uint, bool> GetSelectStageCategoryProgressList()
	{
		Dictionary<uint, bool> list = new Dictionary<uint, bool>();
		StageData stage = GetStageData(stageId);
		if (stage == null)
		{
			return list;
		}
		foreach (uint id in stage.missionList)
		{
			bool clear = IsMissionClear(id);
			list[id] = clear;
			if (!clear)
			{
				break;
			}
		}
		return list;
	}

	public uint GetNextMissionId(Dictionary<uint, bool> _progress, uint _missionId)
	{
		bool found = false;
		foreach (uint id in _progress.Keys)
		{
			if (found)
			{
				return id;
			}
			found = id == _missionId;
		}
		MissionInfo info = GetMissionInfo(_missionId);
		return info == null ? 0 : info.nextMissionId;
	}

	// A mission that opens by the player's limited jewel total.
	public bool IsJudgmentOpenMission(uint _missionId)
	{
		MissionInfo info = GetMissionInfo(_missionId);
		return info != null && info.openJewelLimitedTotalCount > 0;
	}

	// Missions with a daily limit of plays; null for a mission without one.
	public LimitedMissionInfo GetLimitedMission(uint _missionId)
	{
		MissionInfo info = GetMissionInfo(_missionId);
		if (info == null || info.limitedCount == 0)
		{
			return null;
		}
		Net.MissionData data = GetMissionData(_missionId);
		bool today = data != null && data.play_date.Date == TimeUtility.GetNow().Date;
		return new LimitedMissionInfo { count = today ? data.play_count : 0, limitedCount = info.limitedCount };
	}

	public bool isRemainLimitedMissionCount(int _category, int _stageId)
	{
		StageData stage = GetStageData((GameConfig.StageCategory)_category, _stageId);
		if (stage == null)
		{
			return false;
		}
		return stage.missionList.Select(id => GetLimitedMission(id)).All(l => l == null) || stage.missionList.Select(id => GetLimitedMission(id)).Any(l => l != null && l.CanChallenge());
	}

	// For the mission being played.
	public bool isRemainLimitedMissionCount()
	{
		LimitedMissionInfo limited = GetLimitedMission(missionId);
		return limited == null || limited.CanChallenge();
	}

	public GameConfig.StoryMode missionStoryMode = GameConfig.StoryMode.Prologue;

	// Before (prologue) and after (epilogue) the battle: when the mission has a story picture of
	// that mode, hasStory runs (it plays it if the player wants stories), else noStory.
	public void SetMissionStoryMode(uint _missionId, GameConfig.StoryMode _mode, Action hasStory, Action noStory)
	{
		missionStoryMode = _mode;
		if (storyTextureList.Contains(string.Format("story_{0}_{1}", _missionId, (int)_mode)))
		{
			hasStory();
		}
		else
		{
			noStory();
		}
	}

	// The in-app first battle is the tutorial's start event.
	public bool IsInAppFirstBattle
	{
		get
		{
			TutorialData step = SingleObject<SceneManager>.instance.getNowPlayTutorialData;
			return step != null && step.category == (ushort)TutorialDataAsset.Categorys.StartEvent;
		}
	}

	// The kind of drop icon for the drop of a map: 0 none, else the dropped unit's rarity.
	public int GetUnitDropIconRare(int _mapIndex)
	{
		Net.DropUnitData drop = userInfo.dropUnitsData.Find(d => d != null && d.map_index == _mapIndex);
		Unit unit = drop == null ? null : GetUnit(drop.chara_id);
		return unit == null ? 0 : unit.rare;
	}

	// The reward of the given item type in a result's reward table (0 when none).
	public static int getRewardValue(Dictionary<string, Net.EventInfoData> _rewards, GameConfig.PresentItemType _type)
	{
		if (_rewards == null)
		{
			return 0;
		}
		return (int)_rewards.Values.Where(r => r != null && r.boxData != null && r.boxData.type == (uint)_type).Sum(r => (long)r.boxData.num);
	}

	#endregion

	#region Stages and open dates

	Net.StageOpenData PermanentOpen(uint _stageId)
	{
		return new Net.StageOpenData { stage_id = _stageId, sort_no = _stageId, op_date = DateTime.MinValue, ed_date = DateTime.MaxValue };
	}

	// A stage with no period in the master data is always open.
	List<Net.StageOpenData> GetStageOpenDatas(uint _stageId)
	{
		List<Net.StageOpenData> list = stageOpenDatas.FindAll(o => o.stage_id == _stageId);
		if (list.Count == 0)
		{
			list.Add(PermanentOpen(_stageId));
		}
		return list;
	}

	public bool IsOpenDateStage(GameConfig.StageCategory _category, uint _stageId)
	{
		return GetStageOpenDatas(_stageId).Exists(o => IsOpenDateTime(o.op_date, o.ed_date));
	}

	// The period that runs now, else the next to come; null when all have ended.
	public Net.StageOpenData GetOpenDataStageNearest(uint _stageId)
	{
		DateTime now = TimeUtility.GetNow();
		return GetStageOpenDatas(_stageId).Where(o => now < o.ed_date).OrderBy(o => o.op_date > now).ThenBy(o => o.op_date).FirstOrDefault();
	}

	public Net.StageOpenData GetOpenDateStage(StageData _stage)
	{
		return _stage == null ? null : GetOpenDataStageNearest((uint)_stage.id) ?? PermanentOpen((uint)_stage.id);
	}

	// A story stage opens when the stage before it in its category is cleared; other stages open
	// by their dates only.
	public bool IsOpenMission(GameConfig.StageCategory _category, uint _stageId)
	{
		List<StageData> stages = GetStageDatas(_category);
		int index = stages.FindIndex(s => s.id == (int)_stageId);
		if (index < 0)
		{
			return false;
		}
		switch (_category)
		{
		case GameConfig.StageCategory.Story:
		case GameConfig.StageCategory.StoryHard:
		case GameConfig.StageCategory.SideStory:
		case GameConfig.StageCategory.SideStoryHard:
			return index == 0 || IsStageClear(stages[index - 1]);
		}
		return true;
	}

	public bool IsOpenStage(uint _stageId)
	{
		StageData stage = GetStageData((int)_stageId);
		return stage != null && IsOpenDateStage((GameConfig.StageCategory)stage.category, _stageId) && IsOpenMission((GameConfig.StageCategory)stage.category, _stageId);
	}

	// Open, but none of its missions was played yet.
	public bool IsNewStage(GameConfig.StageCategory _category, uint _stageId)
	{
		StageData stage = GetStageData(_category, (int)_stageId);
		return stage != null && IsOpenMission(_category, _stageId) && !stage.missionList.Exists(id => GetMissionData(id) != null);
	}

	// The hard stories open when the first stage of the normal story is cleared.
	public bool IsReleaseStoryHard()
	{
		return IsStageClear(GetStageDatas(GameConfig.StageCategory.Story).FirstOrDefault());
	}

	public bool IsReleaseSideStoryHard()
	{
		return IsStageClear(GetStageDatas(GameConfig.StageCategory.SideStory).FirstOrDefault());
	}

	// The side story stages the player has begun.
	public List<StageData> progressSideStoryStages
	{
		get { return GetStageDatas(GameConfig.StageCategory.SideStory).FindAll(s => s.missionList.Exists(IsMissionClear)); }
	}

	#endregion

	#region Tower

	public uint currentTowerTeamNo = 1;
	public uint selectedTowerStageId;
	public uint selectedTowerMissionId;
	public TransitMode towerStartTransitMode = TransitMode.Tower_Top;
	List<uint> usedTowerTeams = new List<uint>();
	List<uint> defeatedTowerTeams = new List<uint>();

	// The tower period running now.
	public TowerOpenData openTowerStageOpenData
	{
		get { return towerOpenDatas.Find(o => IsOpenDateTime(o.op_date, o.ed_date)); }
	}

	public bool isExistOpenTower { get { return openTowerStageOpenData != null; } }

	public uint openTowerStageId
	{
		get
		{
			TowerOpenData open = openTowerStageOpenData;
			return open == null ? 0 : open.mission_stage_id;
		}
	}

	public DateTime openTowerEdDate
	{
		get
		{
			TowerOpenData open = openTowerStageOpenData;
			return open == null ? TimeUtility.GetNow() : open.ed_date;
		}
	}

	public int selectedTowerStamina
	{
		get
		{
			MissionInfo info = GetMissionInfo(selectedTowerMissionId);
			return info == null ? 0 : (int)info.stamina;
		}
	}

	// Selects the open tower's stage and its first mission not yet cleared (the last when all
	// are); false when no tower is open.
	public bool SetTowerMissionData()
	{
		StageData stage = isExistOpenTower ? GetStageData(GameConfig.StageCategory.SRoad, (int)openTowerStageId) : null;
		if (stage == null || stage.missionList.Count == 0)
		{
			selectedTowerStageId = 0;
			selectedTowerMissionId = 0;
			return false;
		}
		selectedTowerStageId = (uint)stage.id;
		selectedTowerMissionId = stage.missionList.FirstOrDefault(id => !IsMissionClear(id));
		if (selectedTowerMissionId == 0)
		{
			selectedTowerMissionId = stage.missionList[stage.missionList.Count - 1];
		}
		stageId = stage.id;
		stageTypeIndex = (int)GameConfig.StageCategory.SRoad;
		missionId = selectedTowerMissionId;
		battleMode = GameConfig.BattleMode.Tower;
		SetMissionPlayMode(MissionPlayMode.Tower);
		StageData s = stage;
		userInfo.selectMissionData.SetStageData(s.id, s.publicID, GetLanguageData("STAGE") + s.publicID, GetLanguageData(s.langStageNameId), GameConfig.StageCategory.SRoad);
		MissionInfo info = GetMissionInfo(selectedTowerMissionId);
		if (info != null)
		{
			userInfo.selectMissionData.SetMissionData((int)info.missionId, IsMissionClear(info.missionId), info.publicID, GetLanguageData(info.langMissionTitleId), GetSubMissionProgress(info.missionId), false);
		}
		towerStartTransitMode = TransitMode.Tower_Top;
		usedTowerTeams.Clear();
		defeatedTowerTeams.Clear();
		towerResultType = TowerResultType.None;
		GetTowerTeam(1);
		return true;
	}

	CharaTeamMissionData GetTowerTeam(uint _teamNo)
	{
		while (userInfo.towerTeams.Count < TowerTeamCount)
		{
			userInfo.towerTeams.Add(new CharaTeamMissionData { team_no = (uint)userInfo.towerTeams.Count + 1 });
		}
		int index = Mathf.Clamp((int)_teamNo - 1, 0, userInfo.towerTeams.Count - 1);
		return userInfo.towerTeams[index];
	}

	// The team's members in place order; empty places give null.
	public List<Net.CharaData> GetTowerTeamCharaDatas(uint _teamNo)
	{
		return GetTowerTeam(_teamNo).GetMembers().Select(no => no == 0 ? null : GetPlayerCharaData(no)).ToList();
	}

	public List<Net.CharaData> GetTowerTeamAllCharaDatas()
	{
		List<Net.CharaData> list = new List<Net.CharaData>();
		for (uint no = 1; no <= TowerTeamCount; no++)
		{
			list.AddRange(GetTowerTeamCharaDatas(no));
		}
		return list;
	}

	// Every tower team's members by chara_no, teams one after the other ("no,no,...").
	public string GetTowerTeamAllCharaNos()
	{
		List<string> nos = new List<string>();
		for (uint no = 1; no <= TowerTeamCount; no++)
		{
			nos.AddRange(GetTowerTeam(no).GetMembers().Select(n => n.ToString()));
		}
		return string.Join(",", nos.ToArray());
	}

	public string GetTowerTeamName(int _teamNo)
	{
		return _teamNo.ToString();
	}

	public int GetTowerTeamHP(uint _teamNo)
	{
		int hp = 0;
		foreach (Net.CharaData chara in GetTowerTeamCharaDatas(_teamNo))
		{
			Unit unit = chara == null ? null : GetUnit(chara.chara_id);
			if (unit != null)
			{
				hp += UnitBase.GetHpWithPlusAndAbility(unit, chara.chara_level, chara);
			}
		}
		return hp;
	}

	// The tower team (1..) the unit is in, 0 when in none.
	public int GetTowerTeamContainsCharacter(ulong _charaNo)
	{
		if (_charaNo == 0)
		{
			return 0;
		}
		for (uint no = 1; no <= TowerTeamCount; no++)
		{
			if (GetTowerTeam(no).GetMembers().Contains(_charaNo))
			{
				return (int)no;
			}
		}
		return 0;
	}

	public void RemoveAllTowerTeamCharaNos(uint _teamNo)
	{
		GetTowerTeam(_teamNo).SetMembers(new ulong[6]);
	}

	// Takes the unit out of every tower team.
	public void RemoveTowerTeamCharaData(ulong _charaNo)
	{
		for (uint no = 1; no <= TowerTeamCount; no++)
		{
			CharaTeamMissionData team = GetTowerTeam(no);
			team.SetMembers(team.GetMembers().Select(n => n == _charaNo ? 0 : n).ToArray());
		}
	}

	public void SetTowerTeamCharaData(ulong _charaNo, int _locationId, uint _teamNo)
	{
		CharaTeamMissionData team = GetTowerTeam(_teamNo);
		ulong[] members = team.GetMembers();
		members[Mathf.Clamp(_locationId - 1, 0, members.Length - 1)] = _charaNo;
		team.SetMembers(members);
		userInfo.Save();
	}

	// Puts the picked unit at the place of the current team (moving it from any other tower
	// team); a picked empty place takes the unit there out. False when the place was emptied.
	public bool SelectTowerTeamCharacterData(UnitIconBase _icon, int _locationId)
	{
		ulong[] members = GetTowerTeam(currentTowerTeamNo).GetMembers();
		ulong old = members[Mathf.Clamp(_locationId - 1, 0, members.Length - 1)];
		if (_icon == null || _icon.isDelete || _icon.charaNo == 0 || old == _icon.charaNo)
		{
			if (old != 0)
			{
				RemoveTowerTeamCharaData(old);
			}
			isMemberChange = isMemberChangeConnectSkillAnimFlag = true;
			userInfo.Save();
			return false;
		}
		RemoveTowerTeamCharaData(_icon.charaNo);
		SetTowerTeamCharaData(_icon.charaNo, _locationId, currentTowerTeamNo);
		isMemberChange = isMemberChangeConnectSkillAnimFlag = true;
		return true;
	}

	// Editing the whole team: picks the unit for the first free place (the place is handed
	// back), or drops it when already picked (false).
	public bool SelectTowerTeamCharacterData(UnitIconBase _icon, ref int _locationId)
	{
		if (IsExistSelectChara(_icon))
		{
			RemoveSelectChara(_icon);
			return false;
		}
		for (int i = 1; i <= 6; i++)
		{
			if (!selectCharaList.Exists(p => p.location_id == i))
			{
				_locationId = i;
				AddSelectCharaData(_icon, i);
				return true;
			}
		}
		return false;
	}

	// Picks the current tower team's members, for editing the whole team at once.
	public void SelectTowerTeamAllCharacterDatas()
	{
		SelectTeamMembers(GetTowerTeam(currentTowerTeamNo).GetMembers());
	}

	// The battle records the teams sent out and those defeated, for the result.
	public void UpdateUsedTowerTeam(uint _teamNo)
	{
		if (!usedTowerTeams.Contains(_teamNo))
		{
			usedTowerTeams.Add(_teamNo);
		}
	}

	public void DefeatUsedTowerTeam()
	{
		uint last = usedTowerTeams.Count == 0 ? currentTowerTeamNo : usedTowerTeams[usedTowerTeams.Count - 1];
		if (!defeatedTowerTeams.Contains(last))
		{
			defeatedTowerTeams.Add(last);
		}
	}

	public string GetUsedTowerTeam()
	{
		return string.Join(",", usedTowerTeams.Select(n => n.ToString()).ToArray());
	}

	// The teams defeated in the battle.
	public string GetTowerAnalysis()
	{
		return string.Join(",", defeatedTowerTeams.Select(n => n.ToString()).ToArray());
	}

	#endregion

	#region Mission team (whole team editing) and multiplay

	// Picks the current mission team's members, for editing the whole team at once.
	public void SetUnitAddMultiDeckMembers()
	{
		ClearSelectCharaData();
		List<Net.CharaData> members = getCurrentTeamCharaDatas;
		// The five picks stand for team places 1 to 4 and 6 (UIManager.OnClickAddMultiCommit).
		for (int i = 0; i < members.Count; i++)
		{
			if (members[i] != null && i != 4)
			{
				selectCharaList.Add(new SelectUICharaData { location_id = i == 5 ? 5 : i + 1, chara_no = members[i].chara_no, chara_id = members[i].chara_id });
			}
		}
	}

	Net.MultiJoinPlayerData myJoinData
	{
		get { return new Net.MultiJoinPlayerData { player_id = getPlayerId, player_name = status == null ? string.Empty : status.player_name, player_rank = getPlayerRank, team = getCurrentTeamCharaDatas }; }
	}

	// What a guest tells the room about itself.
	public string SerializeMultiJoinGuestData
	{
		get { return StringUtil.Serialize(myJoinData); }
	}

	public void ResetMultiPlayerListData()
	{
		multi_player_list = new MultiPlayerList { multi_host = myJoinData };
	}

	public void AddMultiGuestData(string _paramsJson)
	{
		Net.MultiJoinPlayerData guest = StringUtil.Deserialize<Net.MultiJoinPlayerData>(_paramsJson);
		if (guest != null)
		{
			multi_player_list.multi_guest[guest.player_id.ToString()] = guest;
		}
	}

	public void RemoveMultiGuestData(string _playerId)
	{
		multi_player_list.multi_guest.Remove(_playerId);
	}

	public string SerializeMultiPlayerList()
	{
		if (multi_player_list.multi_host == null)
		{
			multi_player_list.multi_host = myJoinData;
		}
		return StringUtil.Serialize(multi_player_list);
	}

	public MultiPlayerList DeserializeMultiPlayerList(string _json)
	{
		return StringUtil.Deserialize<MultiPlayerList>(_json) ?? new MultiPlayerList();
	}

	// The team a player of the room brings to the multiplay battle (its own team for this player).
	public List<Net.CharaData> GetMultiPlayerTeam(string _playerId)
	{
		if (_playerId == getPlayerId.ToString())
		{
			return getCurrentTeamCharaDatas;
		}
		Net.MultiJoinPlayerData player;
		if (!multi_player_list.multi_guest.TryGetValue(_playerId, out player) && multi_player_list.multi_host != null && multi_player_list.multi_host.player_id.ToString() == _playerId)
		{
			player = multi_player_list.multi_host;
		}
		return player == null || player.team == null ? new List<Net.CharaData>() : player.team;
	}

	// The units the player brings to the multiplay battle: the mission team's members.
	public List<Net.CharaData> getMultiTeamCharaData
	{
		get { return getCurrentTeamCharaDatas.Where(c => c != null).ToList(); }
	}

	// The other players of the room who are not friends yet; in a solo mission, the helper.
	public List<Net.FriendData> getFirstMeetingPlayerList
	{
		get
		{
			if (GetMissionPlayMode() == MissionPlayMode.Solo)
			{
				return new List<Net.FriendData> { userInfo.friendData };
			}
			List<Net.MultiJoinPlayerData> players = new List<Net.MultiJoinPlayerData>(multi_player_list.multi_guest.Values);
			players.Add(multi_player_list.multi_host);
			return players.Where(p => p != null && p.player_id != getPlayerId)
				.Select(p => new Net.FriendData { player_id = p.player_id, player_name = p.player_name, player_rank = p.player_rank,
					charas = p.team.ToArray() }).ToList();
		}
	}

	// The friend battle lobbies are kept apart by league season.
	public uint getMatcingIdOffset { get { return getCurrentLeagueSeasonId; } }

	public Net.FriendData GetFriendData(ulong _playerId)
	{
		Net.FriendData friend;
		if (nm.friendListData != null && nm.friendListData.friend_list != null && nm.friendListData.friend_list.TryGetValue(_playerId.ToString(), out friend))
		{
			return friend;
		}
		if (nm.supportListData != null && (friend = nm.supportListData.Find(f => f != null && f.player_id == _playerId)) != null)
		{
			return friend;
		}
		// A player met nowhere in the lists: a blank one (player id 0), as the detail's callers read it.
		return getFirstMeetingPlayerList.Find(f => f.player_id == _playerId) ?? new Net.FriendData();
	}

	#endregion

	#region League final

	RTPvPChampCycleData selectedCycleData { get { return GetLeagueCycleData(selectedCycleId); } }

	uint GetPrelimCount(RTPvPChampCycleData _cycle)
	{
		return _cycle == null ? 0 : (isJPResion ? _cycle.prelimCount : _cycle.prelimCount_Global);
	}

	public bool isJPResion { get { return SystemConfig.isJapanRom; } }

	// The player's title reached the league of the prelim title: the limited battles for the
	// final (a fixed number of plays) begin.
	public bool isJoinS10LimitBattle
	{
		get
		{
			RTPvPChampCycleData cycle = selectedCycleData;
			Net.RtPvP2Data data = selectedLeaguePlayerLeagueData;
			if (cycle == null || data == null)
			{
				return false;
			}
			uint prelimTitleId = isJPResion ? cycle.prelimTitleId : cycle.prelimTitleId_Global;
			return prelimTitleId != 0 && GetLeagueId(data.title_id) >= GetLeagueId(prelimTitleId);
		}
	}

	int finalJoinRemainCount
	{
		get
		{
			Net.RtPvP2Data data = selectedLeaguePlayerLeagueData;
			int played = data == null ? 0 : (int)(data.win_count + data.lose_count);
			return Math.Max(0, (int)GetPrelimCount(selectedCycleData) - played);
		}
	}

	public bool isRemainFinalJoinCount { get { return finalJoinRemainCount > 0; } }

	public string GetFinalJoinRemainString(uint _cycleId)
	{
		return string.Format("{0}/{1}", finalJoinRemainCount, GetPrelimCount(GetLeagueCycleData(_cycleId)));
	}

	// Qualified for the final: the prelim title held when the limited battles are used up or the
	// prelim is over.
	public bool isCompleteJoinFinal
	{
		get { return isCompletePrelimTitle && (!isRemainFinalJoinCount || isEndPrelim); }
	}

	public bool isPlayS10Battle
	{
		get { return isJoinS10LimitBattle && selectedSeasonType == RTPvPChampSeasonData.SeasonType.Prelim; }
	}

	public bool isEndPrelim
	{
		get
		{
			Net.RtPvP2OpenData open = getLeagueOpenData;
			return open != null && TimeUtility.GetNow() >= open.ed_date_p;
		}
	}

	// The final runs in its period, and only in its hours when it is held by the hour.
	public bool isOpenFinal
	{
		get
		{
			Net.RtPvP2OpenData open = getLeagueOpenData;
			if (open == null || !IsOpenDateTime(open.op_date_f, open.ed_date_f))
			{
				return false;
			}
			bool isOpened = true;
			if (IsGuerrilla(open.hours))
			{
				GetGuerrillaOpenState(open.hours, TimeUtility.GetNow(), open.ed_date_f, out isOpened);
			}
			return isOpened;
		}
	}

	// hours: a bit for each hour of the day the content is held (0 = all day).
	public bool IsGuerrilla(uint _hours)
	{
		return (_hours & 0xFFFFFF) != 0;
	}

	static bool IsGuerrillaHour(uint _hours, DateTime _time)
	{
		return (_hours & (1u << _time.Hour)) != 0;
	}

	// When open now: the end of the current hours (isOpened true); else the next start.
	public DateTime GetGuerrillaOpenState(uint _hours, DateTime _now, DateTime _endDate, out bool isOpened)
	{
		isOpened = !IsGuerrilla(_hours) || IsGuerrillaHour(_hours, _now);
		if (!IsGuerrilla(_hours))
		{
			return _endDate;
		}
		DateTime hour = new DateTime(_now.Year, _now.Month, _now.Day, _now.Hour, 0, 0);
		for (int i = 1; i <= 24 * 8; i++)
		{
			DateTime next = hour.AddHours(i);
			if (next >= _endDate)
			{
				return _endDate;
			}
			if (IsGuerrillaHour(_hours, next) != isOpened)
			{
				return next;
			}
		}
		return _endDate;
	}

	// The end of a campaign: the end of its current hours on its weekdays (weeks: a bit for
	// each day, Sunday first; 0 = every day), else its end date.
	public DateTime GetEndGuerrilla(uint _hours, uint _weeks, DateTime _now, DateTime _endDate)
	{
		bool isDay = _weeks == 0 || (_weeks & (1u << (int)_now.DayOfWeek)) != 0;
		if (!isDay || !IsGuerrilla(_hours))
		{
			return _endDate;
		}
		bool isOpened;
		DateTime end = GetGuerrillaOpenState(_hours, _now, _endDate, out isOpened);
		return isOpened ? end : _endDate;
	}

	// The special rule of the season being played ("_" = none): "Name2:<language id>".
	string currentSpecialRule
	{
		get
		{
			RTPvPChampSeasonData season = GetLeagueSeasonData(getCurrentLeagueSeasonId);
			string rule = season == null ? "_" : (isJPResion ? season.specialRule : season.specialRuleGlobal);
			return string.IsNullOrEmpty(rule) || rule == "_" ? null : rule;
		}
	}

	RTPvPChamp.TeamRuleController GetSpecialRuleController()
	{
		string rule = currentSpecialRule;
		if (rule == null)
		{
			return new RTPvPChamp.TeamRuleController();
		}
		string[] parts = rule.Split(':');
		string langId = parts.Length > 1 ? parts[1] : parts[0];
		return parts[0] == RTPvPChampSpecialRuleAsset.StateType.Name2.ToString() ? new RTPvPChamp.Name2Reguration(langId) : new RTPvPChamp.TeamRuleController { lngId = langId, name = GetLanguageData(langId) };
	}

	public string GetLinkSpecialRuleString()
	{
		return currentSpecialRule == null ? GetLanguageData("common_name_none") : GetSpecialRuleController().name;
	}

	public bool IsViolateSpecialRules()
	{
		return GetSpecialRuleController().IsViolate();
	}

	// Player ids below this are the game's own CPU players.
	const ulong CpuPlayerIdMax = 1000;

	public bool isCpuPlayer(ulong _playerId, bool _withLeagueCpu = false)
	{
		return _playerId < CpuPlayerIdMax && (_withLeagueCpu || _playerId != LeagueCpuPlayerId);
	}

	// The CPU opponents of the prelim's limited battles.
	public bool isS10CPUPlayer(ulong _playerId)
	{
		return _playerId == LeagueCpuPlayerId && isPlayS10Battle;
	}

	// Disables the objects a league maintenance shuts (greyed, without collider).
	public void MaintenanceFunc(params GameObject[] _objects)
	{
		SetMaintenance(_objects, true);
	}

	public void NotMaintenanceFunc(params GameObject[] _objects)
	{
		SetMaintenance(_objects, false);
	}

	static void SetMaintenance(GameObject[] _objects, bool _isMaintenance)
	{
		foreach (GameObject obj in _objects)
		{
			if (obj == null)
			{
				continue;
			}
			CommonButtonSetting button = obj.GetComponent<CommonButtonSetting>();
			if (button != null)
			{
				button.ChangeGrayOutMode(_isMaintenance);
			}
			foreach (Collider collider in obj.GetComponentsInChildren<Collider>(true))
			{
				collider.enabled = !_isMaintenance;
			}
		}
	}

	#endregion

	#region News, descriptions, links

	void SetNewsList(UnityEngine.Object asset)
	{
		newsList = Read<List<Net.NewsData>>(asset);
	}

	public bool IsNewsOpen(uint _newsId)
	{
		Net.NewsData news = newsList.Find(n => n.news_id == _newsId);
		return news != null && IsOpenDateTime(news.op_date, news.ed_date);
	}

	// The open news shown when the screen of the transit mode opens.
	public Net.NewsData GetNewsData(uint _transitMode)
	{
		return newsList.Find(n => n.transit_to == _transitMode && IsOpenDateTime(n.op_date, n.ed_date));
	}

	public uint GetNewsId(uint _transitMode)
	{
		Net.NewsData news = GetNewsData(_transitMode);
		return news == null ? 0 : news.news_id;
	}

	bool IsNewsUnseen(Net.NewsData _news)
	{
		return IsOpenDateTime(_news.op_date, _news.ed_date) && userInfo.GetPlayNewsCount(_news.news_id) == 0;
	}

	public bool isNewsOpen { get { return newsList.Exists(n => n.transit_to == 0 && !n.is_event && IsNewsUnseen(n)); } }

	public bool isEventNewsOpen { get { return newsList.Exists(n => n.transit_to == 0 && n.is_event && IsNewsUnseen(n)); } }

	// The home's news list (or event news list) shows each open news of its kind: each is counted as seen.
	public void SetPlayHomeNews(bool _isEvent)
	{
		foreach (Net.NewsData news in newsList.FindAll(n => n.transit_to == 0 && n.is_event == _isEvent
			&& IsOpenDateTime(n.op_date, n.ed_date)))
		{
			userInfo.AddPlayNewsCount(news.news_id);
		}
	}

	// False the first time it is asked on this device (the news then opens), true after.
	public bool isFirstOpenWebview
	{
		get
		{
			bool opened = PlayerPrefs.GetInt("FirstOpenWebview", 0) == 1;
			if (!opened)
			{
				PlayerPrefs.SetInt("FirstOpenWebview", 1);
			}
			return opened;
		}
	}

	// A description shows while enabled, on its days of the week (dayofweek: a bit a day, Sunday
	// first; 0 = every day).
	public bool IsDescriptionOpen(int _id)
	{
		DescriptionDisplayData data = descriptionDisplayDataList.Find(d => d.id == _id);
		return data != null && data.enabled && (data.dayofweek == 0 || (data.dayofweek & (1 << (int)TimeUtility.GetNow().DayOfWeek)) != 0);
	}

	// The descriptions in use.
	public List<DescriptionDisplayData> getEnableDescriptionDisplayDataList
	{
		get { return descriptionDisplayDataList.FindAll(d => d.enabled); }
	}

	// The description windows' own texts by language id (master/descriptiontext.json); the
	// language text stands in for a missing one.
	Dictionary<string, string> descriptionTexts = new Dictionary<string, string>();

	public string GetDescriptionDataText(string _langId)
	{
		string text;
		return _langId != null && descriptionTexts.TryGetValue(_langId, out text) ? text : string.Empty;
	}

	// How far an achievement goes: its target count.
	public int GetTargetProgressNumber(long _achievementId)
	{
		ShinobiAchievementsData data = achievementsDataList.Find(a => a.id == _achievementId);
		return data == null ? 1 : Math.Max(1, (int)data.value1);
	}

	public BirthdayCondition getBirthdayCondition
	{
		get
		{
			if (!PlayerPrefs.HasKey("PlayerAge"))
			{
				return BirthdayCondition.None;
			}
			return getPlayerAge < 20 ? BirthdayCondition.UnderTwenty : BirthdayCondition.OverTwenty;
		}
	}

	const string SupportBaseUrl = "/web/";

	string WebUrl(string page)
	{
		return NetworkManager.serverUrl + SupportBaseUrl + page;
	}

	public string getSupportURL { get { return WebUrl("support?player_id=" + getPlayerId); } }
	public string agreementURL { get { return WebUrl("agreement"); } }
	public string privacyPolicyURL { get { return WebUrl("privacy"); } }

	public string GetGDPRPrivacyOptionsURL()
	{
		return WebUrl("privacy_options");
	}

	public string GetAgreementData()
	{
		return GetLanguageData("agreement_text");
	}

	public string GetQuotientData()
	{
		return GetLanguageData("quotient_text");
	}

	public string GetSettlementData()
	{
		return GetLanguageData("settlement_text");
	}

	// The review request is offered once.
	public bool IsOpenReview()
	{
		bool opened = PlayerPrefs.GetInt("OpenReview", 0) == 1;
		PlayerPrefs.SetInt("OpenReview", 1);
		return opened;
	}

	// The card of the unit a growth (evolve, limit break) just made.
	Texture2D selectCharaTexture;

	public void SetSelectCharaTexture(Texture2D _texture)
	{
		selectCharaTexture = _texture;
	}

	#endregion

	#region Growth (mix) checks

	Net.CharaData GrowthBase(ulong _charaNo)
	{
		return GetPlayerCharaData(_charaNo);
	}

	uint GetAbilityMax(Unit _unit)
	{
		return _unit == null ? 0 : (uint)_unit.abilityScript.Split(new char[] { '&' }, StringSplitOptions.RemoveEmptyEntries).Length;
	}

	public bool IsAbilityMax(ulong _charaNo)
	{
		Net.CharaData chara = GrowthBase(_charaNo);
		Unit unit = chara == null ? null : GetUnit(chara.chara_id);
		return chara != null && chara.ability_count >= GetAbilityMax(unit);
	}

	// The picked materials of the same unit would raise the ability past its maximum.
	public bool IsOverAbilityValue(ulong _charaNo)
	{
		Net.CharaData chara = GrowthBase(_charaNo);
		Unit unit = chara == null ? null : GetUnit(chara.chara_id);
		if (chara == null)
		{
			return false;
		}
		int same = selectCharaList.Count(s => { Unit u = GetUnit(s.chara_id); return u != null && unit != null && (u.id == unit.id || (unit.sameId != 0 && u.sameId == unit.sameId)); });
		return same > 0 && chara.ability_count + same > GetAbilityMax(unit);
	}

	public bool IsLevelMax(ulong _charaNo)
	{
		Net.CharaData chara = GrowthBase(_charaNo);
		Unit unit = chara == null ? null : GetUnit(chara.chara_id);
		return unit != null && chara.chara_level >= unit.GetMaxLevel(chara);
	}

	// Which plus values are at their maximum already.
	public void IsOverPlusValue(ulong _charaNo, out bool hp, out bool power, out bool speed, out bool timing)
	{
		Net.CharaData chara = GrowthBase(_charaNo);
		hp = chara != null && chara.plus_d >= PlusMax;
		power = chara != null && chara.plus_a >= PlusMax;
		speed = chara != null && chara.plus_s >= PlusMax;
		timing = false;
	}

	public bool IsLuckMax(ulong _charaNo)
	{
		Net.CharaData chara = GrowthBase(_charaNo);
		return chara != null && chara.luck >= LuckMax;
	}

	// The picked units' luck would take the base past the maximum.
	public bool IsOverLuck(ulong _charaNo)
	{
		Net.CharaData chara = GrowthBase(_charaNo);
		if (chara == null)
		{
			return false;
		}
		long luck = chara.luck;
		foreach (SelectUICharaData s in selectCharaList)
		{
			Net.CharaData material = s.chara_no == 0 ? null : GetPlayerCharaData(s.chara_no);
			luck += material == null ? 1 : material.luck;
		}
		return luck > LuckMax;
	}

	// Forgets the result of the last growth (the base is read again from the player's units).
	public void ResetMixResultData()
	{
		if (selectCharaData != null)
		{
			selectCharaData = GetPlayerCharaData(selectCharaData.chara_no);
		}
	}

	// False when the base or a picked unit is gone (or the base was picked as a material): the
	// picks must be cleared.
	public bool CheckMixBaseCharaSelectCharaListReset()
	{
		if (selectCharaData == null)
		{
			return selectCharaList.Count == 0;
		}
		return selectCharaList.All(s => s.chara_no == 0 ? userMaterialCharas.ContainsKey(s.chara_id.ToString()) : s.chara_no != selectCharaData.chara_no && IsExsistCharaData(s.chara_no));
	}

	#endregion
}
