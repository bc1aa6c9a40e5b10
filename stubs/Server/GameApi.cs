// Stand-in for the game server's logic: the player's state (from data/*.json, or the state file of the data folder)
// and one handler per request of the game's NetworkManager. Each answer is computed from the request and the
// state: spending is real, draws use a seeded random, results add drops and experience.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Newtonsoft.Json.Linq;

public static partial class GameApi
{
	// Status codes the game reads (see the game's StatusCode).
	public const int OK = 200, BadRequest = 400, NotFound = 404, Conflict = 409, FullStamina = 461,
		ExceedStoneLimit = 462, ExceedPurchaseLimit = 463, ClosedJewelShopItem = 464, ClosedPvp = 465, AlreadyFriend = 470,
		AlreadyFriendRequest = 471, FullMyFriendList = 472, FullMyFriendRequestList = 473;

	static string dataDir;
	static JObject account, startUp, shop, players, rules;
	static JArray rankTable;
	static Random random;
	static string missionHash;
	static JObject missionDrops;

	// Thrown by a handler to answer a status other than OK.
	class Refusal : Exception
	{
		public readonly int status;
		public Refusal(int status) { this.status = status; }
	}

	static readonly Dictionary<string, Func<JObject, JObject>> routes = new Dictionary<string, Func<JObject, JObject>>(StringComparer.OrdinalIgnoreCase);

	public static void Load(string dir)
	{
		dataDir = dir;
		account = Read("account.json");
		startUp = Read("startup.json");
		shop = Read("shop.json");
		players = Read("players.json");
		rules = Read("rules.json");
		string paramInfo = Path.Combine(dir, "dl", "master", "playerparaminfo.json");
		rankTable = File.Exists(paramInfo) ? JObject.Parse(File.ReadAllText(paramInfo))["rankTable"] as JArray ?? new JArray() : new JArray();
		random = new Random((int?)rules["seed"] ?? 12345);
		missionHash = null;
		missionDrops = null;
		startDrops = null;
		startGems = null;
		missionId = 0;
		towerCharaNos = null;
		LoadState();
		if (routes.Count == 0)
		{
			AddMissionRoutes();
			AddShopRoutes();
			AddSocialRoutes();
			AddBoxRoutes();
		}
	}

	static JObject Read(string name)
	{
		string file = Path.Combine(dataDir, name);
		return File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : new JObject();
	}

	// A master list of the data folder (as the client downloads it); empty where the folder lacks it.
	static JArray ReadArray(string name)
	{
		string file = Path.Combine(dataDir, name);
		return File.Exists(file) ? JArray.Parse(File.ReadAllText(file)) : new JArray();
	}

	// The state as it stands (the player's account, shop, other players and the mission under way) is kept in a
	// file of the data folder ($GAME_DATA_DIR, as the game's), so that it outlives the run as a real server's does;
	// a folder without one starts from data/.
	static string StateFile
	{
		get
		{
			string root = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
			if (string.IsNullOrEmpty(root))
			{
				root = Path.Combine(Path.GetTempPath(), "game-standin");
			}
			return Path.Combine(root, "server", "state.json");
		}
	}

	static void LoadState()
	{
		if (!File.Exists(StateFile))
		{
			return;
		}
		JObject state = JObject.Parse(File.ReadAllText(StateFile));
		account = (JObject)state["account"];
		shop = (JObject)state["shop"];
		players = (JObject)state["players"];
		missionHash = (string)state["mission_hash"];
		missionDrops = state["mission_drops"] as JObject;
		startDrops = state["start_drops"] as JArray;
		startGems = state["start_gems"] as JArray;
		missionId = U(state, "mission_id");
		towerCharaNos = state["tower_chara_nos"] as JArray;
	}

	static void SaveState()
	{
		var state = new JObject
		{
			["account"] = account, ["shop"] = shop, ["players"] = players, ["mission_hash"] = missionHash,
			["mission_drops"] = missionDrops, ["start_drops"] = startDrops, ["start_gems"] = startGems, ["mission_id"] = missionId,
			["tower_chara_nos"] = towerCharaNos,
		};
		Directory.CreateDirectory(Path.GetDirectoryName(StateFile));
		File.WriteAllText(StateFile, state.ToString(Newtonsoft.Json.Formatting.None));
	}

	public static JObject Call(string api, JObject request)
	{
		Func<JObject, JObject> route;
		if (!routes.TryGetValue(api, out route))
		{
			return new JObject { ["status_code"] = NotFound };
		}
		// One call at a time: a test's own call may come while a request of the game is answered.
		lock (routes)
		{
			try
			{
				RecoverStamina();
				RecoverPvPEnergy();
				JObject answer = route(request) ?? new JObject();
				SaveState();
				answer["status_code"] = OK;
				return answer;
			}
			catch (Refusal r)
			{
				return new JObject { ["status_code"] = r.status };
			}
		}
	}

