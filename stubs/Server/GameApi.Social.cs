// Stand-in for the game server: the arena (PvP), the league (RtPvP2), friends and achievements. The other
// players come from data/players.json.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

public static partial class GameApi
{
	static void AddSocialRoutes()
	{
		routes["OpponentList"] = req => new JObject { ["opponent_list"] = new JArray(Others().Take(3).Select(p => Opponent(p))) };
		routes["TeamPvP"] = req =>
		{
			if (req["teams"] is JObject)
			{
				account["u_chara_team_pvp"] = req["teams"].DeepClone();
			}
			return With("u_chara_team_pvp");
		};
		routes["PvPStart"] = PvPStart;
		routes["Result"] = PvPResult;
		routes["PvPEnergy"] = req =>
		{
			if (U(Status, "pvp_energy") >= U(Status, "pvp_energy_max"))
			{
				throw new Refusal(FullStamina);
			}
			PayStone(Rule("pvp_energy_price", 1));
			Status["pvp_energy"] = U(Status, "pvp_energy_max");
			return With("u_status");
		};
		routes["RankingTotal"] = req => Ranking(Others());
		routes["RankingFriend"] = req => Ranking(Others().Where(IsFriend));
		routes["RankingAround"] = req => Ranking(Others().OrderBy(p => Math.Abs((long)U(p, "pvp_point") - U(account["u_pvp"], "pvp_point"))).Take(5));
		routes["RankingLog"] = RankingLog;
		routes["RankingSelf"] = req => With("u_pvp");
		routes["RankingLogList"] = req => new JObject { ["m_pvp"] = rules["m_pvp"] == null ? new JObject() : rules["m_pvp"].DeepClone() };

		routes["RtPvP2Top"] = req => League(null, (bool?)req["is_log"] == true);
		routes["RtPvP2Matching"] = LeagueMatching;
		routes["RtPvP2StartHost"] = req => SharedHash(req, StartMission(req, false));
		routes["RtPvP2StartGuest"] = req => StartMission(req, false);
		routes["RtPvP2PracticeStartHost"] = req => SharedHash(req, StartMission(req, false));
		routes["RtPvP2PracticeStartGuest"] = req => StartMission(req, false);
		routes["RtPvP2Result"] = LeagueResult;
		routes["RtPvP2PracticeResult"] = req =>
		{
			missionHash = null;
			return new JObject();
		};
		routes["RtPvP2TRankingTotal"] = LeagueRanking;
		routes["RtPvP2RRankingLog"] = LeagueRankingLog;
		routes["RtPvPRRankingLog"] = LeagueRankingLog;
		routes["RtPvP2LogPastDetail"] = req => League(new JObject { ["log_past"] = new JObject(PastLog().Where(l => U(l.Value, "rtpvp2_id") == U(req, "season_id"))) });

		routes["FriendList"] = req => new JObject { ["friend_list"] = ById(Others().Where(p => IsFriend(p) || IsRequested(p) || In("accepts", p)).Select(Friend)) };
		routes["SupportList"] = req => new JObject { ["support_list"] = new JArray(Others().Select(Friend)) };
		// A player by his player id, or by his public id (the friend search).
		routes["Detail"] = req => new JObject { ["friend_list"] = ById(Others().Where(p => U(p, "player_id") == U(req, "player_id")
			|| req["public_id"] != null && (string)p["public_id"] == (string)req["public_id"]).Select(Friend)) };
		routes["Request"] = FriendRequest;
		routes["Cancel"] = req =>
		{
			// type: the game's NetOption.CancelTypeBit (1 own request, 2 friend, 4 a request to the player refused).
			var ids = new HashSet<string>((req["player_ids"] ?? new JArray()).Select(x => x.ToString()));
			string[] lists = { "requests", "friends", "accepts" };
			for (int i = 0; i < lists.Length; i++)
			{
				if ((U(req, "type") & (1u << i)) != 0)
				{
					account[lists[i]] = new JArray((account[lists[i]] ?? new JArray()).Where(x => !ids.Contains(x.ToString())));
				}
			}
			return new JObject();
		};

		// The account's favourite friends (favorite_flag 0 takes one off).
		routes["Favorite"] = req =>
		{
			var ids = (account["favorites"] ?? new JArray()).Where(x => (uint)(long)x != U(req, "player_id")).ToList();
			if (U(req, "favorite_flag") != 0)
			{
				ids.Add(U(req, "player_id"));
			}
			account["favorites"] = new JArray(ids);
			return new JObject();
		};

		routes["AchievementList"] = req => With("u_achievement");
		routes["AchievementGet"] = AchievementGet;
		// The player has been told of the win: it is cleared; the answer carries the player's tickets.
		routes["LotteryWinConfirm"] = req =>
		{
			JObject win = account["u_lottery_win"] as JObject;
			if (win == null || U(win, "lottery_id") != U(req, "lottery_id"))
			{
				throw new Refusal(Conflict);
			}
			account.Remove("u_lottery_win");
			return With("u_lottery");
		};
	}

