// Does Unity's part for the Player and the tests: starts the server stand-in, loads scenes, runs frames, clicks handlers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using ExitGames.Client.MultiplayCode;
using ExitGames.Client.Photon.LoadBalancing;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public static class PlayerHost
{
	public static int serverPort;
	// The code of the second device's last friend battle room.
	static string roomCode;

	// Starts the server stand-in on a free port (or GAME_SERVER_PORT), registers the scenes and loads SceneBoot.
	public static void Boot(string firstScene = "SceneBoot")
	{
		EngineHost.Reset();
		string env = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
		serverPort = GameServer.Start(string.IsNullOrEmpty(env) ? 0 : int.Parse(env));
		Environment.SetEnvironmentVariable("GAME_SERVER_PORT", serverPort.ToString());
		Scenes.Register();
		UnityEngine.SceneManagement.SceneManager.LoadScene(firstScene);
		EngineHost.Frame();
	}

	public static void Shutdown()
	{
		GameServer.Stop();
	}

	// Runs one typed command: frames N, click Type.Method [arg], scene Name, dump, server stop|start,
	// device join|host, touch X Y|Name [to X Y|Name] [frames].
	public static string Execute(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return null;
		}
		switch (words[0])
		{
		case "frames":
			EngineHost.Frames(words.Length > 1 ? int.Parse(words[1]) : 1);
			return null;
		case "scene":
			LoadScene(words[1]);
			EngineHost.Frame();
			return null;
		case "dump":
			return EngineHost.Dump();
		case "click":
			Click(words[1], words.Length > 2 ? words[2] : null);
			EngineHost.Frame();
			return null;
		case "server":
			if (words[1] == "stop")
			{
				GameServer.Stop();
				return null;
			}
			if (words[1] == "start")
			{
				GameServer.Listen(serverPort);
				return null;
			}
			break;
		case "touch":
			Touch(line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Skip(1).ToArray());
			return null;
		case "device":
			SecondDevice(words[1] == "host");
			// A league friend battle room's code, for the game's guest to enter.
			return words[1] == "host" && EngineHost.FindActive<LeaguePageManager>() != null ? "room code: " + roomCode : null;
		}
		return "unknown command: " + words[0];
	}

	// A touch through the Input stand-in: the finger down at a screen point (pixels from the bottom left), or at the
	// place of the battle unit on the object of that name or path, (after "to": moved after a frame to a second such
	// place, a drag) held for some frames (1 if not given), then lifted for a frame.
	public static void Touch(string[] args)
	{
		int at = 0;
		Input.StandInPress(PointAt(args, ref at));
		if (args.Length > at && args[at] == "to")
		{
			EngineHost.Frame();
			at++;
			Input.StandInPress(PointAt(args, ref at));
		}
		EngineHost.Frames(args.Length > at ? int.Parse(args[at]) : 1);
		Input.StandInRelease();
		EngineHost.Frame();
	}

	// The screen point or the unit's name at args[at]; at moves past it.
	static Vector2 PointAt(string[] args, ref int at)
	{
		float x = 0f, y = 0f;
		bool atPoint = args.Length > at + 1
			&& float.TryParse(args[at], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
			& float.TryParse(args[at + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
		Vector2 point = atPoint ? new Vector2(x, y)
			: ScreenPointOf(GameObject.Find(args[at]).GetComponent<CharacterUnit>());
		at += atPoint ? 2 : 1;
		return point;
	}

	// Where a unit stands on the screen: its view place is measured from the screen centre in virtual-screen units. A
	// player's unit is touched on its icon plate, which the game's hit test reads with the touch flipped in y.
	static Vector2 ScreenPointOf(CharacterUnit unit)
	{
		float scale = SystemConfig.virtualScreenHeight / Mathf.Max(1f, Screen.height);
		Vector2 p = unit.currentBuddy != null ? unit.platePosition.FlipY() : unit.viewPosition;
		return p / scale + new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
	}

	// The second device (the Photon stand-in's), played as the first of the server's other players with their team. As a
	// guest it joins the game's open room; as a host it opens a room for the game's mission as the game's host does and,
	// once the game joined, sends the players and the start data that the server gives it for the game. In a battle it
	// aims its place at the first living enemy.
	public static StandInDevice SecondDevice(bool host)
	{
		ExternalData ed = SingleObject<ExternalData>.instance;
		JObject other = GameApi.Others().First();
		string id = (string)other["player_id"];
		// The player as the co-op room reads him, and as the league reads him (ExternalData.LeagueTeam, in the season
		// the game plays).
		JObject player = new JObject { ["player_id"] = other["player_id"], ["player_name"] = other["player_name"],
			["player_rank"] = other["player_rank"], ["team"] = other["team"],
			["playerID"] = other["player_id"], ["playerName"] = other["player_name"], ["playerRank"] = other["player_rank"], ["titleId"] = other["rtpvp2_title_id"],
			["frameId"] = other["rtpvp2_frame_id"], ["rankPoint"] = other["rtpvp2_ranking_pt"], ["seasonId"] = ed.getCurrentLeagueSeasonId, ["teamCharacters"] = other["team"] };
		Hashtable properties = new Hashtable { [MultiplayPlayer.ParamsKey] = player.ToString(Formatting.None) };
		MultiplayManager mm = SingleObject<MultiplayManager>.instance;
		string lobby = mm.Client == null || mm.Client.CurrentLobby == null ? null : mm.Client.CurrentLobby.Name;
		// On the league's pages the host opens a friend battle room, whose code (as a host's page shows it) the game's
		// guest enters: the code is the display form of the room's "_fb" id, which is a 0 and the code's digits 1, 3, 5, 2, 4, 6.
		bool league = host && EngineHost.FindActive<LeaguePageManager>() != null;
		string room = null;
		if (league)
		{
			roomCode = "11" + (ulong.Parse(id) % 100000).ToString("D5");
			room = "_fb=0" + roomCode[1] + roomCode[3] + roomCode[5] + roomCode[2] + roomCode[4] + roomCode[6];
			lobby = "_FB" + ed.getMatcingIdOffset;
		}
		StandInDevice device = !host ? new StandInDevice(id, properties, null, null, lobby)
			: new StandInDevice(id, properties, league ? room : "_id=" + id + "_" + Environment.TickCount + "|_st=" + ed.stageId + "|_mi=" + ed.missionId,
				new RoomOptions { MaxPlayers = (byte)(league ? 2 : 3), CustomRoomProperties = new Hashtable { ["cp"] = id } }, lobby);
		device.aim = () =>
		{
			CharacterUnit foe = GameManager.instance == null ? null : GameManager.instance.GetEmUnits().FirstOrDefault();
			return foe == null ? null : StringUtil.Serialize(new BattleInfoConnecter.ConnectInfo { userId = id, px = foe.mapPosition.x, py = foe.mapPosition.y });
		};
		// In a league room the guest answers the host's team with its ready (Rph), the host's start (Rpg) with its own (Rpr).
		device.heard = (code, content) =>
		{
			if (code == StandInDevice.DataEvent && content["kind"] is int kind && kind == (int)MultiplayManager.JsonDataKind.LeagueTeam)
			{
				device.Sync("Rph", (int)MultiplayPlayer.ActionStateCode.Prepare);
			}
			if (code == StandInDevice.SyncEvent && (string)content["k"] == "Rpg")
			{
				device.Sync("Rpr", (int)MultiplayPlayer.ActionStateCode.RoomJoinNg);
			}
			// As a league host it starts the guest once ready (Rpg), and on its start (Rpr) starts the battle (Bst) at its
			// start time.
			if (code == StandInDevice.SyncEvent && (string)content["k"] == "Rph")
			{
				device.Sync("Rpg", (int)MultiplayPlayer.ActionStateCode.RoomJoinNg);
			}
			if (code == StandInDevice.SyncEvent && (string)content["k"] == "Rpr")
			{
				device.Send(StandInDevice.DataEvent, new Hashtable { ["kind"] = (int)MultiplayManager.JsonDataKind.LeagueTokkouStartTime, ["json"] = StringUtil.Serialize(new ExternalData.TokkouStartTime(ed.userInfo.specialAttackStartTime)) });
				device.Sync("Bst", (int)MultiplayPlayer.ActionStateCode.RoomJoinNg);
			}
		};
		if (league)
		{
			device.joined = actor => device.Send(StandInDevice.DataEvent, new Hashtable { ["kind"] = (int)MultiplayManager.JsonDataKind.LeagueTeam,
				["json"] = new JObject { ["hash"] = id + "_" + Environment.TickCount, ["leagueTeam"] = player }.ToString() });
		}
		else if (host)
		{
			device.joined = actor =>
			{
				string guest = device.CurrentRoom.GetPlayer(actor).UserId;
				JObject start = GameApi.Call("StartMultiHost", new JObject { ["mission_id"] = ed.missionId, ["guest_player_ids"] = new JArray(ulong.Parse(guest)) });
				JObject players = new JObject { ["multi_host"] = player, ["multi_guest"] = new JObject { [guest] = new JObject { ["player_id"] = ulong.Parse(guest) } } };
				JToken drops = start["guest_player_info_list"][guest];
				JObject info = new JObject { [guest] = new JObject { ["hash"] = start["hash"], ["enemy_sets"] = start["enemy_sets"], ["drop_units"] = drops["drop_units"], ["drop_gems"] = drops["drop_gems"] } };
				device.Send(StandInDevice.DataEvent, new Hashtable { ["kind"] = (int)MultiplayManager.JsonDataKind.MultiPlayerList, ["json"] = players.ToString() });
				device.Send(StandInDevice.DataEvent, new Hashtable { ["kind"] = (int)MultiplayManager.JsonDataKind.GuestInfoList, ["json"] = info.ToString(), ["seed"] = (uint)Environment.TickCount });
			};
		}
		return device;
	}

	// Once the game runs, a scene opens as the game opens it (its SceneManager: the scene before hides, its first
	// page opens); before that, straight from the scene table.
	public static void LoadScene(string name)
	{
		SceneList scene;
		if (SceneManager.isInitializeCommon && Enum.TryParse(name, out scene))
		{
			SingleObject<SceneManager>.instance.LoadScene(scene, TransitMode.Transit_NONE);
			return;
		}
		UnityEngine.SceneManagement.SceneManager.LoadScene(name);
	}

	// What an NGUI button wired to Type.Method does: calls it on the active component of that type, unless a tap could not
	// reach it. Type[N].Method picks the Nth (from 0, in the order of the dump) of them, Type[name].Method the one on the
	// object of that name or path.
	public static void Click(string target, string arg = null)
	{
		int dot = target.LastIndexOf('.');
		string typeName = target.Substring(0, dot);
		string methodName = target.Substring(dot + 1);
		string pick = null;
		int open = target.IndexOf('[');
		if (open >= 0)
		{
			int close = target.LastIndexOf(']');
			pick = target.Substring(open + 1, close - open - 1);
			typeName = target.Substring(0, open);
			methodName = target.Substring(target.IndexOf('.', close) + 1);
		}
		Type type = AppDomain.CurrentDomain.GetAssemblies()
			.Select(a => a.GetType(typeName, false))
			.FirstOrDefault(t => t != null);
		if (type == null)
		{
			throw new ArgumentException("no type " + typeName);
		}
		Component component = pick == null ? EngineHost.FindActive(type) : Pick(EngineHost.FindAllActive(type).ToList(), pick);
		if (component == null)
		{
			throw new ArgumentException("no active " + typeName + (pick == null ? "" : "[" + pick + "]"));
		}
		// A method whose one parameter is a params array gets none from a button: an empty array.
		Func<MethodInfo, bool> paramsOnly = m => m.GetParameters().Length == 1 && m.GetParameters()[0].IsDefined(typeof(ParamArrayAttribute), false);
		MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
			.Where(m => m.Name == methodName && m.GetParameters().Length == (arg == null && !paramsOnly(m) ? 0 : 1))
			.FirstOrDefault();
		if (method == null)
		{
			throw new ArgumentException("no method " + target);
		}
		object[] args = arg != null ? new[] { Convert(arg, method.GetParameters()[0].ParameterType) }
			: paramsOnly(method) ? new object[] { Array.CreateInstance(method.GetParameters()[0].ParameterType.GetElementType(), 0) } : new object[0];
		// A tap reaches no object whose collider is off or whose UIButton is not enabled (the button sent with the
		// method, else the one it names, as OnClickCautionButton its cautionButton, else the component's button where
		// its buttonCollider sits, else the component's own; a common button's is on its setting, which greys it out).
		Func<string, object> field = name =>
			type.GetFields().FirstOrDefault(f => f.Name.ToLower() == name.ToLower())?.GetValue(component);
		GameObject tapped = args.Length == 1 && args[0] is GameObject sent ? sent
			: component is CommonButton button ? button.setting.gameObject
			: field(methodName.StartsWith("OnClick") ? methodName.Substring(7) : "") as GameObject
			?? (field("buttonCollider") as Collider)?.gameObject ?? component.gameObject;
		if (tapped.GetComponents<Collider>().Any(c => !c.enabled) || tapped.GetComponents<UIButton>().Any(b => !b.enabled))
		{
			Console.Error.WriteLine("click refused: " + target + " (" + Path(tapped.transform) + " is not enabled)");
			return;
		}
		method.Invoke(component, args);
	}

	static Component Pick(List<Component> found, string pick)
	{
		int index;
		if (int.TryParse(pick, out index))
		{
			return index >= 0 && index < found.Count ? found[index] : null;
		}
		return found.FirstOrDefault(c => c.name == pick || Path(c.transform) == pick || Path(c.transform).EndsWith("/" + pick));
	}

	static string Path(Transform t)
	{
		return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
	}

	static object Convert(string text, Type type)
	{
		if (type.IsEnum)
		{
			return Enum.Parse(type, text);
		}
		if (type == typeof(GameObject))
		{
			return GameObject.Find(text);
		}
		return System.Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
	}
}
