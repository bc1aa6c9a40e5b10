// Stand-in for the game server: the present box (gifts received into the player's account).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

public static partial class GameApi
{
	static void AddBoxRoutes()
	{
		routes["BoxGet"] = BoxGet;
	}

	// Receives the asked gifts in order. A gift that would take the player past a cap (friend points and tickets as
	// the master data's playerparaminfo sets them, points and limited jewels at 99999999) stays in the box.
	static JObject BoxGet(JObject req)
	{
		JObject box = Table("u_box");
		List<string> nos = (req["box_nos"] ?? new JArray()).Select(x => x.ToString()).ToList();
		if (nos.Any(no => box[no] == null))
		{
			throw new Refusal(Conflict);
		}
		JObject limits = Read("dl/master/playerparaminfo.json");
		var units = new List<uint>();
		foreach (string no in nos)
		{
			JObject gift = (JObject)box[no];
			uint type = U(gift, "type"), num = U(gift, "num");
			string field = type == 4 ? "friend_point" : type >= 7 && type <= 9 ? PointFields[type - 7] : null;
			if (type == 1)
			{
				units.AddRange(Enumerable.Repeat(U(gift, "chara_id", U(gift, "id")), (int)Math.Max(1, num)));
			}
			else if (field != null)
			{
				if ((long)U(Status, field) + num > (type == 4 ? U(limits, "friendPointLimit", 99999) : 99999999))
				{
					continue;
				}
				Status[field] = U(Status, field) + num;
			}
			else if (type == 5)
			{
				JObject held = Table("u_g_ticket")[U(gift, "g_ticket_id", U(gift, "id")).ToString()] as JObject;
				if ((long)U(held, "g_ticket_num") + num > U(limits, "gashaTicketLimit", 999))
				{
					continue;
				}
				Give(gift, 1);
			}
			else if (type == 6)
			{
				uint id = U(gift, "jewel_limited_id", U(gift, "id"));
				JObject held = Table("u_jewel_limited")[id.ToString()] as JObject ?? new JObject { ["jewel_limited_id"] = id, ["num"] = 0, ["total_num"] = 0 };
				if ((long)U(held, "num") + num > 99999999)
				{
					continue;
				}
				held["num"] = U(held, "num") + num;
				held["total_num"] = U(held, "total_num") + num;
				Table("u_jewel_limited")[id.ToString()] = held;
			}
			else
			{
				Give(gift, 1);
			}
			box.Remove(no);
		}
		JObject answer = GrantCharas(units, With("u_status", "u_g_ticket", "u_jewel_limited"));
		answer["box"] = new JObject { ["u_box"] = box.DeepClone() };
		return answer;
	}
}