	// The other players (the Player's second device plays the first).
	public static IEnumerable<JObject> Others()
	{
		return (players["players"] as JArray ?? new JArray()).Cast<JObject>();
	}

	static bool IsFriend(JObject p)
	{
		return In("friends", p);
	}

	static bool IsRequested(JObject p)
	{
		return In("requests", p);
	}

	// Whether the player is in one of the account's lists: friends, requests (asked by the player), accepts (asking him).
	static bool In(string list, JObject p)
	{
		return (account[list] ?? new JArray()).Any(x => (uint)(long)x == U(p, "player_id"));
	}

	// The friend list as the client keeps it: players by player id.
	static JObject ById(IEnumerable<JObject> players)
	{
		var list = new JObject();
		foreach (JObject p in players)
		{
			list[p["player_id"].ToString()] = p;
		}
		return list;
	}

	// A player as the friend lists show him; friend_status as the game's FriendStatus (1 friend, 2 asked; 0 none, or asking the player);
	// favorite_flag 1 for a favourite.
	static JObject Friend(JObject p)
	{
		var f = new JObject();
		foreach (var prop in p.Properties().Where(x => x.Name != "team" && x.Name != "pvp_point" && x.Name != "rtpvp2_log_past"))
		{
			f[prop.Name] = prop.Value.DeepClone();
		}
		f["friend_status"] = IsFriend(p) ? 1 : IsRequested(p) ? 2 : 0;
		f["favorite_flag"] = In("favorites", p) ? 1 : 0;
		f["charas"] = p["team"] == null ? new JArray() : p["team"].DeepClone();
		return f;
	}

	// An arena opponent: his standing, his leader (the first of his team) and his team by slot.
	static JObject Opponent(JObject p)
	{
		var o = new JObject { ["player_id"] = p["player_id"], ["player_name"] = p["player_name"], ["player_rank"] = p["player_rank"], ["pvp_point"] = p["pvp_point"], ["ranking"] = Rank(p) };
		JToken leader = p["team"] == null ? null : p["team"].FirstOrDefault();
		if (leader != null)
		{
			foreach (var prop in ((JObject)leader).Properties())
			{
				o[prop.Name] = prop.Value.DeepClone();
			}
		}
		o["u_chara"] = Team(p);
		return o;
	}

	static JObject Team(JObject p)
	{
		var team = new JObject();
		foreach (JToken member in p["team"] ?? new JArray())
		{
			team[(team.Count + 1).ToString()] = member.DeepClone();
		}
		return team;
	}

	// The place of a player (or of the player, p null) among all by arena points.
	static uint Rank(JObject p)
	{
		return Place(o => U(o, "pvp_point"), U(account["u_pvp"], "pvp_point"), p);
	}

	// The place of a player (or of the player, p null, with his points) among all by the points.
	static uint Place(Func<JObject, uint> points, uint own, JObject p)
	{
		uint mine = p == null ? own : points(p);
		uint above = (uint)Others().Count(o => points(o) > mine);
		if (p != null && own > mine)
		{
			above++;
		}
		return above + 1;
	}

