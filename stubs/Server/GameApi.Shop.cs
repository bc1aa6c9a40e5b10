// Stand-in for the game server: gasha draws, the shops (refills, list widening, jewel shops, store packs) and
// unit growth and sale.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;

public static partial class GameApi
{
	static void AddShopRoutes()
	{
		routes["RareGasha"] = req => RareGasha(req, U(req, "gasha_id"));
		routes["EventGasha"] = req => RareGasha(req, U(req, "gasha_id"));
		routes["TutorialGasha"] = TutorialGasha;
		routes["StepUpGasha"] = StepUpGasha;
		routes["FreeGasha"] = FreeGasha;
		routes["FriendGasha"] = req =>
		{
			JObject gasha = Master("m_gasha_friend", U(req, "gasha_id"));
			uint count = Math.Max(1, U(req, "play_count"));
			Pay("friend_point", U(gasha, "price", 200) * count);
			return Draw(gasha, count);
		};
		routes["TicketGasha"] = TicketGasha;
		routes["Stamina"] = req =>
		{
			if (U(Status, "stamina") >= U(Status, "stamina_max"))
			{
				throw new Refusal(FullStamina);
			}
			PayStone(Rule("stamina_price", 1));
			Status["stamina"] = U(Status, "stamina_max");
			return With("u_status");
		};
		routes["ShopCharaList"] = req => Widen(req, "chara_max", Rule("chara_max_step", 5), Rule("chara_max_limit", 400));
		routes["ShopFriendList"] = req => Widen(req, "friend_max", Rule("friend_max_step", 5), Rule("friend_max_limit", 100));
		routes["JewelShopList"] = req => new JObject { ["m_jewel_shop"] = shop["m_jewel_shop"] == null ? new JObject() : shop["m_jewel_shop"].DeepClone() };
		routes["JewelShopLimitedList"] = req => new JObject { ["m_jewel_shop_limited"] = shop["m_jewel_shop_limited"] == null ? new JObject() : shop["m_jewel_shop_limited"].DeepClone() };
		routes["JewelShop"] = req => JewelShop((JObject)(shop["m_jewel_shop"] ?? new JObject())[U(req, "jewel_shop_id").ToString()], "u_jewel_shop", U(req, "jewel_shop_id"), U(req, "count"));
		// The client counts a limited product's purchases in u_jewel_shop under its limited id (shop.json keeps those
		// ids apart from the regular products').
		routes["JewelShopLimited"] = req => JewelShop(
			(JObject)(shop["m_jewel_shop_limited"] ?? new JObject())[U(req, "jewel_shop_limited_id").ToString()],
			"u_jewel_shop", U(req, "jewel_shop_limited_id"), U(req, "count"));
		// The player's purchase state that the jewel list reads.
		routes["Productcheck"] = req => With("u_status", "u_product_rookie", "u_product_sale");
		routes["AndroidCheck"] = AndroidCheck;
		routes["AndroidVerify"] = AndroidVerify;
		routes["CharaGrowth"] = CharaGrowth;
		routes["CharaEvolve"] = CharaEvolve;
		routes["CharaExLimit"] = CharaExLimit;
		routes["Sale"] = Sale;
		routes["TeamMission"] = req =>
		{
			if (req["teams"] is JObject)
			{
				account["u_chara_team_mission"] = req["teams"].DeepClone();
			}
			return With("u_chara_team_mission");
		};
	}

	static JObject Master(string table, uint id)
	{
		JToken t = startUp[table];
		JObject row = t == null ? null : t[id.ToString()] as JObject;
		if (row == null || !IsOpen(row))
		{
			throw new Refusal(Conflict);
		}
		return row;
	}

	static bool IsOpen(JToken row)
	{
		return D(row, "op_date", DateTime.MinValue) <= Now && Now < D(row, "ed_date", DateTime.MaxValue);
	}

