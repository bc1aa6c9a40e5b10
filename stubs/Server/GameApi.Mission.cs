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
		routes["StartSRoad"] = req => StartMission(req, true);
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
		routes["ResultSRoad"] = Result;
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
		routes["FirstPlay"] = req =>
		{
			account["tutorial_end_date"] = Time(Now);
			return With("tutorial_end_date");
		};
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
		answer["drop_units"] = startDrops;
		answer["drop_gems"] = new JArray();
		answer["date"] = Time(Now);
		return answer;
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

	static JObject StartMultiHost(JObject req)
	{
		JObject answer = StartMission(req, true);
		var guests = new JObject();
		foreach (JToken id in req["guest_player_ids"] ?? new JArray())
		{
			if ((ulong)id != 0)
			{
				guests[id.ToString()] = new JObject { ["player_id"] = id, ["drop_units"] = Drops(missionDrops), ["drop_gems"] = new JArray() };
			}
		}
		answer["guest_player_info_list"] = guests;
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
		// The team's units get experience too.
		foreach (var chara in Table("u_chara").Properties().Select(p => (JObject)p.Value).Where(IsInMainTeam))
		{
			chara["chara_exp"] = U(chara, "chara_exp") + U(mission, "exp", 10);
			while (U(chara, "chara_exp") >= U(chara, "chara_level") * 10 && U(chara, "chara_level") < 99)
			{
				chara["chara_exp"] = U(chara, "chara_exp") - U(chara, "chara_level") * 10;
				chara["chara_level"] = U(chara, "chara_level") + 1;
			}
		}
		RecordClear(req);
		JObject answer = GrantCharas(got.Take(Math.Max(0, (int)U(Status, "chara_max", 100) - Table("u_chara").Count)), With("u_status", "u_mission"));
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

	static bool IsInMainTeam(JObject chara)
	{
		JToken team = Table("u_chara_team_mission").Properties().Select(p => p.Value).FirstOrDefault();
		return team != null && ((JObject)team).Properties().Any(p => p.Name.StartsWith("member") && (ulong)p.Value == (ulong)chara["chara_no"]);
	}
}
