/*
 * Keeps the player's device-side state in one PlayerPrefs entry as JSON. Load reads and
 * deserializes it, and falls back to a new instance when nothing is stored or parsing throws. Save
 * writes the whole object back and flushes it. Many setters change a list or dictionary and then
 * save at once, while the DeleteNew, RemoveNewBeginner, AddSaw, SetSupportCharas,
 * ResetCurrentTeamLuck and Debug methods change only memory and rely on a later save. Some methods
 * read the ExternalData and NetworkManager singletons for team characters, the PvP recovery
 * interval and league titles.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class ExternalData : SingleObject<ExternalData>
{
	// The player's state: the server's player data, the current selection of stage and mission,
	// and the local settings and flags kept across runs in PlayerPrefs.
	[Serializable]
	public class UserInfo
	{
		public enum Category
		{
			All = 0,
			User = 1,
		}

		/// <summary>
		/// This one key holds the whole serialized object; if it changes, Load finds nothing and
		/// returns defaults.
		/// </summary>
		const string PrefsKey = "ExternalData.UserInfo";

		[NonSerialized]
		public Net.PlayerData playerData;
		[NonSerialized]
		public Net.BoxListData boxListData;
		[NonSerialized]
		public Net.FriendData friendData;
		[NonSerialized]
		public List<Net.DropUnitData> dropUnitsData = new List<Net.DropUnitData>();
		[NonSerialized]
		public List<Net.DropGemData> dropGemsData = new List<Net.DropGemData>();

		public SelectMissionData selectMissionData = new SelectMissionData();
		public string hash = string.Empty;
		public int stageTypeIndex;
		public int stageIndex;
		public int stageId;
		public int stagePublicId;
		public uint missionId;
		public int missionMode;
		public uint[] enemySets = new uint[0];
		public string friendBattleRoomId = string.Empty;
		public string searchRoomId = string.Empty;
		public RoomSettingData roomSetting = new RoomSettingData(false, string.Empty, false, string.Empty, string.Empty);
		public DateTime specialAttackStartTime;
		public bool isStoryPlay;
		public bool isPush = true;
		public bool isLocalPush = true;
		// The text's language; the game ships its text in English.
		public int language = (int)LANGUAGE.en;
		public bool isBeginnerAchievement;
		public uint product_limit_lift_flag;
		public List<uint> leagueTitleResetDialogSeasonId = new List<uint>();
		public List<int> playDescriptionNo = new List<int>();
		public Dictionary<string, bool[]> pointShopFilter = new Dictionary<string, bool[]>();
		public List<CharaTeamMissionData> towerTeams = new List<CharaTeamMissionData>();
		public List<CharaTeamMissionData> leagueTeams = new List<CharaTeamMissionData>();
		public Net.FrameInfoData leagueFrame = new Net.FrameInfoData();

		public List<uint> newMissionIds = new List<uint>();
		public List<ulong> newCharaNos = new List<ulong>();
		public List<uint> newCharaMaterialIds = new List<uint>();
		public List<uint> newAlbumIds = new List<uint>();
		public List<uint> newBeginnerIds = new List<uint>();
		public List<uint> sawJewelShopItems = new List<uint>();
		public List<uint> sawJewelLimitedShopItems = new List<uint>();
		public List<uint> beginnerSignScrollStageIds = new List<uint>();
		public Dictionary<uint, int> unlockMissionCounts = new Dictionary<uint, int>();
		public Dictionary<int, int> playDescriptionCounts = new Dictionary<int, int>();
		public Dictionary<int, DateTime> playDescriptionDates = new Dictionary<int, DateTime>();
		public Dictionary<uint, int> playNewsCounts = new Dictionary<uint, int>();
		public Dictionary<string, uint> towerNekobaaPoints = new Dictionary<string, uint>();
		public Dictionary<string, DateTime> gashaEndTokkouNotices = new Dictionary<string, DateTime>();
		public Dictionary<uint, DateTime> alertGemLimitedDates = new Dictionary<uint, DateTime>();
		public Dictionary<uint, DateTime> alertGashaTicketDates = new Dictionary<uint, DateTime>();
		public List<ulong> supportCharaNos = new List<ulong>();
		public Dictionary<ulong, uint> currentTeamLuck = new Dictionary<ulong, uint>();
		public int currentTeamLuckMode;

		public static UserInfo Load()
		{
			UserInfo info = null;
			string json = PlayerPrefs.GetString(PrefsKey, string.Empty);
			if (!string.IsNullOrEmpty(json))
			{
				try
				{
					// A throw from corrupt or incompatible JSON is caught below and logged, so a
					// bad save gives defaults instead of an exception.
					info = StringUtil.Deserialize<UserInfo>(json, true);
				}
				catch (Exception e)
				{
					Debug.LogWarning("UserInfo: saved data unreadable, starting fresh: " + e.Message);
				}
			}
			// A missing key, a failed parse and a null result from the deserializer all end in a
			// new default instance, so Load never returns null.
			return info ?? new UserInfo();
		}

		public void Save(Category category = Category.All)
		{
			// Every save writes the entire object, then PlayerPrefs.Save flushes it to disk.
			PlayerPrefs.SetString(PrefsKey, JsonFx.Json.JsonWriter.Serialize(this));
			PlayerPrefs.Save();
		}

		// Saved on a system event (UserInfoData_System.Event); the whole info is written.
		public void Save(int systemEvent)
		{
			Save(Category.All);
		}

		// The current team's luck values are remembered before a battle so its result can show the
		// rise; the transit mode tells which screen the battle returns to.
		public void SaveCurrentTeamLuck(TransitMode mode)
		{
			// Clearing first drops the luck of any earlier team; if one chara_no appears twice,
			// the first luck value is kept.
			currentTeamLuck.Clear();
			currentTeamLuckMode = (int)mode;
			foreach (Net.CharaData chara in SingleObject<ExternalData>.instance.getCurrentTeamCharaDatas)
			{
				if (chara != null && !currentTeamLuck.ContainsKey(chara.chara_no))
				{
					currentTeamLuck.Add(chara.chara_no, chara.luck);
				}
			}
			Save();
		}

		public void ResetCurrentTeamLuck()
		{
			// This clears memory only; the stored copy keeps the old values until something calls
			// Save.
			currentTeamLuck.Clear();
			currentTeamLuckMode = 0;
		}

		public void ResetMissionHash()
		{
			hash = string.Empty;
			Save();
		}

		public bool IsNewMission(uint id)
		{
			return newMissionIds.Contains(id);
		}

		public void DeleteNewMission(uint id)
		{
			newMissionIds.Remove(id);
		}

		public void DeleteNewChara(Net.CharaData chara)
		{
			if (chara != null)
			{
				newCharaNos.Remove(chara.chara_no);
			}
		}

		public void DeleteNewCharaMaterial(uint id)
		{
			newCharaMaterialIds.Remove(id);
		}

		public void DeleteNewAlbum(uint id)
		{
			newAlbumIds.Remove(id);
		}

		public void RemoveNewBeginner(uint id)
		{
			newBeginnerIds.Remove(id);
		}

		public void SetPlayDescriptionNo(int id)
		{
			if (!playDescriptionNo.Contains(id))
			{
				playDescriptionNo.Add(id);
			}
			int count;
			// TryGetValue leaves count at 0 for a new id, so the first call stores 1 and the
			// second stores 2.
			playDescriptionCounts.TryGetValue(id, out count);
			playDescriptionCounts[id] = count + 1;
			Save();
		}

		public int GetPlayDescriptionCount(int id)
		{
			return playDescriptionCounts.GetValueOrDefault(id);
		}

		// A description limited to once per dayLimit days (or to a weekday when dayofweek is set)
		// may show when that time has passed since it last showed; then the date is renewed.
		public bool UpdatePlayDescriptionDate(int id, int dayLimit, int dayofweek, bool isSave)
		{
			DateTime now = TimeUtility.GetNow();
			DateTime last;
			if (playDescriptionDates.TryGetValue(id, out last))
			{
				// Only calendar dates are compared, so the time of day is ignored: shown on day 10
				// at 23:59 with dayLimit 1, it may show again on day 11 at 00:00. A dayLimit of 0
				// or less never blocks, and an id never shown skips this check.
				if ((now.Date - last.Date).TotalDays < dayLimit)
				{
					return false;
				}
			}
			// dayofweek counts from 1 while DayOfWeek has Sunday as 0: 1 allows only Sunday, 7
			// only Saturday, and 0 turns the check off.
			if (dayofweek > 0 && (int)now.DayOfWeek != dayofweek - 1)
			{
				return false;
			}
			// The date is renewed only when both checks pass; with isSave false, the caller must
			// save later.
			playDescriptionDates[id] = now;
			if (isSave)
			{
				Save();
			}
			return true;
		}

		public int GetPlayNewsCount(uint newsId)
		{
			return playNewsCounts.GetValueOrDefault(newsId);
		}

		public void AddPlayNewsCount(uint newsId)
		{
			// An unseen news id reads as 0, so the first call stores 1.
			playNewsCounts[newsId] = GetPlayNewsCount(newsId) + 1;
			Save();
		}

		// The stage's missions opened since the notice last told of them (count: those open now).
		public int GetUnlockMissionCount(uint stageId, int count)
		{
			// Example: 5 open now with 3 stored gives 2. An unknown stage reads as 0, so all 5
			// count. The result is negative if count is below the stored value.
			return count - unlockMissionCounts.GetValueOrDefault(stageId);
		}

		public void SetUnlockMissionCount(uint stageId, int count)
		{
			unlockMissionCounts[stageId] = count;
			Save();
		}

		public void ResetUnlockMissionCount(uint stageId)
		{
			// Once the entry is removed, the next GetUnlockMissionCount counts every open mission
			// as new.
			unlockMissionCounts.Remove(stageId);
			Save();
		}

		static string TowerKey(uint missionId, uint mapId)
		{
			// The ids are joined as text, for example mission 12 and map 3 give the key 12_3.
			return missionId + "_" + mapId;
		}

		public uint GetTowerNekobaaPoint(uint missionId, uint mapId)
		{
			return towerNekobaaPoints.GetValueOrDefault(TowerKey(missionId, mapId));
		}

		public bool IsGetTowerNekobaaPoint(uint missionId, uint mapId)
		{
			// This separates a stored point, even a zero one, from no entry at all;
			// GetTowerNekobaaPoint reads 0 for both.
			return towerNekobaaPoints.ContainsKey(TowerKey(missionId, mapId));
		}

		public bool IsBeginnerSignScrollStageId()
		{
			// The key is the stage of the current mission selection, cast to uint.
			return beginnerSignScrollStageIds.Contains((uint)selectMissionData.stage_id);
		}

		public void AddBeginnerSignScrollStageId()
		{
			if (!IsBeginnerSignScrollStageId())
			{
				beginnerSignScrollStageIds.Add((uint)selectMissionData.stage_id);
				Save();
			}
		}

		// True the first time a product is seen (it then counts as seen).
		public bool AddSawJewelShopItems(uint jewelShopId)
		{
			// No Save here; the seen mark is stored only when another call saves.
			if (sawJewelShopItems.Contains(jewelShopId))
			{
				return false;
			}
			sawJewelShopItems.Add(jewelShopId);
			return true;
		}

		public bool AddSawJewelLimitedShopItems(uint jewelShopId)
		{
			if (sawJewelLimitedShopItems.Contains(jewelShopId))
			{
				return false;
			}
			sawJewelLimitedShopItems.Add(jewelShopId);
			return true;
		}

		// Recovers the PvP energy by the time passed and answers the seconds to the next point.
		public int UpdatePvPEnergy()
		{
			// Without player data or a status there is nothing to recover, and 0 seconds are
			// returned.
			Net.UserStatusData status = playerData == null ? null : playerData.u_status;
			if (status == null)
			{
				return 0;
			}
			// The interval is clamped to at least 1 second, so each loop pass moves the recovery
			// date forward.
			int interval = Mathf.Max(1, (int)SingleObject<ExternalData>.instance.playerParamInfo.pvpEnergyRecoverySeconds);
			DateTime now = TimeUtility.GetNow();
			// One point is added per elapsed interval, changing the status in place. Example:
			// energy 2 of 10, interval 600, recovery date 1300 seconds past gives three points,
			// and the date ends 500 seconds ahead.
			while (status.pvp_energy < status.pvp_energy_max && status.pvp_energy_recovery_date <= now)
			{
				status.pvp_energy++;
				status.pvp_energy_recovery_date = status.pvp_energy_recovery_date.AddSeconds(interval);
			}
			// At full energy the recovery date stays where the loop stopped, and 0 is returned.
			if (status.pvp_energy >= status.pvp_energy_max)
			{
				return 0;
			}
			// The result is whole seconds to the next point, clamped at 0; in the example above,
			// 500.
			return Mathf.Max(0, (int)(status.pvp_energy_recovery_date - now).TotalSeconds);
		}

		// Moves the kept frame to the one the league title gives, when the league data is loaded; true when it changed.
		public bool UpdateLeagueFrameId(Net.FrameInfoData frame)
		{
			NetworkManager.ResRtPvP2 league = SingleObject<NetworkManager>.instance.rtPvP2Data;
			// The title comes from the league's current title_id; without league data there is no
			// title and nothing changes.
			RTPvPChampTitleData title = league == null || league.u_rtpvp2 == null ? null
				: SingleObject<ExternalData>.instance.GetLeagueTitleData(league.u_rtpvp2.title_id);
			// A null frame, a missing title or an unchanged frame id returns false without saving.
			if (frame == null || title == null || frame.frame_id == title.frameId)
			{
				return false;
			}
			// The passed frame is changed in place, taking both ids from the title.
			frame.frame_id = title.frameId;
			frame.title_id = title.titleId;
			Save();
			return true;
		}

		public void SetSupportCharas(List<Net.CharaData> charas)
		{
			// The list is replaced in the order of charas and null entries are skipped; it is not
			// saved here.
			supportCharaNos.Clear();
			foreach (Net.CharaData chara in charas)
			{
				if (chara != null)
				{
					supportCharaNos.Add(chara.chara_no);
				}
			}
		}

		public DateTime GetGashaEndTokkouNotice(string id, DateTime defaultTime)
		{
			// Returns the caller's default when the id has no stored time, so each caller decides
			// what "never shown" means.
			return gashaEndTokkouNotices.GetValueOrDefault(id, defaultTime);
		}

		public void SetGashaEndTokkouNotice(string id, DateTime time)
		{
			gashaEndTokkouNotices[id] = time;
			Save();
		}

		public DateTime GetAlertGemLimitedDate(uint id, DateTime defaultTime)
		{
			return alertGemLimitedDates.GetValueOrDefault(id, defaultTime);
		}

		public void SetAlertGemLimitedDate(uint id, DateTime time)
		{
			alertGemLimitedDates[id] = time;
			Save();
		}

		public DateTime GetAlertGashaTicketDate(uint id, DateTime defaultTime)
		{
			return alertGashaTicketDates.GetValueOrDefault(id, defaultTime);
		}

		public void SetAlertGashaTicketDate(uint id, DateTime time)
		{
			alertGashaTicketDates[id] = time;
			Save();
		}

		public void DebugResetStartAchievementRank()
		{
			// This changes memory only, like DebugResetRuleViewData below; neither saves.
			newBeginnerIds.Clear();
		}

		public void DebugResetRuleViewData()
		{
			leagueTitleResetDialogSeasonId.Clear();
		}
	}

}