	// Draws count units from the gasha's pool (chara_ids, the raised tokkou_chara_ids twice as likely).
	static JObject Draw(JObject gasha, uint count)
	{
		var pool = Ids(gasha["chara_ids"]).ToList();
		pool.AddRange(Ids(gasha["tokkou_chara_ids"]));
		if (pool.Count == 0)
		{
			throw new Refusal(Conflict);
		}
		if (Table("u_chara").Count + count > U(Status, "chara_max", 100))
		{
			throw new Refusal(Conflict);
		}
		var drawn = new List<uint>();
		for (int i = 0; i < count; i++)
		{
			drawn.Add(pool[random.Next(pool.Count)]);
		}
		return GrantCharas(drawn, With("u_status"));
	}

	// The tutorial's draw is its last step: the tutorial ends with it.
	static JObject TutorialGasha(JObject req)
	{
		JObject answer = Draw(Master("m_gasha_rare", U(req, "gasha_id")), Math.Max(1, U(req, "play_count")));
		account["tutorial_end_date"] = Time(Now);
		answer["tutorial_end_date"] = account["tutorial_end_date"].DeepClone();
		return answer;
	}

	// A rare gasha costs its price a draw; the first first_free_count plays are free. Counters by day and in all
	// are kept.
	static JObject RareGasha(JObject req, uint gashaId)
	{
		JObject gasha = Master("m_gasha_rare", gashaId);
		uint count = Math.Max(1, U(req, "play_count"));
		JObject counter = RareCounter(gashaId);
		uint limit = U(gasha, "counter_daily_limit");
		if (limit > 0 && U(counter, "counter_daily") + count > limit)
		{
			throw new Refusal(Conflict);
		}
		bool free = U(gasha, "first_free_flag") != 0 && U(counter, "counter_all") < U(gasha, "first_free_count");
		if (!free)
		{
			PayStone(U(gasha, "price", 5) * count);
		}
		JObject answer = Draw(gasha, count);
		CountRare(answer, gashaId, counter);
		answer["u_status"] = Status.DeepClone();
		return answer;
	}

	// The player's counter of a rare gasha; the daily count of an earlier day reads 0.
	static JObject RareCounter(uint gashaId)
	{
		JObject counter = Table("u_gasha_rare_counter_each")[gashaId.ToString()] as JObject ?? new JObject { ["gasha_rare_id"] = gashaId, ["counter_daily"] = 0, ["counter_all"] = 0 };
		if (D(counter, "up_date", DateTime.MinValue).Date != Now.Date)
		{
			counter["counter_daily"] = 0;
		}
		return counter;
	}

	// Counts one play; up_date is the day, as the client compares it with today's date.
	static void CountRare(JObject answer, uint gashaId, JObject counter)
	{
		JObject counters = Table("u_gasha_rare_counter_each");
		counter["counter_daily"] = U(counter, "counter_daily") + 1;
		counter["counter_all"] = U(counter, "counter_all") + 1;
		counter["up_date"] = Time(Now.Date);
		counters[gashaId.ToString()] = counter;
		answer["u_gasha_rare_counter_each"] = counters.DeepClone();
	}

	// Each step of a step-up gasha has its own price; after the last step it starts again.
	static JObject StepUpGasha(JObject req)
	{
		uint stepupId = U(req, "gasha_stepup_id");
		JObject step = Master("m_gasha_stepup", stepupId);
		JObject steps = Table("u_gasha_stepup");
		JObject user = steps[stepupId.ToString()] as JObject ?? new JObject { ["gasha_stepup_id"] = stepupId, ["stepup_count"] = 0 };
		var prices = Ids(step["step_prices"]).ToList();
		int at = prices.Count == 0 ? 0 : (int)(U(user, "stepup_count") % prices.Count);
		JObject gasha = Master("m_gasha_rare", U(step, "gasha_rare_id"));
		PayStone(prices.Count == 0 ? U(gasha, "price", 5) : prices[at]);
		JObject answer = Draw(gasha, Math.Max(1, U(req, "play_count")));
		user["stepup_count"] = U(user, "stepup_count") + 1;
		steps[stepupId.ToString()] = user;
		answer["u_gasha_stepup"] = steps.DeepClone();
		return answer;
	}