	// An arena ranking of the given players and the player himself.
	static JObject Ranking(IEnumerable<JObject> others)
	{
		JToken pvp = account["u_pvp"];
		return Ranking(others, o => U(o, "pvp_point"), Own(U(pvp, "pvp_point"), U(pvp, "win_count"), U(pvp, "lose_count")));
	}

	// A ranking of the given players and of the player (own: his row with his points, or null when he isn't in it),
	// keyed by player id, placed among all by the points, in order of place (the lists show the rows in the order
	// they come).
	static JObject Ranking(IEnumerable<JObject> others, Func<JObject, uint> points, JObject own)
	{
		var rows = new List<JProperty>();
		foreach (JObject p in others)
		{
			rows.Add(new JProperty(p["player_id"].ToString(), new JObject
			{
				["player_name"] = p["player_name"], ["player_rank"] = p["player_rank"], ["pvp_point"] = points(p),
				["ranking"] = Place(points, own == null ? 0 : U(own, "pvp_point"), p),
				["win_count"] = p["win_count"] ?? 0, ["lose_count"] = p["lose_count"] ?? 0, ["rtpvp2_frame_id"] = p["rtpvp2_frame_id"] ?? 0,
				["rtpvp2_title_id"] = p["rtpvp2_title_id"] ?? 0, ["rtpvp2_title_pt"] = p["rtpvp2_title_pt"] ?? 0,
				["u_chara"] = Team(p),
			}));
		}
		if (own != null)
		{
			own["ranking"] = Place(points, U(own, "pvp_point"), null);
			rows.Add(new JProperty(Status["player_id"].ToString(), own));
		}
		return new JObject { ["ranking_list"] = new JObject(rows.OrderBy(r => U(r.Value, "ranking")).ToArray()) };
	}

	// The player's own ranking row: his points, wins and losses, his league title and title points, his leader (of his
	// first arena team).
	static JObject Own(uint points, uint wins, uint losses, uint titleId = 0, uint titlePoints = 0)
	{
		var leader = new JObject();
		JToken team = Table("u_chara_team_pvp").Properties().Select(p => p.Value).FirstOrDefault();
		JToken chara = team == null ? null : Table("u_chara")[((uint)team["member1_chara_no"]).ToString()];
		if (chara != null)
		{
			leader["1"] = chara.DeepClone();
		}
		return new JObject
		{
			["player_name"] = Status["player_name"], ["player_rank"] = Status["player_rank"], ["pvp_point"] = points,
			["win_count"] = wins, ["lose_count"] = losses, ["rtpvp2_title_id"] = titleId, ["rtpvp2_title_pt"] = titlePoints, ["u_chara"] = leader,
		};
	}

	// The ranking of an arena of the list (the player is in it when he plays that arena); none for another id.
	static JObject RankingLog(JObject req)
	{
		uint id = U(req, "pvp_id");
		if (rules["m_pvp"] == null || rules["m_pvp"][id.ToString()] == null)
		{
			return new JObject { ["ranking_list"] = new JObject() };
		}
		JToken pvp = account["u_pvp"];
		return Ranking(Others(), o => U(o, "pvp_point"), U(pvp, "pvp_id") == id ? Own(U(pvp, "pvp_point"), U(pvp, "win_count"), U(pvp, "lose_count")) : null);
	}

	// An arena battle costs one arena energy.
	static JObject PvPStart(JObject req)
	{
		if (rules["pvp_open"] != null && !(bool)rules["pvp_open"])
		{
			throw new Refusal(ClosedPvp);
		}
		if (U(Status, "pvp_energy") < 1)
		{
			throw new Refusal(Conflict);
		}
		Status["pvp_energy"] = U(Status, "pvp_energy") - 1;
		if (D(Status, "pvp_energy_recovery_date", DateTime.MinValue) < Now)
		{
			Status["pvp_energy_recovery_date"] = Time(Now.AddSeconds(Rule("pvp_energy_seconds", 1800)));
		}
		missionHash = NewHash();
		JObject answer = With("u_status");
		answer["hash"] = missionHash;
		answer["enemy_sets"] = new JArray();
		answer["date"] = Time(Now);
		return answer;
	}