	#region State helpers

	static JObject Status { get { return (JObject)account["u_status"]; } }

	static DateTime Now { get { return DateTime.Now; } }

	static string Time(DateTime t)
	{
		return t.ToString("yyyy-MM-ddTHH:mm:ss");
	}

	static uint U(JToken t, string key, uint fallback = 0)
	{
		JToken v = t == null ? null : t[key];
		return v == null || v.Type == JTokenType.Null ? fallback : (uint)(long)v;
	}

	static DateTime D(JToken t, string key, DateTime fallback)
	{
		JToken v = t == null ? null : t[key];
		return v == null || v.Type == JTokenType.Null || (v.Type == JTokenType.String && (string)v == "") ? fallback : (DateTime)v;
	}

	static JObject Table(string name)
	{
		if (!(account[name] is JObject))
		{
			account[name] = new JObject();
		}
		return (JObject)account[name];
	}

	// An answer carrying the named tables of the player as they are now.
	static JObject With(params string[] tables)
	{
		var answer = new JObject();
		foreach (string t in tables)
		{
			answer[t] = account[t] == null ? null : account[t].DeepClone();
		}
		return answer;
	}

	static uint Rule(string key, uint fallback)
	{
		return U(rules, key, fallback);
	}

	// Stamina comes back one point per stamina_seconds up to the maximum.
	static void RecoverStamina()
	{
		if (Status != null)
		{
			Recover("stamina", Rule("stamina_seconds", 180));
		}
	}

	// Arena energy comes back one point per pvp_energy_seconds.
	static void RecoverPvPEnergy()
	{
		if (Status != null)
		{
			Recover("pvp_energy", Rule("pvp_energy_seconds", 1800));
		}
	}

	// field_recovery_date is when the next point comes (now while full); field_recovery_time is the seconds one point
	// takes.
	static void Recover(string field, uint seconds)
	{
		JObject s = Status;
		DateTime next = D(s, field + "_recovery_date", Now.AddSeconds(seconds));
		while (U(s, field) < U(s, field + "_max") && next <= Now)
		{
			s[field] = U(s, field) + 1;
			next = next.AddSeconds(seconds);
		}
		bool full = U(s, field) >= U(s, field + "_max");
		s[field + "_recovery_date"] = Time(full ? Now : next);
		s[field + "_recovery_time"] = seconds;
	}

	// Jewels are paid from the free ones first. A shortfall answers Conflict: the client checks the price against
	// its own count first, so its data is out of date (the game reloads from boot).
	static void PayStone(uint price)
	{
		JObject s = Status;
		uint free = U(s, "stone_free"), paid = U(s, "stone_purchase");
		if (free + paid < price)
		{
			throw new Refusal(Conflict);
		}
		uint fromFree = Math.Min(free, price);
		s["stone_free"] = free - fromFree;
		s["stone_purchase"] = paid - (price - fromFree);
	}

	static void Pay(string field, uint price)
	{
		if (U(Status, field) < price)
		{
			throw new Refusal(Conflict);
		}
		Status[field] = U(Status, field) - price;
	}

	static ulong NextCharaNo()
	{
		ulong max = 0;
		foreach (var p in Table("u_chara").Properties())
		{
			max = Math.Max(max, (ulong)p.Value["chara_no"]);
		}
		return max + 1;
	}

	// Adds a new unit to the player's list and answers it.
	static JObject AddChara(uint charaId, uint level = 1, uint luck = 1)
	{
		ulong no = NextCharaNo();
		var chara = new JObject
		{
			["chara_no"] = no, ["chara_id"] = charaId, ["chara_level"] = level, ["skill_level"] = 1, ["ability_count"] = 0, ["exlimit_count"] = 0,
			["luck"] = luck, ["grade"] = 0, ["chara_exp"] = 0, ["plus_a"] = 0, ["plus_d"] = 0, ["plus_s"] = 0, ["favorite_flag"] = 0,
		};
		Table("u_chara")[no.ToString()] = chara;
		return chara;
	}

	// Grants units and answers what the client shows: drop_event_info (by order) and item_save_info. A unit past the
	// unit list's size goes to the present box (box_count of them).
	static JObject GrantCharas(IEnumerable<uint> charaIds, JObject answer)
	{
		var info = new JObject();
		var nos = new JArray();
		uint boxed = 0;
		foreach (uint id in charaIds)
		{
			if (Table("u_chara").Count >= U(Status, "chara_max", 100))
			{
				AddPresent(new JObject { ["type"] = 1, ["id"] = id, ["chara_id"] = id, ["num"] = 1, ["sort_no"] = 1, ["pflag"] = 1, ["message"] = "", ["message_detail"] = "", ["expire_date"] = Time(DateTime.MaxValue.Date) });
				info[info.Count.ToString()] = new JObject { ["chara_id"] = id, ["chara_level"] = 1, ["skill_level"] = 1, ["luck"] = 1 };
				boxed++;
				continue;
			}
			JObject chara = AddChara(id);
			nos.Add(chara["chara_no"]);
			var e = (JObject)chara.DeepClone();
			info[info.Count.ToString()] = e;
		}
		answer["drop_event_info"] = info;
		answer["item_save_info"] = new JObject { ["chara_nos"] = nos, ["box_count"] = boxed };
		answer["u_chara"] = account["u_chara"].DeepClone();
		if (boxed > 0)
		{
			answer["box"] = new JObject { ["u_box"] = Table("u_box").DeepClone() };
		}
		return answer;
	}

