// The game's connection to its server: one method per API request. Each posts its parameters as JSON to
// <serverUrl>/api/<Name>, takes the player's changed tables (u_*) from the answer into ed.userInfo.playerData,
// keeps what the screens read afterwards, and calls back with the parsed answer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Net;
using UnityEngine;

public partial class NetworkManager : SingleObject<NetworkManager>
{
	// The server's address: a setting, by default 127.0.0.1 and the port in GAME_SERVER_PORT (8787).
	public static string serverUrl
	{
		get
		{
			string port = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
			return "http://127.0.0.1:" + (string.IsNullOrEmpty(port) ? "8787" : port);
		}
	}

	public enum RtPvP2MatchingStatus
	{
		Matched = 0,
		SearchCancel = 1,
		Failed = 2,
	}

	// The start answer of a mission; the host also hands one to each guest through the room.
	[Serializable]
	public class ResStartSolo : CommonData
	{
		public UserStatusData u_status;
		public string hash;
		public uint[] enemy_sets;
		public List<DropUnitData> drop_units;
		public List<DropGemData> drop_gems;
		public DateTime date;
	}

	[Serializable]
	public class ResStartMultiHost : ResStartSolo
	{
		public Dictionary<string, GuestPlayerinfoData> guest_player_info_list;
	}

	// Answers that carry units granted by a draw or a result (and the present box, when presents were added).
	[Serializable]
	public class ResDrop : CommonData
	{
		public BoxListData box;
		public ItemSaveInfoData item_save_info;
		public Dictionary<string, EventInfoData> drop_event_info;
		public Dictionary<string, EventInfoData> drop_luck_event_info;
		public Dictionary<string, EventInfoData> gacha_addtion_event_info;
	}

	// The tower's result: its rewards as the result pages read them.
	[Serializable]
	public class ResResultSRoad : ResDrop
	{
		public Dictionary<string, EventInfoData> map_first_event_info;
		public Dictionary<string, EventInfoData> map_event_info;
		public Dictionary<string, EventInfoData> mission_event_info;
		public Dictionary<string, EventInfoData> mission_bonus_event_info;
		public Dictionary<string, EventInfoData> hit_bonus_event_info;
		public Dictionary<string, MapEventInfoData> rare_map_event_info;
	}

	// The arena result: the present box and the floor rewards the points reached, by floor.
	[Serializable]
	public class ResPvPResult : CommonData
	{
		public BoxListData box;
		public Dictionary<uint, BoxData> pvp_floor_event_dict;
	}

	[Serializable]
	public class ResLogin : CommonData
	{
		public StartUpData start_up;
		public List<AssetBundleAssetData> asset_bundle_list;
		public BoxListData box;
		public bool rookie_product_release;
	}

	[Serializable]
	public class ResFriendList : CommonData
	{
		// Friends and asked players by player id.
		public Dictionary<string, FriendData> friend_list;
		public List<FriendData> support_list;
	}

	[Serializable]
	public class ResOpponentList : CommonData
	{
		public List<PvPOopponentData> opponent_list;
	}

	[Serializable]
	public class ResAndroidCheck : CommonData
	{
		public string token;
	}

	[Serializable]
	public class ResJewelShopList : CommonData
	{
		public Dictionary<string, JewelShopMasterData> m_jewel_shop;
		public Dictionary<string, JewelShopLimitedMasterData> m_jewel_shop_limited;
	}

	[Serializable]
	public class ResRtPvP2 : CommonData
	{
		public RtPvP2Data u_rtpvp2;
		public Dictionary<string, RtPvP2LogPastData> log_past;
		public Dictionary<string, PvPRankingData> ranking_list;
		public FriendData opponent;
	}

	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

	public HttpConnection hc = new HttpConnection();
	public StartUpData startUpData;
	public ResStartMultiHost startMultiHostData;
	public List<AssetBundleAssetData> asset_bundle_list = new List<AssetBundleAssetData>();
	public PvPRankingListData rankingTotalData;
	public PvPRankingListData rankingFriendData;
	public PvPRankingListData rankingAroundData;
	public PvPRankingListData rankingLogData;
	public PvPLogListData rankingLogListData;
	public ResFriendList friendListData;
	public ResFriendList friendDetailData;
	public List<FriendData> supportListData;
	public List<PvPOopponentData> opponentListData;
	public ResAndroidCheck androidCheckData;
	public ResJewelShopList jewelShopListData;
	public ResJewelShopList jewelShopLimitedListData;
	public ResRtPvP2 rtPvP2Data;
	public ResRtPvP2 rtPvP2LogPastDetailData;
	public ResDrop dropData;
	public ResPvPResult pvpResultRes;
	public List<Prime31.IAPProduct> storeProductList = new List<Prime31.IAPProduct>();
	public uint achievement_badge_count;
	public bool isRookieProductRelease;
	// True while the last request failed (no answer, or an error status).
	public bool IsFailed;

	uint rankingLogArenaId;
	readonly Dictionary<string, float> updateTimes = new Dictionary<string, float>();

	#region Plumbing