	// kind 1: the battle was won (the client sends it from its clear), 2: lost. The rewards of the floors the points
	// reached go to the present box; the answer holds the box and those rewards by floor (the result's dialog).
	static JObject PvPResult(JObject req)
	{
		CheckHash(req);
		missionHash = null;
		bool won = U(req, "kind") == 1;
		JObject pvp = account["u_pvp"] as JObject ?? new JObject();
		// The open season's point campaign (of the arena schedule) multiplies the points a win gives.
		JToken season = Read("dl/master/schedule.json")["pvp"].FirstOrDefault(p => D(p, "op_date", Now) <= Now && Now < D(p, "ed_date", Now));
		JToken rate = season == null ? null : season["campaigns"]["GetPointCampaign"];
		uint win = (uint)Math.Round(Rule("pvp_win_point", 20) * (rate == null ? 1 : (double)rate));
		uint before = U(pvp, "pvp_point");
		// A loss takes no points.
		pvp["pvp_point"] = won ? U(pvp, "pvp_point") + win : U(pvp, "pvp_point");
		pvp[won ? "win_count" : "lose_count"] = U(pvp, won ? "win_count" : "lose_count") + 1;
		pvp["ranking"] = Rank(null);
		account["u_pvp"] = pvp;
		JObject answer = With("u_pvp", "u_status");
		answer["pvp_floor_event_dict"] = FloorRewards(season, before, U(pvp, "pvp_point"));
		answer["box"] = new JObject { ["u_box"] = Table("u_box").DeepClone() };
		return answer;
	}

	// Puts into the present box the reward of each floor of the season (dl/pvpdata/pvplist.json, as the client reads
	// it) that the points from before to now reached (a floor is reached at the points that end the floor below it);
	// by floor, the first present of each (the one the result's dialog shows).
	static JObject FloorRewards(JToken season, uint before, uint now)
	{
		var floors = new JObject();
		JToken arena = season == null ? null
			: ReadArray("dl/pvpdata/pvplist.json").FirstOrDefault(a => U(a["arenaData"], "PvPId") == U(season, "pvp_id"));
		foreach (JToken reward in arena?["arenaFloorRewards"] ?? new JArray())
		{
			JToken end = arena["arenaPoints"].FirstOrDefault(p => U(p, "floor") + 1 == U(reward, "floor"));
			List<JObject> presents = RewardPresents(reward, "arena floor " + U(reward, "floor"));
			if (end != null && before < U(end, "apt") && U(end, "apt") <= now && presents.Count > 0)
			{
				presents.ForEach(AddPresent);
				floors[U(reward, "floor").ToString()] = presents.FirstOrDefault();
			}
		}
		return floors;
	}

	// A league host names the battle's hash (the guest has it from the room): the battle goes by that one.
	static JObject SharedHash(JObject req, JObject answer)
	{
		if (!string.IsNullOrEmpty((string)req["hash"]))
		{
			answer["hash"] = missionHash = (string)req["hash"];
		}
		return answer;
	}

	// The league standing; with the log, the player's past cycles (one entry a cycle, its last season's, by cycle id).
	static JObject League(JObject answer = null, bool isLog = false)
	{
		answer = answer ?? new JObject();
		answer["u_rtpvp2"] = account["u_rtpvp2"] == null ? new JObject() : account["u_rtpvp2"].DeepClone();
		if (isLog)
		{
			answer["log_past"] = new JObject(PastLog().GroupBy(l => U(l.Value, "rtpvp2_id")).Select(g => new JProperty(g.Key.ToString(), g.Last().Value.DeepClone())));
		}
		return answer;
	}

