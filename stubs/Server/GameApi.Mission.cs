// Stand-in for the game server: the log-in and the mission requests (story, multi, tower) with their results.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

public static partial class GameApi
{
	static void AddMissionRoutes()
	{
		routes["Login"] = Login;
		routes["Date"] = req => new JObject { ["date"] = Time(Now) };
		routes["StartSolo"] = req => StartMission(req, true);
		routes["StartSRoad"] = req =>
		{
			towerCharaNos = new JArray(((string)req["chara_nos"] ?? "").Split(',').Select(n => n.Trim() == "" ? 0ul : ulong.Parse(n)));
			return StartMission(req, true);
		};
		routes["StartMultiHost"] = StartMultiHost;
		routes["StartMultiGuest"] = req =>
		{
			missionId = U(req, "mission_id");
			SpendStamina(MissionOf(U(req, "mission_id")));
			return With("u_status");
		};
		routes["ResultSolo"] = Result;
		routes["ResultMultiHost"] = Result;
		routes["ResultMultiGuest"] = Result;
		routes["ResultSRoad"] = TowerResult;
		routes["GiveUp"] = req =>
		{
			missionHash = null;
			return new JObject();
		};
		routes["GiveUpSRoad"] = req =>
		{
			CheckHash(req);
			missionHash = null;
			return new JObject();
		};
		routes["Continue"] = req =>
		{
			CheckHash(req);
			PayStone(Rule("continue_price", 1));
			return With("u_status");
		};
		// The in-app first battle ended (it ran on the app's own team): the tutorial goes on to its steps.
		routes["FirstPlay"] = req => With("u_status");
	}

	// A mission's rule: rules.missions[id] or rules.mission_default (stamina, enemy_sets, drops, exp, coin).
	static JObject MissionOf(uint missionId)
	{
		JObject missions = rules["missions"] as JObject;
		JToken m = missions == null ? null : missions[missionId.ToString()];
		return (m ?? rules["mission_default"] ?? new JObject()) as JObject;
	}

	static void SpendStamina(JObject mission)
	{
		uint cost = U(mission, "stamina", 5);
		if (U(Status, "stamina") < cost)
		{
			throw new Refusal(Conflict);
		}
		bool wasFull = U(Status, "stamina") >= U(Status, "stamina_max");
		Status["stamina"] = U(Status, "stamina") - cost;
		if (wasFull)
		{
			Status["stamina_recovery_date"] = Time(Now.AddSeconds(Rule("stamina_seconds", 180)));
		}
	}

	// Spends the stamina and decides the enemies and the drops of each map (with the mission's drop rate).
	static JArray startDrops;

	static JObject StartMission(JObject req, bool spend)
	{
		JObject mission = MissionOf(U(req, "mission_id"));
		if (spend)
		{
			SpendStamina(mission);
		}
		missionHash = NewHash();
		missionDrops = mission;
		missionId = U(req, "mission_id");
		JObject answer = With("u_status");
		answer["hash"] = missionHash;
		answer["enemy_sets"] = mission["enemy_sets"] != null ? mission["enemy_sets"].DeepClone() : new JArray(1);
		startDrops = Drops(mission);
		startGems = Gems(mission, missionId);
		answer["drop_units"] = startDrops;
		answer["drop_gems"] = startGems;
		answer["date"] = Time(Now);
		return answer;
	}

	// The limited jewels the mission's maps drop: on a stage that has an open limited jewel (m_jewel_limited_mission_stage),
	// one a map, with the mission's drop rate.
	static JArray startGems;

	static JArray Gems(JObject mission, uint id)
	{
		var gems = new JArray();
		JToken data = MissionRow(id);
		uint gem = data == null ? 0 : U(startUp["m_jewel_limited_mission_stage"], U(data, "stageId").ToString());
		JToken open = gem == 0 || startUp["m_jewel_limited_open"] == null ? null : startUp["m_jewel_limited_open"][gem.ToString()];
		if (open == null || !IsOpen(open))
		{
			return gems;
		}
		uint rate = U(mission, "drop_rate", 50);
		for (uint map = 0; map < U(data, "mapCount"); map++)
		{
			if (random.Next(100) < rate)
			{
				gems.Add(new JObject { ["map_index"] = map, ["jewel_limited_id"] = gem, ["num"] = 1 });
			}
		}
		return gems;
	}