	// Sends one request: the answer is parsed into T, the player's tables it carries are taken in, then
	// done runs (ok first when given and the status is 200, else failed).
	void Send<T>(string api, Dictionary<string, object> body, Action<T> done, Action<T> failed = null, Action<T> ok = null) where T : CommonData, new()
	{
		StartCoroutine(SendCoroutine(api, body, done, failed, ok, false));
	}

	IEnumerator SendCoroutine<T>(string api, Dictionary<string, object> body, Action<T> done, Action<T> failed, Action<T> ok, bool isRetry) where T : CommonData, new()
	{
		string text = null;
		bool isNoAnswer = false;
		yield return hc.HttpPost(serverUrl + "/api/" + api, StringUtil.Serialize(body ?? new Dictionary<string, object>()), t => text = t, e =>
		{
			Debug.LogWarning("NetworkManager " + api + ": " + e);
			isNoAnswer = true;
		});
		if (isNoAnswer)
		{
			// No answer: the network-error page offers a retry that sends the same request again.
			IsFailed = true;
			SingleObject<CommonManager>.instance.pageManager.pageNetworkError.Open(() => StartCoroutine(SendCoroutine(api, body, done, failed, ok, true)));
			yield break;
		}
		if (isRetry)
		{
			// The answer to a retry ends the connecting mode the retry put the common layer in.
			SingleObject<CommonManager>.instance.CloseDialog();
		}
		T res = null;
		if (text != null)
		{
			try
			{
				res = StringUtil.Deserialize<T>(text, true);
				if (res.status_code == (int)StatusCode.OK)
				{
					TakePlayerData(StringUtil.Deserialize<PlayerData>(text, true));
				}
			}
			catch (Exception e)
			{
				Debug.LogWarning("NetworkManager " + api + ": unreadable answer: " + e.Message);
				res = null;
			}
		}
		if (res == null)
		{
			res = new T();
			res.status_code = (int)StatusCode.ServiceUnavailable;
		}
		IsFailed = res.status_code != (int)StatusCode.OK;
		if (!IsFailed && ok != null)
		{
			ok(res);
		}
		if (IsFailed && failed != null)
		{
			failed(res);
		}
		else if (done != null)
		{
			done(res);
		}
	}

	// Every u_* table the answer holds replaces the player's own.
	void TakePlayerData(PlayerData answer)
	{
		if (answer == null)
		{
			return;
		}
		if (ed.userInfo.playerData == null)
		{
			ed.userInfo.playerData = answer;
		}
		else
		{
			TakeNewMarks(ed.userInfo.playerData, answer);
			foreach (FieldInfo field in typeof(PlayerData).GetFields())
			{
				object value = field.GetValue(answer);
				if (value != null && !(value is DateTime && (DateTime)value == default(DateTime)))
				{
					field.SetValue(ed.userInfo.playerData, value);
				}
			}
		}
		// The album holds every unit the player got.
		if (answer.u_chara != null)
		{
			foreach (CharaData c in answer.u_chara.Values)
			{
				if (!ed.albumGetIds.Contains(c.chara_id))
				{
					ed.albumGetIds.Add(c.chara_id);
				}
			}
		}
		// The home's achievement badge follows the player's achievements as the server last sent them.
		if (answer.u_achievement != null)
		{
			achievement_badge_count = ed.CountNoReceiveAchievements();
		}
		// The header shows the player's status as the server last sent it.
		if (answer.u_status != null && SingleObject<CommonManager>.isInstance && SingleObject<CommonManager>.instance.pageManager != null)
		{
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.header.Refresh(ed);
		}
	}

	// What an answer newly holds is marked new until seen: the next mission of one cleared for the first time, units
	// and materials got, and in the album a unit never got before.
	void TakeNewMarks(PlayerData own, PlayerData answer)
	{
		ExternalData.UserInfo info = ed.userInfo;
		if (answer.u_mission != null)
		{
			foreach (MissionData m in answer.u_mission.Values)
			{
				MissionData was = null;
				if (m.clear_count == 0 || own.u_mission != null && own.u_mission.TryGetValue(m.mission_id.ToString(), out was) && was.clear_count != 0)
				{
					continue;
				}
				MissionInfo mission = ed.GetMissionInfo(m.mission_id);
				if (mission != null && mission.nextMissionId != 0 && !answer.u_mission.ContainsKey(mission.nextMissionId.ToString()) && !info.newMissionIds.Contains(mission.nextMissionId))
				{
					info.newMissionIds.Add(mission.nextMissionId);
				}
			}
		}
		if (answer.u_chara != null && own.u_chara != null)
		{
			foreach (CharaData c in answer.u_chara.Values.Where(c => !own.u_chara.ContainsKey(c.chara_no.ToString())))
			{
				info.newCharaNos.Add(c.chara_no);
				if (!ed.albumGetIds.Contains(c.chara_id) && !info.newAlbumIds.Contains(c.chara_id))
				{
					info.newAlbumIds.Add(c.chara_id);
				}
			}
		}
		if (answer.u_chara_material != null && own.u_chara_material != null)
		{
			foreach (CharaMaterialData c in answer.u_chara_material.Values.Where(c => !own.u_chara_material.Values.Any(o => o.chara_id == c.chara_id)))
			{
				info.newCharaMaterialIds.Add(c.chara_id);
			}
		}
		info.Save();
	}