	// The player's records of past seasons, by season id, in order of season.
	static IEnumerable<JProperty> PastLog()
	{
		return Table("rtpvp2_log_past").Properties().OrderBy(l => uint.Parse(l.Name)).Select(l => new JProperty(l.Name, l.Value.DeepClone()));
	}

	// The season's league ranking of all players by league points (of a title when one is asked).
	static JObject LeagueRanking(JObject req)
	{
		JToken league = account["u_rtpvp2"];
		uint title = U(req, "title_id");
		IEnumerable<JObject> others = Others().Where(p => title == 0 || U(p, "rtpvp2_title_id") == title);
		return League(Ranking(others, o => U(o, "rtpvp2_ranking_pt"), title == 0 || U(league, "title_id") == title ? Own(U(league, "ranking_pt"), U(league, "win_count"), U(league, "lose_count"), U(league, "title_id"), U(league, "title_pt")) : null));
	}

	// A past season's league ranking (season_id: a season, or a cycle for its last season): the players who have a
	// record of that season, by it, and the player with his.
	static JObject LeagueRankingLog(JObject req)
	{
		uint id = U(req, "season_id");
		string season = Table("rtpvp2_log_past")[id.ToString()] != null ? id.ToString()
			: PastLog().Where(l => U(l.Value, "rtpvp2_id") == id).Select(l => l.Name).LastOrDefault() ?? id.ToString();
		JToken log = Table("rtpvp2_log_past")[season];
		JObject record = log == null ? null : JObject.Parse((string)log["rtpvp2_info"] ?? "{}");
		IEnumerable<JObject> others = Others().Where(p => Past(p, season) != null).Select(p =>
		{
			JObject then = (JObject)p.DeepClone();
			then.Merge(Past(p, season));
			return then;
		});
		return League(Ranking(others, o => U(Past(o, season), "rtpvp2_ranking_pt"),
			log == null ? null : Own(U(log, "ranking_pt"), U(record, "win"), U(record, "lose"), U(log, "title_id"), U(record, "titlePoint"))));
	}

	// A player's record of a past season (his league row as it stood at its end), kept by season id as the player's are.
	static JToken Past(JObject p, string season)
	{
		return p["rtpvp2_log_past"] == null ? null : p["rtpvp2_log_past"][season];
	}

	// status (the game's RtPvP2MatchingStatus): searching, cancelled or failed; the search is kept with the season.
	static JObject LeagueMatching(JObject req)
	{
		JObject league = account["u_rtpvp2"] as JObject ?? new JObject();
		league["matching_status"] = U(req, "status");
		league["matching_season_id"] = U(req, "season_id");
		account["u_rtpvp2"] = league;
		return League();
	}

	// The highest title of the master data's ladder (dl/master/league.json) that the title points reach.
	static uint TitleOf(uint points, uint current)
	{
		JArray titles = Read("dl/master/league.json")["titles"] as JArray;
		JToken title = (titles ?? new JArray()).Where(t => U(t, "titlePoint") <= points).OrderBy(t => U(t, "titlePoint")).LastOrDefault();
		return title == null ? current : U(title, "titleId");
	}

	// type 1: won; the league points rise by 30 on a win and fall by 15 on a loss.
	static JObject LeagueResult(JObject req)
	{
		CheckHash(req);
		missionHash = null;
		JObject league = account["u_rtpvp2"] as JObject ?? new JObject();
		bool won = U(req, "type") == 1 && U(req, "giveup") == 0;
		league["ranking_pt"] = won ? U(league, "ranking_pt") + Rule("league_win_point", 30) : (uint)Math.Max(0, (long)U(league, "ranking_pt") - Rule("league_lose_point", 15));
		league["title_pt"] = won ? U(league, "title_pt") + Rule("league_win_title_point", 10) : U(league, "title_pt");
		league["title_id"] = TitleOf(U(league, "title_pt"), U(league, "title_id"));
		league[won ? "win_count" : "lose_count"] = U(league, won ? "win_count" : "lose_count") + 1;
		account["u_rtpvp2"] = league;
		AddPlayerExp(won ? 20u : 5u);
		return League(With("u_status"));
	}

