// The game's multiplay over Photon: connects to a lobby, makes and joins rooms (multi missions, league
// matching, league friend battles), carries the players' sync requests, JSON data and battle messages, and
// keeps the league matching phases and time-outs. The client is served once a frame.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;
using UnityEngine;

namespace ExitGames.Client.MultiplayCode
{
	public partial class MultiplayManager : SingleObject<MultiplayManager>
	{
		public enum JsonDataKind
		{
			MultiPlayerList,
			GuestInfoList,
			LeagueTeam,
			LeagueTokkouStartTime,
		}

		public enum MatchingPhase
		{
			PhaseHost,
			PhaseGuest,
		}

		// Who opened the multi connection: the play-mode menu or a mail invitation.
		public enum CallerType
		{
			SelectPlayMode,
			Mail,
		}

		// A league room as the guest phase sees it in the lobby.
		public class RoomInfoDataLeague
		{
			public string roomName;
			public uint titleId;
			public int trendPoint;
		}

		// What a multi mission's room name tells the guests: its stage and mission.
		public class RoomInfoData
		{
			public int stageId;
			public uint missionId;
		}

		const float ConnectTimeOutSec = 30f;
		const byte MultiMaxPlayers = 3;

		public MultiplayClient Client;
		public bool isFailed;
		public CallerType connectCaller;
		public string regionCode = "jp";
		public int CreateRoomCount;
		public MatchingPhase LeagueMatchingPhase;
		public float LeagueTimeoutAfterMatchingSec = 30f;
		// User ids of the room's players the host last shared.
		public List<string> playerIdList = new List<string>();
		// Player ids of those who left the room during the battle.
		public List<ulong> leftPlayerIdList = new List<ulong>();
		// Slots of a multi battle (user id, "0" when empty) and their players.
		public string[] MultiList;
		public MultiplayPlayer[] MultiPlayerList;
		// Milliseconds the game was suspended, for the battle's think time.
		public float suspendTime;

		string originalRegion;
		string connectLobby;
		string connectParams;
		float connectStartTime;
		float leagueMatchingTime = 60f, hostMin = 5f, hostMax = 10f, guestMin = 5f, guestMax = 10f;
		float leagueStartTime, phaseStartTime, phaseInterval;
		bool isBattle;
		Action<MultiplayClient, object> updateCallback;
		Action<BattleInfoConnecter.ConnectInfo> infoCall;
		Action<BattleInfoConnecter.NextInfo> nextCall;
		Action giveUpCall, continueCall, gameOverCall;
		Action<string> leftCall;
		Action<string, Vector2> pointCall;
		Action<string, int> stampCall;
		Action battleReadyCall;
		readonly Queue<KeyValuePair<JsonDataKind, string>> hostData = new Queue<KeyValuePair<JsonDataKind, string>>();
		readonly Queue<Hashtable> battleData = new Queue<Hashtable>();
		readonly Dictionary<int, string> roomUserIds = new Dictionary<int, string>();
		int roomMaster;

		#region State

		public Room CurrentRoom { get { return Client == null ? null : Client.CurrentRoom; } }

		public MultiplayPlayer LocalPlayer { get { return Client == null ? null : Client.LocalMultiplayPlayer; } }

		public int PlayerCountInRoom { get { return CurrentRoom == null ? 0 : CurrentRoom.PlayerCount; } }

		// Before the room is made, the host is the one who chose to host (a friend battle's host).
		public bool IsHost
		{
			get
			{
				return CurrentRoom != null ? LocalPlayer.IsMasterClient
					: SingleObject<UIManager>.instance.friendBattleMatchingMode == UIManager.FrienfBattleMatchingMode.Host;
			}
		}

		public MultiplayPlayer MasterPlayer { get { return CurrentRoom == null ? null : CurrentRoom.GetPlayer(CurrentRoom.MasterClientId) as MultiplayPlayer; } }

		public ClientState CurrentClientState { get { return Client == null ? ClientState.Uninitialized : Client.State; } }

		public MultiplayClient.LeaveCause LastLeaveCause { get { return Client == null ? MultiplayClient.LeaveCause.None : Client.lastLeaveCause; } }