	// Adds experience; each rank needs rank * rank_exp more. A rank-up refills stamina.
	static void AddPlayerExp(uint exp)
	{
		JObject s = Status;
		s["exp"] = U(s, "exp") + exp;
		uint step = Rule("rank_exp", 100);
		while (U(s, "exp") >= U(s, "player_rank") * step)
		{
			s["exp"] = U(s, "exp") - U(s, "player_rank") * step;
			s["player_rank"] = U(s, "player_rank") + 1;
			// The maximum stamina of the new rank, as the master data's rank table (dl/master/playerparaminfo.json) has it.
			JToken row = rankTable.FirstOrDefault(r => U(r, "rank") == U(s, "player_rank"));
			s["stamina_max"] = row != null ? U(row, "stamina") : U(s, "stamina_max") + 1;
			s["stamina"] = Math.Max(U(s, "stamina"), U(s, "stamina_max"));
		}
	}

	static string NewHash()
	{
		byte[] b = new byte[16];
		random.NextBytes(b);
		return BitConverter.ToString(b).Replace("-", "").ToLowerInvariant();
	}

	static void CheckHash(JObject req)
	{
		if (missionHash == null || (string)req["hash"] != missionHash)
		{
			throw new Refusal(Conflict);
		}
	}

	static IEnumerable<uint> Ids(JToken t)
	{
		return t == null || t.Type != JTokenType.Array ? Enumerable.Empty<uint>() : t.Select(x => (uint)(long)x);
	}

	#endregion

	#region Log-in

	// The asset bundle list: every file under data/dl, with its path, name, hash, CRC and size.
	static JArray AssetBundleList()
	{
		var list = new JArray();
		string root = Path.Combine(dataDir, "dl");
		if (!Directory.Exists(root))
		{
			return list;
		}
		foreach (string file in Directory.GetFiles(root, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
		{
			byte[] bytes = File.ReadAllBytes(file);
			string hash;
			using (MD5 md5 = MD5.Create())
			{
				hash = BitConverter.ToString(md5.ComputeHash(bytes)).Replace("-", "").ToLowerInvariant();
			}
			list.Add(new JObject
			{
				["asset_path"] = Path.GetRelativePath(root, file).Replace('\\', '/'),
				["asset_name"] = Path.GetFileNameWithoutExtension(file),
				["hash"] = hash,
				["version"] = 1,
				["crc"] = Crc32(bytes),
				["utc"] = new DateTimeOffset(File.GetLastWriteTimeUtc(file)).ToUnixTimeSeconds(),
				["size"] = bytes.LongLength,
			});
		}
		return list;
	}

	static uint Crc32(byte[] bytes)
	{
		uint crc = 0xFFFFFFFF;
		foreach (byte b in bytes)
		{
			crc ^= b;
			for (int k = 0; k < 8; k++)
			{
				crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
		}
		return ~crc;
	}

	static JObject Login(JObject req)
	{
		JObject answer = new JObject();
		foreach (var p in account.Properties().Where(p => p.Name.StartsWith("u_") || p.Name == "tutorial_end_date"))
		{
			answer[p.Name] = p.Value.DeepClone();
		}
		var start = (JObject)startUp.DeepClone();
		// Image addresses in the tables are relative to this server.
		foreach (JObject row in new[] { "m_banner", "m_background" }.Where(t => start[t] is JObject).SelectMany(t => ((JObject)start[t]).Properties().Select(p => p.Value as JObject)))
		{
			foreach (string key in new[] { "banner_img_url", "background_img_url" })
			{
				string url = (string)row[key];
				if (!string.IsNullOrEmpty(url) && !url.StartsWith("http"))
				{
					// The crc the game checks its cached copy against (hex).
					string file = Path.Combine(dataDir, url);
					if (File.Exists(file))
					{
						row["crc"] = Crc32(File.ReadAllBytes(file)).ToString("x8");
					}
					row[key] = "http://127.0.0.1:" + GameServer.port + "/" + url;
				}
			}
		}
		answer["start_up"] = start;
		answer["asset_bundle_list"] = AssetBundleList();
		answer["box"] = new JObject { ["u_box"] = Table("u_box").DeepClone() };
		answer["rookie_product_release"] = RookieProductRelease();
		return answer;
	}

	#endregion
}