	static JObject FriendRequest(JObject req)
	{
		uint id = U(req, "player_id");
		JObject other = Others().FirstOrDefault(p => U(p, "player_id") == id);
		if (other == null)
		{
			throw new Refusal(Conflict);
		}
		if (IsFriend(other))
		{
			throw new Refusal(AlreadyFriend);
		}
		if (IsRequested(other))
		{
			throw new Refusal(AlreadyFriendRequest);
		}
		JArray friends = account["friends"] as JArray ?? new JArray();
		if (friends.Count >= U(Status, "friend_max", 20))
		{
			throw new Refusal(FullMyFriendList);
		}
		// Asking back one who asked accepts him.
		if (In("accepts", other))
		{
			account["accepts"] = new JArray(account["accepts"].Where(x => (uint)(long)x != id));
			friends.Add(id);
			account["friends"] = friends;
			return new JObject();
		}
		JArray requests = account["requests"] as JArray ?? new JArray();
		if (requests.Count >= Rule("friend_request_max", 10))
		{
			throw new Refusal(FullMyFriendRequestList);
		}
		requests.Add(id);
		account["requests"] = requests;
		return new JObject();
	}

	// Takes the rewards of achieved achievements (keys: category -> key -> {achievement_id, daily_date}); each
	// sends the reward its master entry (dl/master/achievements.json) names to the present box. One not achieved
	// (status 0) or already taken (2) is refused. A daily (category 5) has a row per id and day ("id_date"): only
	// today's is taken.
	static JObject AchievementGet(JObject req)
	{
		JObject table = Table("u_achievement");
		JToken[] master = (Read("dl/master/achievements.json")["achievements"] ?? new JArray()).ToArray();
		foreach (JToken key in (req["keys"] as JObject ?? new JObject()).Descendants().OfType<JObject>().Where(o => o["achievement_id"] != null))
		{
			string id = U(key, "achievement_id").ToString();
			JToken entry = master.FirstOrDefault(a => U(a, "id").ToString() == id);
			string today = Now.ToString("yyyy-MM-dd");
			JObject row = table[U(entry, "category") == 5 ? id + "_" + today : id] as JObject;
			if (row == null || U(row, "status") != 1 || U(entry, "category") == 5 && (string)key["daily_date"] != today)
			{
				throw new Refusal(Conflict);
			}
			row["status"] = 2;
			RewardPresents(entry?["rewardData"] ?? new JObject(), "achievement " + id).ForEach(AddPresent);
		}
		JObject answer = With("u_achievement");
		answer["box"] = new JObject { ["u_box"] = Table("u_box").DeepClone() };
		return answer;
	}

	// The presents of a reward entry (an achievement's or an arena floor's) by the game's PresentItemType: each kind's
	// count and id in the reward (a kind without an id reads none, 0) and the present's field for the id; a present for
	// each unit.
	static List<JObject> RewardPresents(JToken reward, string message)
	{
		var kinds = new (int type, string num, string id, string field)[] { (2, "jewel", "", "id"), (6, "coin", "", "id"),
			(7, "fp", "", "id"), (3, "gemNormal", "", "id"), (4, "gemRare", "", "id"), (5, "gemSpecial", "", "id"),
			(8, "g_ticket_num", "g_ticket_id", "g_ticket_id"), (10, "lottery_num", "lottery_id", "id"),
			(9, "gem_limited_num", "gem_limited_id", "jewel_limited_id") };
		var unit = (type: 1, num: "unitNum", id: "unitId", field: "chara_id");
		var units = (reward["units"] ?? new JArray()).Select(u => (kind: unit, from: u));
		return kinds.Select(k => (kind: k, from: reward)).Concat(units).Where(p => U(p.from, p.kind.num) > 0)
			.Select(p => new JObject { ["type"] = p.kind.type, ["id"] = 0, [p.kind.field] = U(p.from, p.kind.id),
				["num"] = U(p.from, p.kind.num), ["message"] = message }).ToList();
	}
}