	static Dictionary<string, object> Args(params object[] pairs)
	{
		var body = new Dictionary<string, object>();
		for (int i = 0; i + 1 < pairs.Length; i += 2)
		{
			body[(string)pairs[i]] = pairs[i + 1];
		}
		return body;
	}

	// True (and the time is renewed) when the data named key is older than seconds or was never fetched.
	bool CheckUpdateTime(string key, object data, float seconds = 60f)
	{
		float last;
		if (data != null && updateTimes.TryGetValue(key, out last) && Time.realtimeSinceStartup - last < seconds)
		{
			return false;
		}
		updateTimes[key] = Time.realtimeSinceStartup;
		return true;
	}

	// Takes a start answer into the player's mission state (hash, enemies, drops, start time).
	void TakeStart(ResStartSolo res)
	{
		ed.userInfo.hash = res.hash;
		ed.userInfo.enemySets = res.enemy_sets ?? new uint[0];
		ed.userInfo.dropUnitsData = res.drop_units ?? new List<DropUnitData>();
		ed.userInfo.dropGemsData = res.drop_gems ?? new List<DropGemData>();
		ed.userInfo.specialAttackStartTime = res.date;
		ed.userInfo.Save();
	}

	void TakeDrop(ResDrop res, bool isGasha)
	{
		dropData = res;
		if (res.box != null)
		{
			ed.userInfo.boxListData = res.box;
		}
		if (res.drop_event_info != null)
		{
			ed.SetCharaDropResultDatas(res.item_save_info, res.drop_event_info, isGasha, res.drop_luck_event_info);
		}
		if (res.gacha_addtion_event_info != null && res.gacha_addtion_event_info.Count > 0)
		{
			ed.GachaAddtionEventInfoData = res.gacha_addtion_event_info;
		}
	}

	#endregion

	#region Start-up

	// Logs in: the player's data, the start-up master tables and the list of downloadable data.
	public void Login(Action<CommonData> callback)
	{
		ed.userInfo.playerData = null;
		Send<ResLogin>("Login", Args("uuid", SystemInfo.deviceUniqueIdentifier), res => callback(res), null, res =>
		{
			startUpData = res.start_up ?? new StartUpData();
			asset_bundle_list = res.asset_bundle_list ?? new List<AssetBundleAssetData>();
			isRookieProductRelease = res.rookie_product_release;
			if (res.box != null)
			{
				ed.userInfo.boxListData = res.box;
			}
		});
	}

	// The server's time, to keep the clock of the game in step.
	public void Date(Action<CommonData> callback)
	{
		Send<CommonData>("Date", null, callback);
	}

	// The in-app game's own bundles stand for the downloaded ones of the same name (or join the list).
	public void SetAssetConvertData(List<AssetBundleAssetData> inAppBundles)
	{
		foreach (AssetBundleAssetData data in inAppBundles)
		{
			int index = asset_bundle_list.FindIndex(a => a.asset_name == data.asset_name);
			if (index < 0)
			{
				asset_bundle_list.Add(data);
			}
			else
			{
				asset_bundle_list[index] = data;
			}
		}
	}

	#endregion

	#region Missions

	public void StartSolo(uint missionId, ushort[] items, ulong friendPlayerId, uint friendCharaId, uint friendCharaLevel, uint friendSkillLevel, uint friendAbilityCount, uint friendLuck, uint addFriendPoint, Action<CommonData> callback)
	{
		Send<ResStartSolo>("StartSolo", Args("mission_id", missionId, "items", items, "friend_player_id", friendPlayerId, "friend_chara_id", friendCharaId,
			"friend_chara_level", friendCharaLevel, "friend_skill_level", friendSkillLevel, "friend_ability_count", friendAbilityCount, "friend_luck", friendLuck,
			"add_friend_point", addFriendPoint), res => callback(res), null, TakeStart);
	}

	public void ResultSolo(string hash, uint[] subMissions, uint coin, uint[] excludeDrops, uint[] excludeGems, Action<CommonData> callback)
	{
		Send<ResDrop>("ResultSolo", Args("hash", hash, "sub_missions", subMissions, "coin", coin, "exclude_drops", excludeDrops, "exclude_gems", excludeGems),
			res => callback(res), null, res => TakeDrop(res, false));
	}

	// The in-app first battle ends: the tutorial goes on to its steps.
	public void FirstPlay(Action<CommonData> callback)
	{
		Send<CommonData>("FirstPlay", null, callback);
	}

	// mode 1: solo, 2: multi host. Costs a jewel.
	public void Continue(string hash, uint mode, Action<CommonData> callback)
	{
		Send<CommonData>("Continue", Args("hash", hash, "mode", mode), callback);
	}

	// kind 1: failed, 2: gave up; mode 1: solo, 2: multi.
	public void GiveUp(uint kind, string hash, uint mode, Action<CommonData> callback)
	{
		Send<CommonData>("GiveUp", Args("kind", kind, "hash", hash, "mode", mode), callback);
	}