	// A daily free gasha: counter_limit free draws a day, counted also on the rare gasha it plays (the home
	// screen's hint reads that counter).
	static JObject FreeGasha(JObject req)
	{
		uint freeId = U(req, "gasha_free_id");
		JObject data = Master("m_gasha_free_data", freeId);
		JObject table = Table("u_gasha_free");
		JObject user = table[freeId.ToString()] as JObject ?? new JObject { ["gasha_free_id"] = freeId, ["counter"] = 0 };
		if (D(user, "up_date", Now).Date != Now.Date)
		{
			user["counter"] = 0;
		}
		if (U(user, "counter") >= Math.Max(1, U(data, "counter_limit")))
		{
			throw new Refusal(Conflict);
		}
		uint gashaId = U(data, "base_gasha_rare_id");
		JObject answer = Draw(Master("m_gasha_rare", gashaId), 1);
		CountRare(answer, gashaId, RareCounter(gashaId));
		user["counter"] = U(user, "counter") + 1;
		user["up_date"] = Time(Now);
		table[freeId.ToString()] = user;
		answer["u_gasha_free"] = table.DeepClone();
		return answer;
	}

	static JObject TicketGasha(JObject req)
	{
		JObject gasha = Master("m_gasha_g_ticket", U(req, "gasha_id"));
		uint ticketId = U(req, "g_ticket_id", U(gasha, "g_ticket_id"));
		JObject tickets = Table("u_g_ticket");
		JObject own = tickets[ticketId.ToString()] as JObject;
		uint used = Math.Max(1, U(req, "used"));
		if (own == null || U(own, "g_ticket_num") < used)
		{
			throw new Refusal(Conflict);
		}
		own["g_ticket_num"] = U(own, "g_ticket_num") - used;
		JObject answer = Draw(gasha, 1);
		answer["u_g_ticket"] = tickets.DeepClone();
		return answer;
	}

	// Widens the unit (or friend) list by count steps, a jewel each.
	static JObject Widen(JObject req, string field, uint step, uint limit)
	{
		uint count = Math.Max(1, U(req, "count"));
		if (U(Status, field) + step * count > limit)
		{
			throw new Refusal(Conflict);
		}
		PayStone(Rule("widen_price", 1) * count);
		Status[field] = U(Status, field) + step * count;
		return With("u_status");
	}

	// Pays the product's consume package count times and grants its get package (jewels, coin, units,
	// tickets); the purchases are counted in boughtTable against the product's stock.
	static JObject JewelShop(JObject product, string boughtTable, uint id, uint count)
	{
		if (product == null || !IsOpen(product))
		{
			throw new Refusal(ClosedJewelShopItem);
		}
		count = Math.Max(1, count);
		JObject bought = Table(boughtTable);
		JObject record = bought[id.ToString()] as JObject ?? new JObject { ["jewel_shop_id"] = id, ["get_count"] = 0 };
		uint stock = U(product, "get_count");
		if (stock > 0 && U(record, "get_count") + count > stock)
		{
			throw new Refusal(ClosedJewelShopItem);
		}
		foreach (JToken item in JArray.Parse((string)product["consume_item_package"] ?? "[]"))
		{
			Take(item, count);
		}
		var units = new List<uint>();
		foreach (JToken item in JArray.Parse((string)product["get_item_package"] ?? "[]"))
		{
			units.AddRange(Give(item, count));
		}
		record["get_count"] = U(record, "get_count") + count;
		bought[id.ToString()] = record;
		JObject answer = GrantCharas(units, With("u_status", "u_jewel_limited", "u_g_ticket"));
		answer[boughtTable] = bought.DeepClone();
		return answer;
	}

