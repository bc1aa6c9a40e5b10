/*
 * Exposes the player's server state under userInfo.playerData through getters that return 0 or a
 * fresh empty collection until that data exists. It also keeps the unit selection that list
 * screens build and read, and edits mission teams. A picked entry with chara_no 0 is a material
 * matched by chara_id, while one with a nonzero chara_no is an owned unit. Team edits go through
 * currentMissionTeam, which creates a missing team on first read, and the static helpers rewrite
 * the member array in place. Mix cost, sell coins and team cost are computed from the current
 * selection or team each time they are read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// The player's state as the screens read it (from userInfo.playerData), the selections the
// screens share, and the mission, arena, tower and league teams.
public partial class ExternalData : SingleObject<ExternalData>
{
	// A unit picked on a list for a team place or as material.
	public class SelectUICharaData
	{
		/// <summary>
		/// A 1-based team place: SelectTeamMembers stores index + 1 and PlaceTeamMember subtracts
		/// 1.
		/// </summary>
		public int location_id;
		/// <summary>
		/// 0 marks a material entry, which is told apart by chara_id instead.
		/// </summary>
		public ulong chara_no;
		public uint chara_id;
		public uint num = 1;
		public UnitIconBase icon;
	}

	public SelectGashaData selectGashaData = new SelectGashaData();
	public GameConfig.BattleMode battleMode = GameConfig.BattleMode.Normal;
	public GameConfig.BattleMode paramMode = GameConfig.BattleMode.Normal;
	public FriendListType friendListType = FriendListType.List;
	public TransitMode skillViewerMode;
	public Unit skillViewerUnitData;
	public ulong helperCharaNo;
	public int selectDescriptionIndex;
	public int selectHelpSubIndex;
	// The black frame goes to the icons filled in the frame it is asked for (the jewel shop's
	// product, the arena result's reward), not to the icons shown later.
	int blackFrameFrame = -1;
	/// <summary>
	/// The setter stamps the current frame and the getter reports Black_Frame only while
	/// Time.frameCount still equals it, so the flag lapses by itself on the next frame. Setting
	/// Normal stores -1, which no frame count matches.
	/// </summary>
	public PresentIconType presentIconType
	{
		get { return blackFrameFrame == Time.frameCount ? PresentIconType.Black_Frame : PresentIconType.Normal; }
		set { blackFrameFrame = value == PresentIconType.Black_Frame ? Time.frameCount : -1; }
	}
	/// <summary>
	/// Kept in step with userInfo.missionMode only through SetMissionPlayMode; GetMissionPlayMode
	/// reads this copy.
	/// </summary>
	MissionPlayMode missionPlayMode = MissionPlayMode.None;

	/// <summary>
	/// These forward to userInfo, so the values live there rather than in this object.
	/// </summary>
	public uint missionId { get { return userInfo.missionId; } set { userInfo.missionId = value; } }
	public int stageId { get { return userInfo.stageId; } set { userInfo.stageId = value; } }
	public int stageTypeIndex { get { return userInfo.stageTypeIndex; } set { userInfo.stageTypeIndex = value; } }

	public void SetMissionPlayMode(MissionPlayMode mode)
	{
		missionPlayMode = mode;
		userInfo.missionMode = (int)mode;
	}

	public MissionPlayMode GetMissionPlayMode()
	{
		return missionPlayMode;
	}

	#region Player status

	/// <summary>
	/// Null when either playerData or its u_status is missing; the get* accessors below then return
	/// 0.
	/// </summary>
	Net.UserStatusData status { get { return userInfo.playerData == null ? null : userInfo.playerData.u_status; } }

	public bool isPlayerStatusData { get { return status != null; } }

	/// <summary>
	/// With player data, a missing u_chara is replaced by an empty dictionary stored back, so later
	/// additions persist. Without player data, each read gives a throwaway dictionary and changes
	/// to it are lost.
	/// </summary>
	public Dictionary<string, Net.CharaData> userCharas
	{
		get
		{
			if (userInfo.playerData == null)
			{
				return new Dictionary<string, Net.CharaData>();
			}
			return userInfo.playerData.u_chara ?? (userInfo.playerData.u_chara = new Dictionary<string, Net.CharaData>());
		}
	}

	public Dictionary<string, Net.CharaMaterialData> userMaterialCharas
	{
		get
		{
			if (userInfo.playerData == null)
			{
				return new Dictionary<string, Net.CharaMaterialData>();
			}
			return userInfo.playerData.u_chara_material ?? (userInfo.playerData.u_chara_material = new Dictionary<string, Net.CharaMaterialData>());
		}
	}

	public ulong getPlayerId { get { return status == null ? 0 : status.player_id; } }
	public uint getPlayerRank { get { return status == null ? 0 : status.player_rank; } }
	/// <summary>
	/// Jewels are the free and purchased stones added together.
	/// </summary>
	public uint getPlayerJewel { get { return status == null ? 0 : status.stone_free + status.stone_purchase; } }
	public uint getPlayerCoin_Unlimit { get { return status == null ? 0 : status.coin; } }
	/// <summary>
	/// A display cap: for example, 1,234,567,890 coins shows as 999,999,999, while
	/// getPlayerCoin_Unlimit keeps the real value.
	/// </summary>
	public uint getPlayerCoin { get { return Math.Min(getPlayerCoin_Unlimit, 999999999u); } }
	public uint getFriendPoint { get { return status == null ? 0 : status.friend_point; } }
	public uint getFriendPointLimit { get { return playerParamInfo.friendPointLimit; } }
	public uint getGashaTicketLimit { get { return playerParamInfo.gashaTicketLimit; } }
	public uint getPlayerNekobaaPoint { get { return status == null ? 0 : status.nekobaa_point; } }
	public uint getPlayerTrialPoint { get { return status == null ? 0 : status.trial_point; } }
	public uint getPlayerLeaguePoint { get { return status == null ? 0 : status.league_point; } }
	public uint getStamina { get { return status == null ? 0 : status.stamina; } }
	public uint getMaxStamina { get { return status == null ? 0 : status.stamina_max; } }
	public uint getPvPStamina { get { return status == null ? 0 : status.pvp_energy; } }
	public uint getCharaListMax { get { return status == null ? 0 : status.chara_max; } }
	public uint getCharaListLimit { get { return playerParamInfo.charaListLimit; } }
	/// <summary>
	/// Counts extensions in steps of 5 places: a limit of 300 with a max of 283 gives 17 / 5 = 3
	/// and drops the remainder. At or above the limit it gives 0.
	/// </summary>
	public uint getCharaListAddLimit { get { return getCharaListLimit > getCharaListMax ? (getCharaListLimit - getCharaListMax) / 5 : 0; } }
	public uint getFriendListMax { get { return status == null ? 0 : status.friend_max; } }
	/// <summary>
	/// The same step count against the start-up cap; it is 0 without start-up data.
	/// </summary>
	public uint getFriendListAddLimit { get { return nm.startUpData == null || nm.startUpData.friend_list_max_cap <= getFriendListMax ? 0 : (nm.startUpData.friend_list_max_cap - getFriendListMax) / 5; } }
	public uint getPlayerCharaCount { get { return (uint)userCharas.Count; } }
	/// <summary>
	/// Stored on the device; unset keys give 20 for the age and 1 for each volume.
	/// </summary>
	public uint getPlayerAge { get { return (uint)PlayerPrefs.GetInt("PlayerAge", 20); } }
	public float getSEVolume { get { return PlayerPrefs.GetFloat("SEVolume", 1f); } }
	public float getBgmVolume { get { return PlayerPrefs.GetFloat("BGMVolume", 1f); } }
	public float getVoiceVolume { get { return PlayerPrefs.GetFloat("VoiceVolume", 1f); } }

	// The sound settings, kept on the device (sounds take them when played).
	public void SetVolume(float _bgm, float _se, float _voice)
	{
		PlayerPrefs.SetFloat("BGMVolume", _bgm);
		PlayerPrefs.SetFloat("SEVolume", _se);
		PlayerPrefs.SetFloat("VoiceVolume", _voice);
		// Writes the preferences to disk now instead of waiting for the application to quit.
		PlayerPrefs.Save();
	}
	public uint getPresentBoxCount { get { return userInfo.boxListData == null || userInfo.boxListData.u_box == null ? 0 : (uint)userInfo.boxListData.u_box.Count; } }

	/// <summary>
	/// Open while tutorial_end_date still holds DateTime's default value; false when there is no
	/// player data.
	/// </summary>
	public bool isTutorialOpen { get { return userInfo.playerData != null && userInfo.playerData.tutorial_end_date == default(DateTime); } }
	public bool isNowTutorialPlay { get { return isTutorialOpen; } }

	public Net.CharaData GetPlayerCharaData(ulong _charaNo)
	{
		Net.CharaData chara;
		// Owned units are keyed by chara_no written as a decimal string.
		return userCharas.TryGetValue(_charaNo.ToString(), out chara) ? chara : null;
	}

	public bool IsExsistCharaData(ulong _charaNo)
	{
		return userCharas.ContainsKey(_charaNo.ToString());
	}

	// The player's rank table row (stamina and list sizes per rank).
	public RankTableData GetRankTable(int _rank)
	{
		// A rank missing from the table gives a fresh row with only rank set, never null.
		return playerParamInfo.rankTable.Find(r => r.rank == _rank) ?? new RankTableData { rank = _rank };
	}

	#endregion

	#region Selections

	public Net.CharaData selectCharaData;
	public List<SelectUICharaData> selectCharaList = new List<SelectUICharaData>();
	/// <summary>
	/// Holds the icons passed to AddSelectCharaData; SelectTeamMembers adds entries without icons,
	/// so its length can differ from selectCharaList.
	/// </summary>
	List<UnitIconBase> selectUnitIconBases = new List<UnitIconBase>();
	public Net.CharaData longPressCharaData;

	public List<UnitIconBase> GetSelectUnitIconBases { get { return selectUnitIconBases; } }

	public void SetSelectCharaData(Net.CharaData _chara)
	{
		selectCharaData = _chara;
	}

	public void SetSelectCharaData(ulong _charaNo)
	{
		selectCharaData = GetPlayerCharaData(_charaNo);
	}

	/// <summary>
	/// Builds a unit from a master id alone, not one the player owns.
	/// </summary>
	public void SetSelectCharaData(uint _charaId)
	{
		selectCharaData = new Net.CharaData(_charaId);
	}

	public void AddSelectCharaData(UnitIconBase _icon, int _locationId)
	{
		selectCharaList.Add(new SelectUICharaData { location_id = _locationId, chara_no = _icon.charaNo, chara_id = _icon.id, icon = _icon });
		selectUnitIconBases.Add(_icon);
	}

	public bool IsExistSelectChara(UnitIconBase _icon)
	{
		// Owned units match on chara_no; when both numbers are 0, chara_id must match too. For
		// example, an icon with charaNo 0 and id 12 matches only material entries of chara_id 12.
		return _icon != null && selectCharaList.Exists(s => s.chara_no == _icon.charaNo && (s.chara_no != 0 || s.chara_id == _icon.id));
	}

	public bool IsExistSelectChara(ulong _charaNo)
	{
		// 0 gives false, so material entries never count as picked units here.
		return _charaNo != 0 && selectCharaList.Exists(s => s.chara_no == _charaNo);
	}

	public bool IsExistSelectChara(Net.CharaData _chara)
	{
		return _chara != null && selectCharaList.Exists(s => s.chara_no == _chara.chara_no);
	}

	public void RemoveSelectChara(UnitIconBase _icon)
	{
		// RemoveAll drops every match, so for a material icon all picked copies of that chara_id
		// are removed, not just one.
		selectCharaList.RemoveAll(s => s.chara_no == _icon.charaNo && (s.chara_no != 0 || s.chara_id == _icon.id));
		selectUnitIconBases.Remove(_icon);
	}

	public void RemoveSelectChara(Net.CharaData _chara)
	{
		selectCharaList.RemoveAll(s => s.chara_no == _chara.chara_no);
		// Also drops null icons from the icon list.
		selectUnitIconBases.RemoveAll(i => i == null || i.charaNo == _chara.chara_no);
	}

	public void ClearSelectCharaData()
	{
		selectCharaList.Clear();
		selectUnitIconBases.Clear();
	}

	/// <summary>
	/// ClearSelectCharaData keeps the base unit in selectCharaData; this also drops it.
	/// </summary>
	public void ClearAllSelectCharaData()
	{
		ClearSelectCharaData();
		selectCharaData = null;
	}

	public int GetSelectCharaCount()
	{
		return selectCharaList.Count;
	}

	public uint GetSelectMaterialNum(uint _charaId)
	{
		// Each picked material entry counts as one.
		return (uint)selectCharaList.Count(s => s.chara_no == 0 && s.chara_id == _charaId);
	}

	public List<ulong> selectCharaNoList
	{
		// A new list is built on each read, so editing it does not change the selection.
		get { return selectCharaList.Where(s => s.chara_no != 0).Select(s => s.chara_no).ToList(); }
	}

	// The picked materials by chara_id, each with how many were picked.
	public Dictionary<string, Net.CharaMaterialData> selectMaterialNoList
	{
		get
		{
			// Entries of chara_id 7, 7 and 9 give two stacks keyed "7" and "9", with num raised
			// twice and once.
			Dictionary<string, Net.CharaMaterialData> list = new Dictionary<string, Net.CharaMaterialData>();
			foreach (SelectUICharaData s in selectCharaList.Where(s => s.chara_no == 0))
			{
				Net.CharaMaterialData m;
				if (!list.TryGetValue(s.chara_id.ToString(), out m))
				{
					list[s.chara_id.ToString()] = m = new Net.CharaMaterialData { chara_id = s.chara_id };
				}
				m.num++;
			}
			return list;
		}
	}

	// Every picked unit (count 1) and the picked material stacks.
	public List<Net.CharaMaterialData> selectMaterialCharaList
	{
		get
		{
			return selectCharaList.Where(s => s.chara_no != 0)
				.Select(s => new Net.CharaMaterialData { chara_no = s.chara_no, chara_id = s.chara_id, num = 1 })
				.Concat(selectMaterialNoList.Values).ToList();
		}
	}

	public List<Net.CharaMaterialData> GetSelectRareMaterials(uint _rare)
	{
		// Units missing from the master are left out; rare 4 keeps units of rarity 4 and above.
		return selectMaterialCharaList.FindAll(m => { Unit u = GetUnit(m.chara_id); return u != null && u.rare >= _rare; });
	}

	public List<ulong> GetSelectFavoriteCharas()
	{
		// Units the player no longer owns are left out.
		return selectCharaNoList.FindAll(no => { Net.CharaData c = GetPlayerCharaData(no); return c != null && c.favorite_flag != 0; });
	}

	// Mixing costs 100 coins a level of the base unit for each picked unit.
	public uint getMixCost
	{
		// A level-30 base with 3 picked entries costs 3 × 100 × 30 = 9,000. Level 0 counts as 1,
		// and materials count like units.
		get { return selectCharaData == null ? 0 : (uint)selectCharaList.Count * 100u * Math.Max(1u, selectCharaData.chara_level); }
	}

	// Selling gives 100 coins a level for each picked unit and 50 for each material.
	public uint getSellCoin
	{
		get
		{
			uint coin = 0;
			foreach (SelectUICharaData s in selectCharaList)
			{
				Net.CharaData c = s.chara_no == 0 ? null : GetPlayerCharaData(s.chara_no);
				// One owned level-10 unit and two materials give 1,000 + 50 + 50 = 1,100. A
				// chara_no that is no longer owned also counts 50.
				coin += c == null ? 50u : 100u * Math.Max(1u, c.chara_level);
			}
			return coin;
		}
	}

	public void SetLongPressCharaDataDetail(Net.CharaData _chara)
	{
		longPressCharaData = _chara;
	}

	public Unit getDetailUnitData
	{
		get { return longPressCharaData == null ? null : GetUnit(longPressCharaData.chara_id); }
	}

	#endregion

	#region Mission teams

	uint currentMissionTeamNo = 1;

	public uint getCurrentMissionTeamNo { get { return currentMissionTeamNo; } }

	public void SetCurrentMissionTeam(uint _teamNo)
	{
		// Team numbers are 1-based, so 0 becomes team 1.
		currentMissionTeamNo = Math.Max(1u, _teamNo);
	}

	public Dictionary<string, CharaTeamMissionData> missionTeams
	{
		get
		{
			if (userInfo.playerData == null)
			{
				return new Dictionary<string, CharaTeamMissionData>();
			}
			return userInfo.playerData.u_chara_team_mission ?? (userInfo.playerData.u_chara_team_mission = new Dictionary<string, CharaTeamMissionData>());
		}
	}

	CharaTeamMissionData currentMissionTeam
	{
		get
		{
			CharaTeamMissionData team;
			// A missing team is created and stored under its number as a string. Without player
			// data it goes into a throwaway dictionary, so each read gives a new empty team.
			if (!missionTeams.TryGetValue(currentMissionTeamNo.ToString(), out team))
			{
				team = new CharaTeamMissionData { team_no = currentMissionTeamNo };
				missionTeams[currentMissionTeamNo.ToString()] = team;
			}
			return team;
		}
	}

	// The player's teams stay for InAppGameManager.LoadTeam to keep; the in-app team is team 1.
	public void ClearCharaTeamMissionData()
	{
		// Only the chosen team number is reset; the team data is left as it is.
		currentMissionTeamNo = 1;
	}

	// The team members in place order; empty places give null.
	public List<Net.CharaData> getCurrentTeamCharaDatas
	{
		// Members the player no longer owns also give null.
		get { return currentMissionTeam.GetMembers().Select(no => no == 0 ? null : GetPlayerCharaData(no)).ToList(); }
	}

	public Net.CharaData[] getCurrentTeamAddFriendCharaDatas
	{
		get
		{
			List<Net.CharaData> list = getCurrentTeamCharaDatas;
			Net.FriendData friend = userInfo.friendData;
			// The friend's unit goes last, null when there is none, so the array is one longer
			// than the team.
			list.Add(friend == null ? null : new Net.CharaData(friend));
			return list.ToArray();
		}
	}

	public Net.CharaData getCurrentTeamLeaderData
	{
		// The leader is the first filled place; an empty team gives a blank CharaData rather than
		// null.
		get { return getCurrentTeamCharaDatas.FirstOrDefault(c => c != null) ?? new Net.CharaData(); }
	}

	public void RemoveAllCurrentTeamCharaNos()
	{
		// Six zeros, one empty value for each place.
		currentMissionTeam.SetMembers(new ulong[6]);
	}

	public void SetMissionTeamLocation(ulong _charaNo, int _location)
	{
		// Reads the member array, edits it and writes it back.
		currentMissionTeam.SetMembers(PlaceTeamMember(currentMissionTeam.GetMembers(), _charaNo, _location));
	}

	// Puts the picked units (selectCharaList) into the team at their places.
	public void ChangeMissionTeamLocation()
	{
		foreach (SelectUICharaData s in selectCharaList)
		{
			// An entry with chara_no 0 empties its place.
			SetMissionTeamLocation(s.chara_no, s.location_id);
		}
	}

	public void DeleteMissionTeamLocation()
	{
		// Empties the places of every picked owned unit.
		currentMissionTeam.SetMembers(RemoveTeamMembers(currentMissionTeam.GetMembers(), selectCharaNoList));
	}

	// The members of a team (mission, tower, league, arena) with the unit moved to a place (1 to
	// the team's size).
	static ulong[] PlaceTeamMember(ulong[] members, ulong charaNo, int location)
	{
		// Removing the unit first keeps it from appearing twice. Moving unit 55 to place 4 on
		// [11,55,0,0,0,0] gives [11,0,0,55,0,0]. Whoever held the target place is overwritten.
		RemoveTeamMembers(members, new[] { charaNo });
		// Out-of-range places are clamped: 0 or below goes to the first place, and past the size
		// goes to the last.
		members[Mathf.Clamp(location - 1, 0, members.Length - 1)] = charaNo;
		return members;
	}

	// The members of a team with the places of the given units emptied.
	static ulong[] RemoveTeamMembers(ulong[] members, ICollection<ulong> charaNos)
	{
		for (int i = 0; i < members.Length; i++)
		{
			if (charaNos.Contains(members[i]))
			{
				members[i] = 0;
			}
		}
		return members;
	}

	// Picks a team's members in place order, for editing the whole team at once.
	void SelectTeamMembers(ulong[] members)
	{
		// Replaces the earlier pick. Entries get no icon, and empty or unowned places are skipped.
		ClearSelectCharaData();
		for (int i = 0; i < members.Length; i++)
		{
			Net.CharaData chara = members[i] == 0 ? null : GetPlayerCharaData(members[i]);
			if (chara != null)
			{
				selectCharaList.Add(new SelectUICharaData { location_id = i + 1, chara_no = chara.chara_no, chara_id = chara.chara_id });
			}
		}
	}

	// The team's strength used to match rooms: the sum of the members' levels.
	public int getTeamTrendPoint
	{
		// Summed as long, then cast to int; levels 40, 35 and 20 give 95.
		get { return (int)getCurrentTeamCharaDatas.Where(c => c != null).Sum(c => (long)c.chara_level); }
	}

	// The index of the first team over the cost limit, or -1.
	public int GetTeamCostOverDeckIndex()
	{
		uint limit = playerParamInfo.teamCostLimit;
		// A limit of 0 turns the check off.
		if (limit == 0)
		{
			return -1;
		}
		int cost = 0;
		foreach (Net.CharaData c in getCurrentTeamCharaDatas)
		{
			Unit u = c == null ? null : GetUnit(c.chara_id);
			// Units missing from the master add no cost.
			cost += u == null ? 0 : u.cost;
		}
		// Only the current team is checked, and its index is its number minus one: team 3 over the
		// limit gives 2.
		return cost > limit ? (int)currentMissionTeamNo - 1 : -1;
	}

	#endregion
}