	public void StartMultiHost(uint missionId, ushort[] items, ulong[] guestPlayerIds, Action<CommonData> callback, Action<CommonData> failed)
	{
		Send<ResStartMultiHost>("StartMultiHost", Args("mission_id", missionId, "items", items, "guest_player_ids", guestPlayerIds), res => callback(res), res => failed(res), res =>
		{
			startMultiHostData = res;
			TakeStart(res);
		});
	}

	public void StartMultiGuest(Action<CommonData> callback, Action<CommonData> failed)
	{
		Send<CommonData>("StartMultiGuest", Args("mission_id", ed.userInfo.missionId), callback, failed);
	}

	public void ResultMultiHost(string hash, uint[] subMissions, uint coin, List<ulong> leftPlayerIds, uint[] excludeDrops, uint[] excludeGems, Action<CommonData> callback)
	{
		Send<ResDrop>("ResultMultiHost", Args("hash", hash, "sub_missions", subMissions, "coin", coin, "left_player_ids", leftPlayerIds, "exclude_drops", excludeDrops, "exclude_gems", excludeGems),
			res => callback(res), null, res => TakeDrop(res, false));
	}

	public void ResultMultiGuest(string hash, List<ulong> leftPlayerIds, uint[] excludeDrops, uint[] excludeGems, Action<CommonData> callback)
	{
		Send<ResDrop>("ResultMultiGuest", Args("hash", hash, "left_player_ids", leftPlayerIds, "exclude_drops", excludeDrops, "exclude_gems", excludeGems),
			res => callback(res), null, res => TakeDrop(res, false));
	}

	// teamCharaNos: the tower team's unit numbers as ed.GetTowerTeamAllCharaNos writes them.
	public void StartSRoad(uint missionId, string teamCharaNos, Action<CommonData> callback)
	{
		Send<ResStartSolo>("StartSRoad", Args("mission_id", missionId, "chara_nos", teamCharaNos), res => callback(res), null, TakeStart);
	}

	public void ResultSRoad(string hash, object usedTeam, object analysis, uint[] subMissions, uint coin, uint maxCombo, Action<CommonData> callback)
	{
		Send<ResResultSRoad>("ResultSRoad", Args("hash", hash, "used_team", usedTeam, "analysis", analysis, "sub_missions", subMissions, "coin", coin, "max_combo", maxCombo),
			res => callback(res), null, res =>
			{
				TakeDrop(res, false);
				ExternalData.MissionResultData r = ed.sroadResultData;
				r.map_first_event_info = res.map_first_event_info ?? new Dictionary<string, EventInfoData>();
				r.map_event_info = res.map_event_info ?? new Dictionary<string, EventInfoData>();
				r.mission_event_info = res.mission_event_info ?? new Dictionary<string, EventInfoData>();
				r.mission_bonus_event_info = res.mission_bonus_event_info ?? new Dictionary<string, EventInfoData>();
				r.hit_bonus_event_info = res.hit_bonus_event_info ?? new Dictionary<string, EventInfoData>();
				r.rare_map_event_info = res.rare_map_event_info ?? new Dictionary<string, MapEventInfoData>();
				ed.towerResultType = ExternalData.TowerResultType.Clear;
			});
	}

	public void GiveUpSRoad(string hash, object usedTeam, object analysis, uint kind, ushort mapIndex, Action<CommonData> callback)
	{
		Send<ResDrop>("GiveUpSRoad", Args("hash", hash, "used_team", usedTeam, "analysis", analysis, "kind", kind, "map_index", mapIndex),
			res => callback(res), null, res => TakeDrop(res, false));
	}

	#endregion

	#region Arena (PvP)

	public bool CheckUpdatePvPOpponentList()
	{
		return CheckUpdateTime("OpponentList", opponentListData);
	}

	public void OpponentList(Action<CommonData> callback)
	{
		Send<ResOpponentList>("OpponentList", null, res => callback(res), null, res => opponentListData = res.opponent_list);
	}

	public void TeamPvP(Dictionary<string, CharaTeamPvPData> teams, Action<CommonData> callback, Action<string> failed)
	{
		Send<CommonData>("TeamPvP", Args("teams", teams), callback, res => failed(((StatusCode)res.status_code).ToString()));
	}

	public void PvPStart(uint pvpId, ulong opponentPlayerId, uint[] skills, Action<CommonData> callback)
	{
		Send<ResStartSolo>("PvPStart", Args("pvp_id", pvpId, "opponent_player_id", opponentPlayerId, "skills", skills), res => callback(res), null, TakeStart);
	}

	// kind 1: fought to the end, 2: gave up.
	public void Result(string hash, uint kind, int playerHp, int enemyHp, Action<CommonData> callback)
	{
		var args = Args("hash", hash, "kind", kind, "player_hp", playerHp, "enemy_hp", enemyHp);
		Send<ResPvPResult>("Result", args, res => callback(res), null, res =>
		{
			pvpResultRes = res;
			ed.userInfo.boxListData = res.box;
		});
	}

	// Refills the arena energy for a jewel.
	public void PvPEnergy(Action<CommonData> callback)
	{
		Send<CommonData>("PvPEnergy", null, callback);
	}