	// Item types as the game's ItemStatusType / PresentItemType: 1 unit, 2 jewel, 3 Nekobaa point, 4 trial point,
	// 5 league point, 6 coin, 7 friend point, 8 ticket, 9 limited jewel, 10 lottery ticket.
	static readonly string[] PointFields = { "nekobaa_point", "trial_point", "league_point" };

	static void Take(JToken item, uint count)
	{
		uint num = U(item, "num") * count;
		uint type = U(item, "type");
		switch (type)
		{
		case 2:
			PayStone(num);
			break;
		case 6:
			Pay("coin", num);
			break;
		case 7:
			Pay("friend_point", num);
			break;
		case 3:
		case 4:
		case 5:
			Pay(PointFields[type - 3], num);
			break;
		case 9:
			JObject own = Table("u_jewel_limited")[U(item, "id").ToString()] as JObject;
			if (own == null || U(own, "num") < num)
			{
				throw new Refusal(Conflict);
			}
			own["num"] = U(own, "num") - num;
			break;
		}
	}

	static IEnumerable<uint> Give(JToken item, uint count)
	{
		uint num = Math.Max(1, U(item, "num")) * count;
		switch (U(item, "type"))
		{
		case 1:
			var ids = Ids(item["chara_id"]).ToList();
			if (ids.Count == 0 && U(item, "chara_id", U(item, "id")) != 0)
			{
				ids.Add(U(item, "chara_id", U(item, "id")));
			}
			return Enumerable.Range(0, (int)num).SelectMany(i => ids).ToList();
		case 2:
			Status["stone_free"] = U(Status, "stone_free") + num;
			break;
		case 6:
			Status["coin"] = U(Status, "coin") + num;
			break;
		case 7:
			Status["friend_point"] = U(Status, "friend_point") + num;
			break;
		case 9:
			Count(Held("u_jewel_limited", "jewel_limited_id", U(item, "jewel_limited_id", U(item, "id"))), num, "num", "total_num");
			break;
		case 10:
			Count(Held("u_lottery", "lottery_id", U(item, "lottery_id", U(item, "id"))), num, "num");
			break;
		case 3:
		case 4:
		case 5:
			Status[PointFields[U(item, "type") - 3]] = U(Status, PointFields[U(item, "type") - 3]) + num;
			break;
		case 8:
			Count(Held("u_g_ticket", "g_ticket_id", U(item, "g_ticket_id", U(item, "id"))), num, "g_ticket_num");
			break;
		}
		return Enumerable.Empty<uint>();
	}

	// The player's row of an item by its id (a new one when he has none).
	static JObject Held(string table, string idField, uint id)
	{
		JObject row = Table(table)[id.ToString()] as JObject;
		if (row == null)
		{
			row = new JObject { [idField] = id };
			Table(table)[id.ToString()] = row;
		}
		return row;
	}

	static void Count(JObject row, uint num, params string[] fields)
	{
		foreach (string field in fields)
		{
			row[field] = U(row, field) + num;
		}
	}

	static JObject Product(string platformId)
	{
		JToken products = startUp["m_product"];
		return products == null ? null : products.Children<JProperty>().Select(p => (JObject)p.Value).FirstOrDefault(p => (string)p["platform_product_id"] == platformId);
	}

	// A starter pack is offered for rookie_product_days after the tutorial's end (none before it ended).
	static DateTime RookieProductEnd()
	{
		DateTime end = D(account, "tutorial_end_date", DateTime.MinValue);
		return end == DateTime.MinValue ? end : end.AddDays(Rule("rookie_product_days", 3));
	}

