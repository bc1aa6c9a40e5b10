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

	// Receives the asked gifts in order. A gift that would take the player past a cap (the unit list's size, friend
	// points and tickets as the master data's playerparaminfo sets them, points and limited jewels at 99999999) stays
	// in the box.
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
			if (OverCap(gift, limits))
			{
				continue;
			}
			units.AddRange(Give(gift, 1));
			box.Remove(no);
		}
		JObject answer = GrantCharas(units, With("u_status", "u_g_ticket", "u_jewel_limited", "u_lottery"));
		answer["box"] = new JObject { ["u_box"] = box.DeepClone() };
		return answer;
	}

	// Whether the gift would take the player past its cap.
	static bool OverCap(JObject gift, JObject limits)
	{
		uint type = U(gift, "type"), num = U(gift, "num");
		switch (type)
		{
		case 1:
			return Table("u_chara").Count + Math.Max(1, num) > U(Status, "chara_max", 100);
		case 7:
			return (long)U(Status, "friend_point") + num > U(limits, "friendPointLimit", 99999);
		case 8:
			return (long)U(Table("u_g_ticket")[U(gift, "g_ticket_id", U(gift, "id")).ToString()], "g_ticket_num") + num > U(limits, "gashaTicketLimit", 999);
		case 9:
			return (long)U(Table("u_jewel_limited")[U(gift, "jewel_limited_id", U(gift, "id")).ToString()], "num") + num > 99999999;
		case 3:
		case 4:
		case 5:
			return (long)U(Status, PointFields[type - 3]) + num > 99999999;
		}
		return false;
	}
}