	public bool CheckRankingTotalUpdateTime()
	{
		return CheckUpdateTime(Pvp.RankingType.Total.ToString(), rankingTotalData);
	}

	public bool CheckRankingFriendUpdateTime()
	{
		return CheckUpdateTime(Pvp.RankingType.Friend.ToString(), rankingFriendData);
	}

	public bool CheckRankingAroundUpdateTime()
	{
		return CheckUpdateTime(Pvp.RankingType.Around.ToString(), rankingAroundData);
	}

	public bool CheckRankingSelfUpdateTime()
	{
		return CheckUpdateTime(Pvp.RankingType.Self.ToString(), ed.userInfo.playerData == null ? null : ed.userInfo.playerData.u_pvp);
	}

	public bool CheckRankingLogListUpdateTime()
	{
		return CheckUpdateTime(Pvp.RankingType.LogList.ToString(), rankingLogListData);
	}

	public bool CheckRankingLog(uint arenaId)
	{
		return CheckUpdateTime(Pvp.RankingType.Log.ToString(), rankingLogArenaId == arenaId ? rankingLogData : null);
	}

	public void RankingTotal(uint pvpId, Action<CommonData> callback)
	{
		Send<PvPRankingListData>("RankingTotal", Args("pvp_id", pvpId), res => callback(res), null, res => rankingTotalData = res);
	}

	public void RankingFriend(uint pvpId, Action<CommonData> callback)
	{
		Send<PvPRankingListData>("RankingFriend", Args("pvp_id", pvpId), res => callback(res), null, res => rankingFriendData = res);
	}

	public void RankingAround(uint pvpId, Action<CommonData> callback)
	{
		Send<PvPRankingListData>("RankingAround", Args("pvp_id", pvpId), res => callback(res), null, res => rankingAroundData = res);
	}

	// The player's own standing (u_pvp).
	public void RankingSelf(uint pvpId, Action<CommonData> callback)
	{
		Send<CommonData>("RankingSelf", Args("pvp_id", pvpId), callback);
	}

	public void RankingLog(uint pvpId, Action<CommonData> callback)
	{
		Send<PvPRankingListData>("RankingLog", Args("pvp_id", pvpId), res => callback(res), null, res =>
		{
			rankingLogData = res;
			rankingLogArenaId = pvpId;
		});
	}

	public void RankingLogList(Action<CommonData> callback)
	{
		Send<PvPLogListData>("RankingLogList", null, res => callback(res), null, res => rankingLogListData = res);
	}

	#endregion

	#region League (RtPvP2)

	public void RtPvP2Top(uint cycleId, bool isLog, Action<CommonData> callback)
	{
		Send<ResRtPvP2>("RtPvP2Top", Args("cycle_id", cycleId, "is_log", isLog), res => callback(res), null, res => rtPvP2Data = res);
	}

	public void RtPvP2Matching(uint cycleId, uint seasonId, RtPvP2MatchingStatus status, Action<CommonData> callback)
	{
		Send<CommonData>("RtPvP2Matching", Args("cycle_id", cycleId, "season_id", seasonId, "status", (int)status), callback);
	}

	public void RtPvP2StartHost(uint cycleId, uint seasonId, ulong guestPlayerId, string hash, Action<CommonData> callback, Action failed)
	{
		Send<ResStartSolo>("RtPvP2StartHost", Args("cycle_id", cycleId, "season_id", seasonId, "guest_player_id", guestPlayerId, "hash", hash),
			res => callback(res), res => { failed(); callback(res); }, TakeStart);
	}

	public void RtPvP2StartGuest(uint cycleId, uint seasonId, Action<CommonData> callback)
	{
		Send<ResStartSolo>("RtPvP2StartGuest", Args("cycle_id", cycleId, "season_id", seasonId), res => callback(res), null, TakeStart);
	}

	public void RtPvP2Result(string hash, uint type, uint giveup, uint turn, uint combo, object resultInfo, Action<CommonData> callback)
	{
		Send<ResRtPvP2>("RtPvP2Result", Args("hash", hash, "type", type, "giveup", giveup, "turn", turn, "combo", combo, "result_info", resultInfo),
			res => callback(res), null, TakeLeagueResult);
	}

	// The new standing; the result page shows the rank after the battle and the experience it gave
	// (across rank-ups: each passed rank's need, as the rank table has it).
	void TakeLeagueResult(ResRtPvP2 res)
	{
		rtPvP2Data = res;
		ExternalData.LeagueResultData r = ed.leagueResultData;
		UserStatusData status = ed.userInfo.playerData == null ? null : ed.userInfo.playerData.u_status;
		if (r == null || status == null)
		{
			return;
		}
		long exp = (long)status.exp - r.preTotalExp;
		for (uint rank = r.preRank; rank < ed.getPlayerRank; rank++)
		{
			exp += ed.GetRankTable((int)rank).exp;
		}
		r.SetUserData(r.preRank, ed.getPlayerRank, (uint)Math.Max(0, exp), r.preTotalExp);
	}