	// Within those days, while an open starter pack is not yet bought.
	static bool RookieProductRelease()
	{
		JObject bought = Table("u_product_rookie");
		return Now < RookieProductEnd() && startUp["m_product"].Children<JProperty>().Select(p => (JObject)p.Value)
			.Any(p => U(p, "rookie_flag") != 0 && IsOpen(p) && bought[U(p, "product_id").ToString()] == null);
	}

	static readonly Dictionary<string, string> purchaseTokens = new Dictionary<string, string>();

	// Checks that a pack may be bought (open; the age's monthly limit) and hands out the purchase's token.
	static JObject AndroidCheck(JObject req)
	{
		JObject product = Product((string)req["product_id"]);
		if (product == null || !IsOpen(product))
		{
			throw new Refusal(ClosedJewelShopItem);
		}
		// The month's limit by the age's limit id (rules.json monthly_purchase_limits); none for another id.
		uint monthly = U(rules["monthly_purchase_limits"], U(req, "limit_id").ToString(), uint.MaxValue);
		if (U(account, "purchased_this_month") + U(product, "price") > monthly)
		{
			throw new Refusal(ExceedPurchaseLimit);
		}
		if (U(Status, "stone_purchase") + U(product, "num") > Rule("stone_limit", 99999))
		{
			throw new Refusal(ExceedStoneLimit);
		}
		string token = NewHash();
		purchaseTokens[token] = (string)req["product_id"];
		return new JObject { ["token"] = token };
	}

	// Takes the store's receipt: when the store signed it and its token is one this server handed out for that
	// product, grants the jewels.
	static JObject AndroidVerify(JObject req)
	{
		JObject receipt;
		try
		{
			receipt = JObject.Parse((string)req["original_json"] ?? "{}");
		}
		catch (Newtonsoft.Json.JsonException)
		{
			throw new Refusal(BadRequest);
		}
		if (!SignedByStore((string)req["original_json"], (string)req["signature"]))
		{
			throw new Refusal(BadRequest);
		}
		string token = (string)receipt["developerPayload"], productId = (string)receipt["productId"];
		string expected;
		if (token == null || !purchaseTokens.TryGetValue(token, out expected) || expected != productId)
		{
			throw new Refusal(BadRequest);
		}
		purchaseTokens.Remove(token);
		JObject product = Product(productId);
		Status["stone_purchase"] = U(Status, "stone_purchase") + U(product, "num");
		account["purchased_this_month"] = U(account, "purchased_this_month") + U(product, "price");
		if (U(product, "rookie_flag") != 0)
		{
			Table("u_product_rookie")[U(product, "product_id").ToString()] = new JObject { ["product_id"] = U(product, "product_id"), ["limit_date"] = Time(RookieProductEnd()) };
		}
		JObject answer = With("u_status", "u_product_rookie");
		if (product["bonus"] is JArray)
		{
			foreach (JToken present in product["bonus"])
			{
				AddPresent(present);
			}
			answer["box"] = new JObject { ["u_box"] = Table("u_box").DeepClone() };
		}
		return answer;
	}

	// Verifies the receipt's signature with the store's public key (rules.json store_public_key).
	static bool SignedByStore(string receipt, string signature)
	{
		try
		{
			using (RSA rsa = RSA.Create())
			{
				rsa.ImportSubjectPublicKeyInfo(Convert.FromBase64String((string)rules["store_public_key"]), out _);
				return rsa.VerifyData(Encoding.UTF8.GetBytes(receipt), Convert.FromBase64String(signature ?? ""), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1);
			}
		}
		catch (Exception e) when (e is FormatException || e is CryptographicException)
		{
			return false;
		}
	}

	static void AddPresent(JToken present)
	{
		JObject box = Table("u_box");
		ulong no = box.Properties().Select(p => (ulong)p.Value["box_no"]).DefaultIfEmpty(0ul).Max() + 1;
		var copy = (JObject)present.DeepClone();
		copy["box_no"] = no;
		copy["create_date"] = Time(Now);
		box[no.ToString()] = copy;
	}