		public MultiplayPlayer.ActionStateCode CurrentPlayerState
		{
			get
			{
				switch (CurrentClientState)
				{
				case ClientState.Uninitialized:
				case ClientState.Disconnected:
				case ClientState.Disconnecting:
					return MultiplayPlayer.ActionStateCode.Disconnect;
				case ClientState.ConnectedToMaster:
				case ClientState.Authenticated:
					return MultiplayPlayer.ActionStateCode.Connected;
				case ClientState.JoinedLobby:
					return MultiplayPlayer.ActionStateCode.InLobby;
				case ClientState.Joining:
					return MultiplayPlayer.ActionStateCode.Entering;
				case ClientState.Joined:
					return MultiplayPlayer.ActionStateCode.Entered;
				default:
					return MultiplayPlayer.ActionStateCode.Connecting;
				}
			}
		}

		// The user id of the room's creator (kept in the room).
		public string RoomCreatePlayerID { get { return CurrentRoom == null ? null : CurrentRoom.CustomProperties["cp"] as string; } }

		public bool IsHostPlayerExist
		{
			get { return CurrentRoom != null && CurrentRoom.Players.Values.Any(p => p.UserId == RoomCreatePlayerID); }
		}

		// The connection did not get to a lobby or room in time.
		public bool IsMissingTiimeOver
		{
			get
			{
				var state = CurrentPlayerState;
				return state != MultiplayPlayer.ActionStateCode.InLobby && state != MultiplayPlayer.ActionStateCode.Entered && Time.realtimeSinceStartup - connectStartTime > ConnectTimeOutSec;
			}
		}

		public bool IsLeagueMatchingPhaseTime { get { return Time.realtimeSinceStartup - phaseStartTime >= phaseInterval; } }

		public bool IsLeagueMatchingTimeOutPhase { get { return Time.realtimeSinceStartup - leagueStartTime >= leagueMatchingTime; } }

		public MultiplayPlayer GetPlayerByUserId(string userId)
		{
			return CurrentRoom == null ? null : CurrentRoom.Players.Values.OfType<MultiplayPlayer>().FirstOrDefault(p => p.UserId == userId);
		}

		// Room names carry the room's matching values as "key=value" entries joined by '|'.
		public static string GetRoomInfoValue(string roomName, string key)
		{
			foreach (string entry in (roomName ?? string.Empty).Split('|'))
			{
				if (entry.StartsWith(key + "="))
				{
					return entry.Substring(key.Length + 1);
				}
			}
			return string.Empty;
		}

		public static void GetRoomInfoDataFromName(string roomName, RoomInfoData data)
		{
			int.TryParse(GetRoomInfoValue(roomName, "_st"), out data.stageId);
			uint.TryParse(GetRoomInfoValue(roomName, "_mi"), out data.missionId);
		}

		static string RoomName(params object[] pairs)
		{
			var entries = new List<string>();
			for (int i = 0; i + 1 < pairs.Length; i += 2)
			{
				entries.Add(pairs[i] + "=" + pairs[i + 1]);
			}
			return string.Join("|", entries);
		}

		#endregion

		#region Connection

		// Connects to the lobby lobbyId with the player's parameters. Without parameters the player hosts a multi
		// mission (a room named lobbyId, or a new one); a multi guest (with parameters, outside the league lobbies)
		// joins the room lobbyId, or any open room.
		public bool ConnectStart(string lobbyId, string paramsJson)
		{
			ConnectStop();
			ExternalData ed = SingleObject<ExternalData>.instance;
			Client = new MultiplayClient();
			Client.CloudRegion = regionCode;
			Client.UserId = ed.getPlayerId.ToString();
			Client.NickName = ed.userInfo.playerData != null && ed.userInfo.playerData.u_status != null ? ed.userInfo.playerData.u_status.player_name : Client.UserId;
			Client.randomSeed = (uint)Environment.TickCount;
			Client.onPlayerLeft = OnPlayerLeft;
			var props = new Hashtable();
			props[MultiplayPlayer.ParamsKey] = paramsJson ?? string.Empty;
			Client.LocalPlayer.SetCustomProperties(props);
			Client.CurrentLobby = new TypedLobby(IsLeagueLobby(lobbyId) ? lobbyId : string.Empty);
			connectLobby = lobbyId ?? string.Empty;
			connectParams = paramsJson ?? string.Empty;
			connectStartTime = Time.realtimeSinceStartup;
			isFailed = false;
			isBattle = false;
			leftPlayerIdList.Clear();
			hostData.Clear();
			battleData.Clear();
			return Client.Connect();
		}