	public void RtPvP2PracticeStartHost(uint cycleId, ulong guestPlayerId, string hash, Action<CommonData> callback, Action failed)
	{
		Send<ResStartSolo>("RtPvP2PracticeStartHost", Args("cycle_id", cycleId, "guest_player_id", guestPlayerId, "hash", hash),
			res => callback(res), res => { failed(); callback(res); }, TakeStart);
	}

	public void RtPvP2PracticeStartGuest(uint cycleId, Action<CommonData> callback)
	{
		Send<ResStartSolo>("RtPvP2PracticeStartGuest", Args("cycle_id", cycleId), res => callback(res), null, TakeStart);
	}

	public void RtPvP2PracticeResult(string hash, uint type, uint giveup, Action<CommonData> callback)
	{
		Send<CommonData>("RtPvP2PracticeResult", Args("hash", hash, "type", type, "giveup", giveup), callback);
	}

	public void RtPvP2TRankingTotal(uint cycleId, uint titleId, Action<CommonData> callback)
	{
		Send<ResRtPvP2>("RtPvP2TRankingTotal", Args("cycle_id", cycleId, "title_id", titleId), res => callback(res), null, res => rtPvP2Data = res);
	}

	public void RtPvP2RRankingLog(uint seasonId, Action<CommonData> callback)
	{
		Send<ResRtPvP2>("RtPvP2RRankingLog", Args("season_id", seasonId), res => callback(res), null, res => rtPvP2Data = res);
	}

	public void RtPvPRRankingLog(Action<CommonData> callback, uint seasonId)
	{
		Send<ResRtPvP2>("RtPvPRRankingLog", Args("season_id", seasonId), res => callback(res), null, res => rtPvP2Data = res);
	}

	public void RtPvP2LogPastDetail(uint seasonId, Action<CommonData> callback)
	{
		Send<ResRtPvP2>("RtPvP2LogPastDetail", Args("season_id", seasonId),
			res => callback(res), null, res => rtPvP2LogPastDetailData = res);
	}

	#endregion

	#region Gasha

	public void RareGasha(uint gashaId, uint playCount, uint used, Action<CommonData> callback)
	{
		Gasha("RareGasha", Args("gasha_id", gashaId, "play_count", playCount, "used", used), callback);
	}

	public void StepUpGasha(ushort stepupId, uint gashaId, uint playCount, uint used, Action<CommonData> callback)
	{
		Gasha("StepUpGasha", Args("gasha_stepup_id", stepupId, "gasha_id", gashaId, "play_count", playCount, "used", used), callback);
	}

	public void EventGasha(uint gashaId, uint playCount, uint used, Action<CommonData> callback)
	{
		Gasha("EventGasha", Args("gasha_id", gashaId, "play_count", playCount, "used", used), callback);
	}

	public void TutorialGasha(uint gashaId, uint playCount, uint used, Action<CommonData> callback)
	{
		Gasha("TutorialGasha", Args("gasha_id", gashaId, "play_count", playCount, "used", used), callback);
	}

	public void FreeGasha(ushort gashaFreeId, uint gashaId, Action<CommonData> callback)
	{
		Gasha("FreeGasha", Args("gasha_free_id", gashaFreeId, "gasha_id", gashaId), callback);
	}

	public void FriendGasha(uint gashaId, uint playCount, uint used, Action<CommonData> callback)
	{
		Gasha("FriendGasha", Args("gasha_id", gashaId, "play_count", playCount, "used", used), callback);
	}

	public void TicketGasha(ushort gashaId, ushort ticketId, ushort used, Action<CommonData> callback)
	{
		Gasha("TicketGasha", Args("gasha_id", gashaId, "g_ticket_id", ticketId, "used", used), callback);
	}

	void Gasha(string api, Dictionary<string, object> body, Action<CommonData> callback)
	{
		Send<ResDrop>(api, body, res => callback(res), null, res => TakeDrop(res, true));
	}

	#endregion

	#region Shop

	// Refills the stamina for a jewel.
	public void Stamina(Action<CommonData> callback)
	{
		Send<CommonData>("Stamina", null, callback);
	}

	// Widens the unit list by count steps for jewels.
	public void ShopCharaList(Action<CommonData> callback, uint count)
	{
		Send<CommonData>("ShopCharaList", Args("count", count), callback);
	}

	public void ShopFriendList(Action<CommonData> callback, uint count)
	{
		Send<CommonData>("ShopFriendList", Args("count", count), callback);
	}

	public void JewelShopList(Action<CommonData> callback)
	{
		Send<ResJewelShopList>("JewelShopList", null, res => callback(res), null, res => jewelShopListData = res);
	}

	public void JewelShopLimitedList(Action<CommonData> callback)
	{
		Send<ResJewelShopList>("JewelShopLimitedList", null, res => callback(res), null, res => jewelShopLimitedListData = res);
	}

	public void JewelShop(uint jewelShopId, uint count, Action<CommonData> callback)
	{
		Send<ResDrop>("JewelShop", Args("jewel_shop_id", jewelShopId, "count", count), res => callback(res), null, res => TakeDrop(res, false));
	}

	public void JewelShopLimited(uint jewelShopLimitedId, uint count, Action<CommonData> callback)
	{
		Send<ResDrop>("JewelShopLimited", Args("jewel_shop_limited_id", jewelShopLimitedId, "count", count), res => callback(res), null, res => TakeDrop(res, false));
	}