	// Feeds material units (and material stacks) to a unit: each gives experience by its level; the growth costs
	// 100 coin a material and level of the base. The level stops at the unit's cap (maxLevel, raised by each limit
	// break). Units in a team can be neither material nor sold.
	static JObject CharaGrowth(JObject req)
	{
		JObject charas = Table("u_chara");
		JObject baseChara = charas[U(req, "chara_no").ToString()] as JObject;
		var materials = Nos(req["material_chara_nos"]);
		if (baseChara == null || materials.Any(m => charas[m] == null || m == U(req, "chara_no").ToString()))
		{
			throw new Refusal(Conflict);
		}
		var stacks = Stacks(req);
		uint count = (uint)materials.Count + (uint)stacks.Sum(m => m.Value);
		if (count == 0)
		{
			throw new Refusal(Conflict);
		}
		Pay("coin", count * 100 * Math.Max(1, U(baseChara, "chara_level")));
		uint exp = 0;
		// Each material of the same character (its sameId) opens one more ability, up to the unit's abilities (joined by '&').
		JObject unit = UnitMaster(U(baseChara, "chara_id"));
		uint same = (uint)materials.Count(m => U(UnitMaster(U(charas[m], "chara_id")), "sameId") == U(unit, "sameId"));
		uint abilities = (uint)((string)unit["abilityScript"] ?? "").Split('&', StringSplitOptions.RemoveEmptyEntries).Length;
		baseChara["ability_count"] = Math.Min(U(baseChara, "ability_count") + same, abilities);
		foreach (string m in materials)
		{
			exp += U(charas[m], "chara_level") * 20 + 10;
			charas.Remove(m);
		}
		foreach (var m in stacks)
		{
			exp += m.Value * 100;
			m.Key["num"] = U(m.Key, "num") - m.Value;
		}
		AddCharaExp(baseChara, exp);
		return With("u_status", "u_chara", "u_chara_material");
	}

	// A unit's experience: each level takes level * 10; the level stops at the unit's cap (maxLevel, raised by each
	// limit break), where no experience is kept.
	static void AddCharaExp(JObject chara, uint exp)
	{
		JObject unit = UnitMaster(U(chara, "chara_id"));
		uint cap = U(unit, "maxLevel", 99) + U(unit, "exLimitLevel") * Math.Min(U(chara, "exlimit_count"), U(unit, "exLimitMax"));
		chara["chara_exp"] = U(chara, "chara_exp") + exp;
		while (U(chara, "chara_exp") >= U(chara, "chara_level") * 10 && U(chara, "chara_level") < cap)
		{
			chara["chara_exp"] = U(chara, "chara_exp") - U(chara, "chara_level") * 10;
			chara["chara_level"] = U(chara, "chara_level") + 1;
		}
		if (U(chara, "chara_level") >= cap)
		{
			chara["chara_exp"] = 0;
		}
	}

	// Evolves a unit into the character whose ability tree (dl/master/evoabilitytree.json) lists it; one
	// other unit of each character of that tree is used up as material.
	static JObject CharaEvolve(JObject req)
	{
		JObject charas = Table("u_chara");
		string no = U(req, "chara_no").ToString();
		JObject baseChara = charas[no] as JObject;
		var materials = Nos(req["material_chara_nos"]);
		JObject tree = baseChara == null ? null : Read("dl/master/evoabilitytree.json")["tables"].OfType<JObject>().FirstOrDefault(t => Ids(t["treeIds"]).Contains(U(baseChara, "chara_id")));
		if (tree == null || materials.Contains(no) || materials.Any(m => charas[m] == null)
			|| !materials.Select(m => U(charas[m], "chara_id")).OrderBy(i => i).SequenceEqual(Ids(tree["treeIds"]).OrderBy(i => i)))
		{
			throw new Refusal(Conflict);
		}
		foreach (string m in materials)
		{
			charas.Remove(m);
		}
		baseChara["chara_id"] = U(tree, "charaId");
		return With("u_chara");
	}