		static bool IsLeagueLobby(string lobbyId)
		{
			return lobbyId != null && (lobbyId.StartsWith("_RP") || lobbyId.StartsWith("_FB"));
		}

		public void ConnectStop()
		{
			if (Client != null)
			{
				Client.Disconnect();
			}
			MultiList = null;
			MultiPlayerList = null;
		}

		public void RestoreToOriginalRegion()
		{
			if (originalRegion != null)
			{
				regionCode = originalRegion;
			}
		}

		public void SetUpdateCallback(Action<MultiplayClient, object> callback)
		{
			updateCallback = callback;
		}

		void Awake()
		{
			originalRegion = regionCode;
		}

		void Update()
		{
			if (Client == null)
			{
				return;
			}
			if (CurrentRoom != null)
			{
				roomMaster = CurrentRoom.MasterClientId;
				foreach (var pair in CurrentRoom.Players)
				{
					roomUserIds[pair.Key] = pair.Value.UserId;
				}
			}
			Client.Service();
			// The connect time-out counts from the last frame in a lobby or room: a league phase change leaves its room.
			if (CurrentPlayerState == MultiplayPlayer.ActionStateCode.InLobby || CurrentPlayerState == MultiplayPlayer.ActionStateCode.Entered)
			{
				connectStartTime = Time.realtimeSinceStartup;
			}
			TakeReceived();
			AutoRoom();
			if (updateCallback != null)
			{
				updateCallback(Client, null);
			}
		}

		// The multi mission's own room handling once in the lobby: the host makes its room, a guest joins one.
		void AutoRoom()
		{
			if (Client.State != ClientState.JoinedLobby || isFailed)
			{
				return;
			}
			if (IsLeagueLobby(connectLobby))
			{
				UIManager um = SingleObject<UIManager>.instance;
				// A friend battle's guest: no room of the code once the retries ran out, or a join the room refused.
				if (um.friendBattleMatchingMode == UIManager.FrienfBattleMatchingMode.Guest)
				{
					if (um.notFountTargetRoom)
					{
						Client.lastLeaveCause = MultiplayClient.LeaveCause.NotExist;
					}
					if (Client.lastLeaveCause >= MultiplayClient.LeaveCause.Full)
					{
						FailedJoin(() => SingleObject<SceneManager>.instance.TransitTo(TransitMode.League_SelectFriendBattle));
					}
				}
				return;
			}
			ExternalData ed = SingleObject<ExternalData>.instance;
			if (string.IsNullOrEmpty(connectParams))
			{
				CreateRoom(RoomName("_id", string.IsNullOrEmpty(connectLobby) ? Client.UserId + "_" + Environment.TickCount : connectLobby, "_st", ed.stageId, "_mi", ed.missionId), MultiMaxPlayers, string.IsNullOrEmpty(connectLobby));
			}
			else if (Client.gotRoomList)
			{
				RoomInfo room = Client.RoomInfoList.Values.FirstOrDefault(r => r.IsOpen && (string.IsNullOrEmpty(connectLobby) ? r.IsVisible : GetRoomInfoValue(r.Name, "_id") == connectLobby));
				// Any open room: UIManager.CheckRoomList waits through its retries; its dialog's OK stops connecting.
				if (string.IsNullOrEmpty(connectLobby))
				{
					UIManager um = SingleObject<UIManager>.instance;
					if (!um.CheckRoomList(() => { SetUpdateCallback(null); ConnectStop(); isFailed = false; }) || room == null)
					{
						return;
					}
				}
				// No room of the id: the guest stops and is told so.
				else if (room == null)
				{
					Client.lastLeaveCause = MultiplayClient.LeaveCause.NotExist;
					FailedJoin(null);
					return;
				}
				Client.OpJoinRoom(room.Name);
			}
			if (Client.State == ClientState.JoinedLobby)
			{
				return;
			}
			connectStartTime = Time.realtimeSinceStartup;
		}