	// Asks the store for the products the server sells, before the purchase page opens.
	public void Productcheck(Action<CommonData> callback)
	{
		var ids = GetProductIdList();
		SingleObject<PurchaseManager>.instance.productManager.RequestProductData(ids.ToArray(), products =>
		{
			storeProductList = products ?? new List<Prime31.IAPProduct>();
			Send<CommonData>("Productcheck", null, callback);
		});
	}

	// Checks with the server that the product may be bought; the answer holds the token of the purchase.
	public void AndroidCheck(string productId, uint limitId, Action<CommonData> callback)
	{
		Send<ResAndroidCheck>("AndroidCheck", Args("product_id", productId, "limit_id", limitId), res => callback(res), null, res => androidCheckData = res);
	}

	// Hands the store's receipt to the server, which grants the jewels.
	public void AndroidVerify(string originalJson, string signature, Action<CommonData> callback)
	{
		Send<ResDrop>("AndroidVerify", Args("original_json", originalJson, "signature", signature), res => callback(res), null, res => TakeDrop(res, false));
	}

	#endregion

	#region Units

	public void CharaGrowth(ulong baseCharaNo, ulong[] materialCharaNos, object materialCharas, uint cost, uint[] campGrowthIds, Action<CommonData> callback)
	{
		Send<CommonData>("CharaGrowth", Args("chara_no", baseCharaNo, "material_chara_nos", materialCharaNos, "material_charas", materialCharas, "cost", cost, "camp_growth_ids", campGrowthIds), callback);
	}

	// Evolves a unit, using up the material units.
	public void CharaEvolve(ulong baseCharaNo, ulong[] materialCharaNos, Action<CommonData> callback)
	{
		Send<CommonData>("CharaEvolve", Args("chara_no", baseCharaNo, "material_chara_nos", materialCharaNos), callback);
	}

	// Breaks a unit's limit by one grade, using up the material units its limit-break table names.
	public void CharaExLimit(ulong charaNo, Action<CommonData> callback)
	{
		Send<CommonData>("CharaExLimit", Args("chara_no", charaNo), callback);
	}

	public void Sale(ulong[] charaNos, object materialCharas, uint coin, Action<CommonData> callback)
	{
		Send<CommonData>("Sale", Args("chara_nos", charaNos, "material_charas", materialCharas, "coin", coin), callback);
	}

	// The mission teams as edited on the team screen (the server keeps them, as it does the arena's).
	public void TeamMission(Dictionary<string, CharaTeamMissionData> teams, Action<CommonData> callback)
	{
		Send<CommonData>("TeamMission", Args("teams", teams), callback);
	}

	#endregion

	#region Friends

	public void FriendList(Action<CommonData> callback)
	{
		Send<ResFriendList>("FriendList", null, res => callback(res), null, res => friendListData = res);
	}

	public bool CheckUpdateSupportList()
	{
		return CheckUpdateTime("SupportList", supportListData);
	}

	public void SupportList(Action<CommonData> callback)
	{
		Send<ResFriendList>("SupportList", null, res => callback(res), null, res => supportListData = res.support_list);
	}

	public void Request(ulong playerId, Action<CommonData> callback)
	{
		Send<CommonData>("Request", Args("player_id", playerId), callback);
	}

	public void Cancel(NetOption.CancelTypeBit type, ulong[] playerIds, Action<CommonData> callback)
	{
		Send<CommonData>("Cancel", Args("type", (int)type, "player_ids", playerIds), callback);
	}

	public void Cancel(int type, ulong[] playerIds, Action<CommonData> callback)
	{
		Cancel((NetOption.CancelTypeBit)type, playerIds, callback);
	}

	public void Detail(ulong playerId, Action<CommonData> callback)
	{
		Send<ResFriendList>("Detail", Args("player_id", playerId), res => callback(res), null, res => friendDetailData = res);
	}

	// The player of this public id (the friend search); none in the answer's list when no player has it.
	public void Detail(string publicId, Action<CommonData> callback)
	{
		Send<ResFriendList>("Detail", Args("public_id", publicId), res => callback(res), null, res => friendDetailData = res);
	}

	// Marks (1) or unmarks (0) a friend as a favourite; the friend lists carry it as his favorite_flag.
	public void Favorite(ulong playerId, byte flag, Action<CommonData> callback)
	{
		Send<CommonData>("Favorite", Args("player_id", playerId, "favorite_flag", flag), callback);
	}

	#endregion

	#region Achievements

	public void AchievementList(Action<CommonData> callback)
	{
		Send<CommonData>("AchievementList", null, callback);
	}

	public void AchievementGet(Dictionary<string, Dictionary<string, AchievementKeyData>> keys, Action<CommonData> callback)
	{
		Send<ResDrop>("AchievementGet", Args("keys", keys), res => callback(res), null, res => TakeDrop(res, false));
	}

	// Receives the present box gifts of these box numbers; the answer carries what they added and the box as it is now.
	public void BoxGet(List<ulong> boxNos, Action<CommonData> callback)
	{
		Send<ResDrop>("BoxGet", Args("box_nos", boxNos), res => callback(res), null, res => TakeDrop(res, false));
	}