	static JArray Drops(JObject mission)
	{
		var drops = new JArray();
		uint rate = U(mission, "drop_rate", 50);
		int map = 0;
		foreach (uint id in Ids(mission["drops"]))
		{
			// A 0 marks a map without a drop.
			if (id != 0 && random.Next(100) < rate)
			{
				drops.Add(new JObject { ["map_index"] = map, ["chara_id"] = id, ["chara_level"] = 1, ["luck"] = 1 });
			}
			map++;
		}
		return drops;
	}

	// With the player among the guests the host is another player (the second device): his start spends none of the
	// player's stamina, and the player's drops are those of his place as a guest.
	static JObject StartMultiHost(JObject req)
	{
		string player = Status["player_id"].ToString();
		bool asGuest = (req["guest_player_ids"] ?? new JArray()).Any(id => id.ToString() == player);
		JObject answer = StartMission(req, !asGuest);
		var guests = new JObject();
		foreach (JToken id in req["guest_player_ids"] ?? new JArray())
		{
			if ((ulong)id != 0)
			{
				guests[id.ToString()] = new JObject { ["player_id"] = id, ["drop_units"] = Drops(missionDrops), ["drop_gems"] = Gems(missionDrops, missionId) };
			}
		}
		answer["guest_player_info_list"] = guests;
		if (asGuest)
		{
			startDrops = (JArray)guests[player]["drop_units"];
			startGems = (JArray)guests[player]["drop_gems"];
		}
		return answer;
	}

	// A result adds the mission's experience and coin (and the coin picked up), and the drops not excluded.
	static JObject Result(JObject req)
	{
		CheckHash(req);
		JObject mission = missionDrops ?? new JObject();
		missionHash = null;
		AddPlayerExp(U(mission, "exp", 10));
		Status["coin"] = U(Status, "coin") + U(mission, "coin", 100) + U(req, "coin");
		var excluded = new HashSet<uint>(Ids(req["exclude_drops"]));
		var got = new List<uint>();
		foreach (JToken drop in startDrops ?? new JArray())
		{
			if (!excluded.Contains(U(drop, "map_index")))
			{
				got.Add(U(drop, "chara_id"));
			}
		}
		startDrops = null;
		foreach (JToken gem in startGems ?? new JArray())
		{
			Give(new JObject { ["type"] = 9, ["id"] = gem["jewel_limited_id"], ["num"] = gem["num"] }, 1);
		}
		startGems = null;
		// The team's units get experience too.
		foreach (var chara in Table("u_chara").Properties().Select(p => (JObject)p.Value).Where(c => towerTeam != null ? towerTeam.Contains((ulong)c["chara_no"]) : IsInMainTeam(c)))
		{
			AddCharaExp(chara, towerTeam != null ? towerExp : U(mission, "exp", 10));
		}
		RecordClear(req);
		JObject answer = GrantCharas(got, With("u_status", "u_mission", "u_jewel_limited"));
		answer["get_exp"] = U(mission, "exp", 10);
		return answer;
	}

	// The mission being played, and the player's record of missions (u_mission): clears, the
	// sub-missions achieved, and the plays of the day (for missions with a daily limit).
	static uint missionId;

	static void RecordClear(JObject req)
	{
		if (missionId == 0)
		{
			return;
		}
		JObject row = Table("u_mission")[missionId.ToString()] as JObject;
		if (row == null)
		{
			row = new JObject { ["mission_id"] = missionId, ["clear_count"] = 0, ["sub_missions"] = new JArray(), ["play_count"] = 0 };
			Table("u_mission")[missionId.ToString()] = row;
		}
		row["clear_count"] = U(row, "clear_count") + 1;
		bool today = D(row, "play_date", DateTime.MinValue).Date == Now.Date;
		row["play_count"] = (today ? U(row, "play_count") : 0) + 1;
		row["play_date"] = Time(Now);
		var subs = new HashSet<uint>(Ids(row["sub_missions"]));
		subs.UnionWith(Ids(req["sub_missions"]));
		row["sub_missions"] = new JArray(subs.OrderBy(i => i));
		missionId = 0;
	}

	// The tower climb: the units of its three teams by places (six a team) as its start sent them; at its result,
	// the units of the teams sent out, and the experience they get (the maps' enemy sets' towerExp).
	static JArray towerCharaNos;
	static HashSet<ulong> towerTeam;
	static uint towerExp;