		// Stops connecting; the game's dialog of the cause is the way back.
		void FailedJoin(Action callBack)
		{
			SetUpdateCallback(null);
			ConnectStop();
			SingleObject<UIManager>.instance.FailedJoinRoom(Client.lastLeaveCause, callBack);
		}

		void CreateRoom(string name, byte maxPlayers, bool isVisible)
		{
			var options = new RoomOptions { MaxPlayers = maxPlayers, IsVisible = isVisible, CustomRoomProperties = new Hashtable() };
			options.CustomRoomProperties["cp"] = Client.UserId;
			Client.OpCreateRoom(name, options, Client.CurrentLobby);
		}

		public bool JoinRoom(RoomInfo room, string password)
		{
			if (Client == null || room == null || Client.State != ClientState.JoinedLobby)
			{
				return false;
			}
			return Client.OpJoinRoom(room.Name);
		}

		public void LeaveRoom()
		{
			if (Client != null)
			{
				Client.OpLeaveRoom();
			}
		}

		void OnPlayerLeft(int actorNr)
		{
			string userId;
			if (!roomUserIds.TryGetValue(actorNr, out userId))
			{
				return;
			}
			if (actorNr == roomMaster && !LocalPlayer.IsMasterClient)
			{
				Client.lastLeaveCause = MultiplayClient.LeaveCause.Deleted;
			}
			ulong id;
			if (isBattle && ulong.TryParse(userId, out id) && !leftPlayerIdList.Contains(id))
			{
				leftPlayerIdList.Add(id);
			}
			if (leftCall != null)
			{
				leftCall(userId);
			}
		}

		// The host shares who is in the room now.
		public void UpdatePlayerListInRoom()
		{
			playerIdList = CurrentRoom == null ? new List<string>() : CurrentRoom.Players.Values.Select(p => p.UserId).ToList();
		}

		// The room closes to others and the battle's slots are fixed: the master first, then the others in the order they came.
		public void StandbyToBattle()
		{
			if (CurrentRoom == null)
			{
				return;
			}
			if (IsHost)
			{
				CurrentRoom.IsOpen = false;
				CurrentRoom.IsVisible = false;
			}
			isBattle = true;
			leftPlayerIdList.Clear();
			if (IsLeagueLobby(connectLobby))
			{
				return;
			}
			var players = CurrentRoom.Players.Values.OfType<MultiplayPlayer>().OrderBy(p => p.ID == CurrentRoom.MasterClientId ? 0 : 1).ThenBy(p => p.ID).Take(MultiMaxPlayers).ToList();
			MultiList = new string[MultiMaxPlayers];
			MultiPlayerList = new MultiplayPlayer[MultiMaxPlayers];
			for (int i = 0; i < MultiMaxPlayers; i++)
			{
				MultiPlayerList[i] = i < players.Count ? players[i] : null;
				MultiList[i] = i < players.Count ? players[i].UserId : "0";
			}
		}

		public void ClearSync()
		{
			if (LocalPlayer != null)
			{
				LocalPlayer.SyncKey = string.Empty;
			}
		}

		// The friend-battle host waits for the next opponent: the room opens again and the sync is cleared.
		public void ResetPrepare()
		{
			ClearSync();
			hostData.Clear();
			if (IsHost)
			{
				CurrentRoom.IsOpen = true;
			}
		}

		#endregion

		#region Data

		void TakeReceived()
		{
			while (Client.received.Count > 0)
			{
				KeyValuePair<byte, object> message = Client.received.Dequeue();
				var content = (Hashtable)message.Value;
				if (message.Key == MultiplayClient.DataEvent)
				{
					if (content["seed"] != null)
					{
						Client.randomSeed = (uint)content["seed"];
					}
					hostData.Enqueue(new KeyValuePair<JsonDataKind, string>((JsonDataKind)(int)content["kind"], (string)content["json"]));
				}
				else
				{
					TakeBattle(content);
				}
			}
		}