	public void LotteryWinConfirm(uint lotteryId, Action<CommonData> callback)
	{
		Send<CommonData>("LotteryWinConfirm", Args("lottery_id", lotteryId), callback);
	}

	#endregion

	#region Status checks

	// Each check answers true for a success (2xx); otherwise it tells the player (a data conflict sends
	// him back to the boot scene) and answers false.
	public static bool IsConflictResponseOk(StatusCode code)
	{
		if (IsSuccess(code))
		{
			return true;
		}
		OpenError(code, true);
		return false;
	}

	public static bool IsMissionResponseOk(StatusCode code)
	{
		return IsConflictResponseOk(code);
	}

	public static bool IsPvPResponseOk(StatusCode code)
	{
		if (code == StatusCode.ClosedPvp)
		{
			OpenDialog(CommonManager.ConfirmDialogType.ClosedPvp, true);
			return false;
		}
		return IsConflictResponseOk(code);
	}

	// isBackToTop: with no more to draw the page goes back to the gasha top after the dialog.
	public static bool IsGashaResponseOk(StatusCode code, bool isBackToTop = false)
	{
		if (IsSuccess(code))
		{
			return true;
		}
		OpenError(code, !isBackToTop);
		if (isBackToTop)
		{
			SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneGacha, TransitMode.Gasha_Top, false);
		}
		return false;
	}

	public static bool IsJewelShopResponseOk(StatusCode code)
	{
		if (code == StatusCode.ClosedJewelShopItem)
		{
			OpenDialog(CommonManager.ConfirmDialogType.ClosedJewelShopItem, false);
			return false;
		}
		return IsConflictResponseOk(code);
	}

	// isBackToBoot: a conflict reloads from boot; isShowDialog: failures are told to the player.
	public static bool IsLeagueResponseOk(StatusCode code, bool isBackToBoot = true, bool isShowDialog = true)
	{
		if (IsSuccess(code))
		{
			return true;
		}
		if (isShowDialog)
		{
			OpenError(code, isBackToBoot);
		}
		return false;
	}

	public static bool IsLeagueResponseOk(int code, bool isBackToBoot = true, bool isShowDialog = true)
	{
		return IsLeagueResponseOk((StatusCode)code, isBackToBoot, isShowDialog);
	}

	static bool IsSuccess(StatusCode code)
	{
		return (int)code >= 200 && (int)code < 300;
	}

	static void OpenError(StatusCode code, bool isBackToBoot)
	{
		switch (code)
		{
		case StatusCode.ServiceUnavailable:
			OpenDialog(CommonManager.ConfirmDialogType.Maintenance, isBackToBoot);
			break;
		case StatusCode.ServiceUnavailableShopPurchase:
			OpenDialog(CommonManager.ConfirmDialogType.ShopPurchaseError, false);
			break;
		case StatusCode.ExceedStoneLimit:
			OpenDialog(CommonManager.ConfirmDialogType.ExceedStoneLimit, false);
			break;
		case StatusCode.ExceedPurchaseLimit:
			OpenDialog(CommonManager.ConfirmDialogType.ExceedPurchaseLimit, false);
			break;
		case StatusCode.FullStamina:
			OpenDialog(CommonManager.ConfirmDialogType.StaminaRecoveryFull, false);
			break;
		case StatusCode.Conflict:
			OpenDialog(CommonManager.ConfirmDialogType.GameDataUpdate, isBackToBoot);
			break;
		default:
			OpenDialog(CommonManager.ConfirmDialogType.NetworkConflict, isBackToBoot);
			break;
		}
	}

	static void OpenDialog(CommonManager.ConfirmDialogType type, bool isBackToBoot)
	{
		SingleObject<CommonManager>.instance.OpenConfirmDialog(type, close =>
		{
			close();
			if (isBackToBoot)
			{
				SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top, false);
			}
		});
	}

	#endregion

	// Plain HTTP through the engine's WWW: JSON requests and file downloads (banners, data files).
	public class HttpConnection
	{
		public IEnumerator HttpPost(string url, string json, Action<string> succeeded, Action<string> failed)
		{
			var headers = new Dictionary<string, string>();
			headers["Content-Type"] = "application/json";
			WWW www = new WWW(url, Encoding.UTF8.GetBytes(json), headers);
			while (!www.isDone)
			{
				yield return null;
			}
			if (string.IsNullOrEmpty(www.text) && !string.IsNullOrEmpty(www.error))
			{
				failed(www.error);
			}
			else
			{
				succeeded(www.text);
			}
		}

		// succeeded gets the bytes and (bytes downloaded, bytes in all).
		public IEnumerator HttpDownLoad(string url, Action<byte[], Vector2> succeeded, Action<string> failed)
		{
			WWW www = new WWW(url);
			while (!www.isDone)
			{
				yield return null;
			}
			if (!string.IsNullOrEmpty(www.error) || www.bytes == null)
			{
				failed(www.error ?? "no data");
			}
			else
			{
				succeeded(www.bytes, new Vector2(www.bytes.Length, www.bytes.Length));
			}
		}
	}
}