	// Breaks a unit's limit: its grade (exlimit_count) rises by one, up to the unit's exLimitMax, and one material unit of
	// each character its limit-break table (dl/master/exlimitmaterial.json) lists is used up from the material stacks.
	static JObject CharaExLimit(JObject req)
	{
		JObject chara = Table("u_chara")[U(req, "chara_no").ToString()] as JObject;
		JObject unit = chara == null ? null : UnitMaster(U(chara, "chara_id"));
		JObject entry = unit == null ? null
			: Read("dl/master/exlimitmaterial.json")["tables"].OfType<JObject>().FirstOrDefault(t => U(t, "charaId") == U(unit, "id"));
		JObject stacks = Table("u_chara_material");
		var needs = entry == null ? null : Ids(entry["treeIds"]).GroupBy(id => id.ToString()).ToList();
		if (needs == null || U(chara, "exlimit_count") >= U(unit, "exLimitMax")
			|| needs.Any(n => !(stacks[n.Key] is JObject own) || U(own, "num") < n.Count()))
		{
			throw new Refusal(Conflict);
		}
		foreach (var n in needs)
		{
			stacks[n.Key]["num"] = U((JObject)stacks[n.Key], "num") - (uint)n.Count();
		}
		chara["exlimit_count"] = U(chara, "exlimit_count") + 1;
		return With("u_chara", "u_chara_material");
	}

	// The unit numbers of a request, each owned and in no team.
	static List<string> Nos(JToken list)
	{
		var nos = (list ?? new JArray()).Select(x => x.ToString()).ToList();
		var teams = new[] { "u_chara_team_mission", "u_chara_team_pvp" }.SelectMany(t => Table(t).Properties())
			.SelectMany(team => ((JObject)team.Value).Properties().Where(p => p.Name.StartsWith("member")).Select(p => p.Value.ToString()));
		if (nos.Intersect(teams).Any() || nos.Distinct().Count() != nos.Count)
		{
			throw new Refusal(Conflict);
		}
		return nos;
	}

	// The material stacks of a request (by chara_id) with how many of each are used; more than owned is refused.
	static List<KeyValuePair<JObject, uint>> Stacks(JObject req)
	{
		var stacks = new List<KeyValuePair<JObject, uint>>();
		foreach (var mat in (req["material_charas"] as JObject ?? new JObject()).Properties())
		{
			JObject own = Table("u_chara_material")[mat.Name] as JObject;
			uint used = Math.Max(1, U(mat.Value, "num"));
			if (own == null || U(own, "num") < used)
			{
				throw new Refusal(Conflict);
			}
			stacks.Add(new KeyValuePair<JObject, uint>(own, used));
		}
		return stacks;
	}

	static JArray unitMaster;

	static JObject UnitMaster(uint id)
	{
		if (unitMaster == null)
		{
			unitMaster = ReadArray("dl/unitdata/unitlist.json");
		}
		return unitMaster.OfType<JObject>().FirstOrDefault(u => U(u, "id") == id);
	}

	// Sells units (and materials) for coin: 100 a level, 50 a material.
	static JObject Sale(JObject req)
	{
		JObject charas = Table("u_chara");
		var nos = Nos(req["chara_nos"]);
		if (nos.Any(no => charas[no] == null))
		{
			throw new Refusal(Conflict);
		}
		var stacks = Stacks(req);
		uint coin = 0;
		foreach (string no in nos)
		{
			coin += U(charas[no], "chara_level") * 100;
			charas.Remove(no);
		}
		foreach (var m in stacks)
		{
			coin += m.Value * 50;
			m.Key["num"] = U(m.Key, "num") - m.Value;
		}
		Status["coin"] = U(Status, "coin") + coin;
		return With("u_status", "u_chara", "u_chara_material");
	}
}