		public void SendDataJson(JsonDataKind kind, string json)
		{
			SendData(kind, json, null);
		}

		public void SendGuestInfoList(string json, uint seed)
		{
			SendData(JsonDataKind.GuestInfoList, json, seed);
		}

		public void SendGuestInfoList(JsonDataKind kind, string json, uint seed)
		{
			SendData(kind, json, seed);
		}

		void SendData(JsonDataKind kind, string json, uint? seed)
		{
			if (Client == null)
			{
				return;
			}
			var content = new Hashtable();
			content["kind"] = (int)kind;
			content["json"] = json;
			if (seed.HasValue)
			{
				content["seed"] = seed.Value;
				Client.randomSeed = seed.Value;
			}
			Client.OpRaiseEvent(MultiplayClient.DataEvent, content, true, RaiseEventOptions.Default);
		}

		// The oldest data the others sent, or null.
		public string GetDataJsonFromHost(out JsonDataKind kind)
		{
			kind = JsonDataKind.MultiPlayerList;
			if (hostData.Count == 0)
			{
				return null;
			}
			var data = hostData.Dequeue();
			kind = data.Key;
			return data.Value;
		}

		#endregion

		#region League

		// Matching time and the random lengths of the host and guest phases, in seconds.
		public void SetLeagueParameter(float matchingTime, float hostIntervalMin, float hostIntervalMax, float guestIntervalMin, float guestIntervalMax)
		{
			leagueMatchingTime = matchingTime;
			hostMin = hostIntervalMin;
			hostMax = hostIntervalMax;
			guestMin = guestIntervalMin;
			guestMax = guestIntervalMax;
		}

		// Matching starts over in the host phase.
		public void UpdateLeagueMatchingPhaseInterval()
		{
			leagueStartTime = Time.realtimeSinceStartup;
			LeagueMatchingPhase = MatchingPhase.PhaseHost;
			StartPhase();
		}

		void StartPhase()
		{
			phaseStartTime = Time.realtimeSinceStartup;
			phaseInterval = LeagueMatchingPhase == MatchingPhase.PhaseHost ? UnityEngine.Random.Range(hostMin, hostMax) : UnityEngine.Random.Range(guestMin, guestMax);
		}

		// Leaving the host phase gives up the room nobody joined.
		public void ChangeLeagueMatchingPhase(MatchingPhase phase)
		{
			if (LeagueMatchingPhase == MatchingPhase.PhaseHost && phase == MatchingPhase.PhaseGuest && CurrentRoom != null && PlayerCountInRoom <= 1)
			{
				LeaveRoom();
			}
			LeagueMatchingPhase = phase;
			StartPhase();
		}

		public void CreateRoomForLeague(uint playerRank, uint seasonId, uint leagueId, int titleId, uint winningStreak, uint charaId, uint charaLevel, uint exlimitCount, uint totalLevel, int stageId, int stageTypeIndex, uint missionId, int trendPoint, uint grade)
		{
			if (Client == null || Client.State != ClientState.JoinedLobby)
			{
				return;
			}
			CreateRoomCount++;
			CreateRoom(RoomName("_rk", playerRank, "_ss", seasonId, "_lg", leagueId, "_ti", titleId, "_ws", winningStreak, "_ch", charaId, "_cl", charaLevel,
				"_ex", exlimitCount, "_tl", totalLevel, "_st", stageId, "_sx", stageTypeIndex, "_mi", missionId, "_tp", trendPoint, "_gr", grade, "_u", Client.UserId), 2, true);
		}

		// The friend-battle room: remade under its last name, or made new with the friend-battle id.
		public void CreateRoomForLeagueFriendBattle(string roomName, bool isVisible)
		{
			if (Client != null && Client.State == ClientState.JoinedLobby)
			{
				CreateRoom(roomName, 2, isVisible);
			}
		}