	// The tower's result: the mission's result for the teams sent out, and the tower's rewards for each map of the
	// mission: its reward and a first clear's (rules.tower.maps by map id), a rare boss's (the gems of the map's
	// enemy set, by map number); the clear's bonus and one for the highest hit count (per rules.tower.hit_bonus.hits).
	static JObject TowerResult(JObject req)
	{
		uint mission = missionId;
		JArray nos = towerCharaNos ?? new JArray();
		List<JObject> sets = Ids(missionDrops == null ? null : missionDrops["enemy_sets"]).Select(EnemySet).ToList();
		towerTeam = new HashSet<ulong>(((string)req["used_team"] ?? "").Split(',').Where(t => t.Trim() != "")
			.SelectMany(t => nos.Skip((int.Parse(t) - 1) * 6).Take(6).Select(n => (ulong)n)).Where(n => n != 0));
		towerExp = (uint)sets.Sum(e => U(e, "towerExp"));
		JObject answer;
		try
		{
			answer = Result(req);
		}
		finally
		{
			towerTeam = null;
		}
		JObject tower = rules["tower"] as JObject ?? new JObject();
		JObject maps = tower["maps"] as JObject ?? new JObject();
		JObject cleared = Table("u_sroad_map");
		var first = new JObject();
		var each = new JObject();
		var rare = new JObject();
		for (int i = 0; i < sets.Count; i++)
		{
			uint normal = U(sets[i], "towerGemNormal"), rareGem = U(sets[i], "towerGemRare");
			if (normal != 0 || rareGem != 0)
			{
				JToken gem = normal != 0 ? new JObject { ["type"] = 3, ["num"] = normal } : new JObject { ["type"] = 4, ["num"] = rareGem };
				rare[rare.Count.ToString()] = new JObject { ["mission_id"] = mission, ["map_id"] = i + 1, ["info"] = new JObject { ["0"] = Reward(gem, 1) } };
			}
		}
		foreach (uint mapId in MapList(mission))
		{
			JObject map = maps[mapId.ToString()] as JObject;
			if (map == null)
			{
				continue;
			}
			if (map["reward"] != null)
			{
				each[each.Count.ToString()] = Reward(map["reward"], 1);
			}
			if (map["first_clear"] != null && cleared[mapId.ToString()] == null)
			{
				first[first.Count.ToString()] = Reward(map["first_clear"], 1);
			}
			cleared[mapId.ToString()] = Time(Now);
		}
		answer["map_event_info"] = each;
		answer["map_first_event_info"] = first;
		answer["rare_map_event_info"] = rare;
		answer["mission_bonus_event_info"] = tower["clear_bonus"] == null ? new JObject() : new JObject { ["0"] = Reward(tower["clear_bonus"], 1) };
		uint hits = U(tower["hit_bonus"], "hits", 1);
		answer["hit_bonus_event_info"] = tower["hit_bonus"] == null || U(req, "max_combo") < hits ? new JObject()
			: new JObject { ["0"] = Reward(tower["hit_bonus"], U(req, "max_combo") / hits) };
		answer["u_status"] = Status.DeepClone();
		return answer;
	}

	// Grants count times the item and answers it as the result pages read it (event info with its box data).
	static JObject Reward(JToken item, uint count)
	{
		Give(item, count);
		return new JObject { ["boxData"] = new JObject { ["type"] = U(item, "type"), ["id"] = U(item, "id"), ["num"] = U(item, "num") * count } };
	}

	// An enemy set as the master data gives it (dl/enemysetdatabin).
	static JObject EnemySet(uint id)
	{
		return Read("dl/enemysetdatabin/enemyset_" + id + ".bytes");
	}

	// The maps of a mission as the master data gives them (dl/missiondata).
	static IEnumerable<uint> MapList(uint mission)
	{
		JToken row = MissionRow(mission);
		return Ids(row == null ? null : row["mapList"]);
	}

	// A mission's row of the master data (dl/missiondata), null for one it lacks.
	static JToken MissionRow(uint mission)
	{
		return ReadArray("dl/missiondata/missiondatalist.json").FirstOrDefault(m => U(m, "missionId") == mission);
	}

	static bool IsInMainTeam(JObject chara)
	{
		JToken team = Table("u_chara_team_mission").Properties().Select(p => p.Value).FirstOrDefault();
		return team != null && ((JObject)team).Properties().Any(p => p.Name.StartsWith("member") && (ulong)p.Value == (ulong)chara["chara_no"]);
	}
}