		public void CreateRoomForLeagueFriendBattle(uint playerRank, uint leagueId, uint titleId, uint charaId, uint charaLevel, int exlimitCount, string friendBattleId, int trendPoint, uint grade)
		{
			CreateRoomForLeagueFriendBattle(RoomName("_fb", friendBattleId, "_rk", playerRank, "_lg", leagueId, "_ti", titleId, "_ch", charaId, "_cl", charaLevel,
				"_ex", exlimitCount, "_tp", trendPoint, "_gr", grade), true);
		}

		#endregion

		#region Battle

		public void SetReceiveInfoCallback(Action<BattleInfoConnecter.ConnectInfo> info, Action<BattleInfoConnecter.NextInfo> next, Action giveUp, Action continued, Action gameOver, Action<string> left, Action<string, Vector2> point, Action<string, int> stamp)
		{
			infoCall = info;
			nextCall = next;
			giveUpCall = giveUp;
			continueCall = continued;
			gameOverCall = gameOver;
			leftCall = left;
			pointCall = point;
			stampCall = stamp;
		}

		// The host tells the others the battle may start; ready runs once all of them answered.
		public void SendBattleReadySync(Action ready)
		{
			battleReadyCall = ready;
			readyCount = 0;
			SendBattle("ready", null);
		}

		int readyCount;

		public void SendInfo(BattleInfoConnecter.ConnectInfo info)
		{
			SendBattle("info", StringUtil.Serialize(info));
		}

		public void SendNext(BattleInfoConnecter.NextInfo info)
		{
			SendBattle("next", StringUtil.Serialize(info));
		}

		public void SendGiveup()
		{
			SendBattle("giveup", null);
		}

		public void SendContinue()
		{
			SendBattle("continue", null);
		}

		public void SendGameOver()
		{
			SendBattle("gameover", null);
		}

		public void SendPoint(Vector2 point)
		{
			SendBattle("point", point.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + point.y.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}

		public void SendStamp(int stampId)
		{
			SendBattle("stamp", stampId.ToString());
		}

		void SendBattle(string type, string data)
		{
			if (Client == null || CurrentRoom == null)
			{
				return;
			}
			var content = new Hashtable();
			content["type"] = type;
			content["data"] = data;
			content["user"] = Client.UserId;
			Client.OpRaiseEvent(MultiplayClient.BattleEvent, content, true, RaiseEventOptions.Default);
		}

		// Readiness is answered at once; the rest waits until the battle takes it (PopCachedReceiveInfo).
		void TakeBattle(Hashtable content)
		{
			switch ((string)content["type"])
			{
			case "ready":
				SendBattle("readyok", null);
				break;
			case "readyok":
				if (++readyCount >= PlayerCountInRoom - 1 && battleReadyCall != null)
				{
					battleReadyCall();
					battleReadyCall = null;
				}
				break;
			default:
				battleData.Enqueue(content);
				break;
			}
		}

		public void ClearSuspendTime()
		{
			suspendTime = 0f;
		}

		// Hands the battle messages received so far to the battle.
		public void PopCachedReceiveInfo()
		{
			while (battleData.Count > 0)
			{
				Hashtable content = battleData.Dequeue();
				string data = (string)content["data"];
				string user = (string)content["user"];
				switch ((string)content["type"])
				{
				case "info":
					if (infoCall != null) infoCall(StringUtil.Deserialize<BattleInfoConnecter.ConnectInfo>(data));
					break;
				case "next":
					if (nextCall != null) nextCall(StringUtil.Deserialize<BattleInfoConnecter.NextInfo>(data));
					break;
				case "giveup":
					if (giveUpCall != null) giveUpCall();
					break;
				case "continue":
					if (continueCall != null) continueCall();
					break;
				case "gameover":
					if (gameOverCall != null) gameOverCall();
					break;
				case "point":
					string[] xy = data.Split(',');
					if (pointCall != null) pointCall(user, new Vector2(float.Parse(xy[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(xy[1], System.Globalization.CultureInfo.InvariantCulture)));
					break;
				case "stamp":
					if (stampCall != null) stampCall(user, int.Parse(data));
					break;
				}
			}
		}

		#endregion
	}
}
