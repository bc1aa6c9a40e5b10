// Stand-in for the Photon client library (ExitGames.Client.Photon) and its LoadBalancing API: an in-process lobby and rooms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ExitGames.Client.Photon
{
	public class Hashtable : Dictionary<object, object>
	{
		public Hashtable() { }
		public Hashtable(int capacity) : base(capacity) { }

		public new object this[object key]
		{
			get { object v; return TryGetValue(key, out v) ? v : null; }
			set { base[key] = value; }
		}
	}

	public static class Extensions
	{
		// Adds or replaces the entries of addHash in target.
		public static void Merge(this IDictionary target, IDictionary addHash)
		{
			if (target == null || addHash == null || target.Equals(addHash))
			{
				return;
			}
			foreach (object key in addHash.Keys)
			{
				target[key] = addHash[key];
			}
		}
	}

	public class EventData
	{
		public byte Code;
		public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();

		public object this[byte key]
		{
			get { object v; return Parameters.TryGetValue(key, out v) ? v : null; }
			set { Parameters[key] = value; }
		}
	}

	public class OperationResponse
	{
		public byte OperationCode;
		public short ReturnCode;
		public string DebugMessage;
		public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();

		public object this[byte key]
		{
			get { object v; return Parameters.TryGetValue(key, out v) ? v : null; }
			set { Parameters[key] = value; }
		}
	}
}

namespace ExitGames.Client.Photon.LoadBalancing
{
	public enum ClientState
	{
		Uninitialized, PeerCreated, Queued, Authenticated, JoinedLobby, DisconnectingFromMasterserver, ConnectingToGameserver,
		ConnectedToGameserver, Joining, Joined, Leaving, DisconnectingFromGameserver, ConnectingToMasterserver, QueuedComingFromGameserver,
		Disconnecting, Disconnected, ConnectedToMaster, ConnectingToNameServer, ConnectedToNameServer, DisconnectingFromNameServer, Authenticating,
	}

	public enum ReceiverGroup : byte
	{
		Others = 0,
		All = 1,
		MasterClient = 2,
	}

	public class OperationCode
	{
		public const byte Authenticate = 230;
		public const byte JoinLobby = 229;
		public const byte LeaveLobby = 228;
		public const byte CreateGame = 227;
		public const byte JoinGame = 226;
		public const byte JoinRandomGame = 225;
		public const byte Leave = 254;
		public const byte RaiseEvent = 253;
		public const byte SetProperties = 252;
	}

	public class EventCode
	{
		public const byte GameList = 230;
		public const byte GameListUpdate = 229;
		public const byte Join = 255;
		public const byte Leave = 254;
		public const byte PropertiesChanged = 253;
	}

	public class ErrorCode
	{
		public const int Ok = 0;
		public const int OperationNotAllowedInCurrentState = -3;
		public const int GameIdAlreadyExists = 32766;
		public const int GameFull = 32765;
		public const int GameClosed = 32764;
		public const int NoRandomMatchFound = 32760;
		public const int GameDoesNotExist = 32758;
	}

	public class ParameterCode
	{
		public const byte RoomName = 255;
		public const byte ActorNr = 254;
		public const byte TargetActorNr = 253;
		public const byte ActorList = 252;
		public const byte Properties = 251;
		public const byte GameList = 222;
		public const byte CustomEventContent = 245;
		public const byte Data = 245;
		public const byte MasterClientId = 203;
	}

	public class TypedLobby
	{
		public string Name = string.Empty;
		public static readonly TypedLobby Default = new TypedLobby();

		public TypedLobby() { }
		public TypedLobby(string name) { Name = name ?? string.Empty; }
		public bool IsDefault { get { return string.IsNullOrEmpty(Name); } }
	}

	public class RoomOptions
	{
		public bool IsVisible = true;
		public bool IsOpen = true;
		public byte MaxPlayers;
		public Hashtable CustomRoomProperties;
		public string[] CustomRoomPropertiesForLobby = new string[0];
	}

	public class RaiseEventOptions
	{
		public static readonly RaiseEventOptions Default = new RaiseEventOptions();
		public ReceiverGroup Receivers;
		public int[] TargetActors;
	}

	public class Player
	{
		public int ID { get; protected internal set; }
		public string NickName;
		public string UserId;
		public bool IsLocal { get; private set; }
		public Room RoomReference { get; set; }
		public Hashtable CustomProperties { get; private set; }
		public bool IsMasterClient { get { return RoomReference != null && RoomReference.MasterClientId == ID; } }

		public Player(string nickName, int actorID, bool isLocal) : this(nickName, actorID, isLocal, null) { }

		public Player(string nickName, int actorID, bool isLocal, Hashtable actorProperties)
		{
			NickName = nickName;
			ID = actorID;
			IsLocal = isLocal;
			CustomProperties = new Hashtable();
			CustomProperties.Merge(actorProperties);
		}

		// Merged here at once; in a room the others get it as a PropertiesChanged event.
		public void SetCustomProperties(Hashtable propertiesToSet)
		{
			CustomProperties.Merge(propertiesToSet);
			if (RoomReference != null && RoomReference.LoadBalancingClient != null)
			{
				RoomReference.LoadBalancingClient.OpSetCustomPropertiesOfActor(ID, propertiesToSet);
			}
		}
	}

	public class RoomInfo
	{
		public bool removedFromList;
		protected Hashtable customProperties = new Hashtable();
		protected internal bool isOpen = true;
		protected internal bool isVisible = true;
		protected internal byte maxPlayers;
		protected internal int playerCount;

		public RoomInfo(string roomName, Hashtable properties)
		{
			Name = roomName;
			customProperties.Merge(properties);
		}

		public string Name { get; private set; }
		public Hashtable CustomProperties { get { return customProperties; } }
		public bool IsOpen { get { return isOpen; } }
		public bool IsVisible { get { return isVisible; } }
		public byte MaxPlayers { get { return maxPlayers; } }
		public int PlayerCount { get { return playerCount; } }
	}

	public class Room : RoomInfo
	{
		public LoadBalancingClient LoadBalancingClient { get; internal set; }
		public Dictionary<int, Player> Players = new Dictionary<int, Player>();
		public int MasterClientId { get; internal set; }

		public Room(string roomName, Hashtable properties) : base(roomName, properties) { }

		/// <summary>
		/// Setting IsOpen or IsVisible updates the other clients' copies of the room without
		/// raising an event to them, while Photon sends these room properties to the others as a
		/// PropertiesChanged event.
		/// </summary>
		public new bool IsOpen
		{
			get { return isOpen; }
			set { isOpen = value; LobbyServer.SetRoomFlags(LoadBalancingClient, Name, isOpen, isVisible); }
		}

		public new bool IsVisible
		{
			get { return isVisible; }
			set { isVisible = value; LobbyServer.SetRoomFlags(LoadBalancingClient, Name, isOpen, isVisible); }
		}

		public new int PlayerCount { get { return Players.Count; } }

		public void SetCustomProperties(Hashtable propertiesToSet)
		{
			customProperties.Merge(propertiesToSet);
			if (LoadBalancingClient != null)
			{
				LoadBalancingClient.OpSetCustomPropertiesOfRoom(propertiesToSet);
			}
		}

		public Player GetPlayer(int id)
		{
			Player p;
			return Players.TryGetValue(id, out p) ? p : null;
		}
	}

	// The client side. Every operation is answered in Service(), through OnOperationResponse / OnEvent, as Photon does.
	public class LoadBalancingClient
	{
		public string AppId;
		public string AppVersion;
		public string CloudRegion;
		public string UserId;
		public bool AutoJoinLobby = true;
		public Player LocalPlayer;
		public Room CurrentRoom;
		public TypedLobby CurrentLobby = TypedLobby.Default;
		public Dictionary<string, RoomInfo> RoomInfoList = new Dictionary<string, RoomInfo>();
		public Action<ClientState> OnStateChangeAction;
		public Action<EventData> OnEventAction;
		public Action<OperationResponse> OnOpResponseAction;
		ClientState state;
		readonly Queue<Action> inbox = new Queue<Action>();

		public LoadBalancingClient()
		{
			LocalPlayer = CreatePlayer(string.Empty, -1, true, null);
		}

		public ClientState State
		{
			get { return state; }
			protected internal set
			{
				if (state == value)
				{
					return;
				}
				state = value;
				if (OnStateChangeAction != null)
				{
					OnStateChangeAction(value);
				}
			}
		}

		public string NickName
		{
			get { return LocalPlayer.NickName; }
			set { LocalPlayer.NickName = value; }
		}

		public bool IsConnected { get { return state != ClientState.Uninitialized && state != ClientState.PeerCreated && state != ClientState.Disconnected; } }
		public bool IsConnectedAndReady { get { return state == ClientState.ConnectedToMaster || state == ClientState.JoinedLobby || state == ClientState.Joined; } }

		/// <summary>
		/// AppId, AppVersion and region are never checked and the connection cannot fail here,
		/// unlike Photon, where a bad AppId fails authentication; ConnectedToMaster and the
		/// Authenticate answer come with the next Service call.
		/// </summary>
		public virtual bool Connect()
		{
			State = ClientState.ConnectingToMasterserver;
			LobbyServer.Connect(this);
			Post(() =>
			{
				State = ClientState.ConnectedToMaster;
				Respond(OperationCode.Authenticate, ErrorCode.Ok);
				if (AutoJoinLobby)
				{
					OpJoinLobby(CurrentLobby);
				}
			});
			return true;
		}

		public bool ConnectToRegionMaster(string region)
		{
			CloudRegion = region;
			return Connect();
		}

		/// <summary>
		/// State becomes Disconnected within this call, which also fires OnStateChangeAction, and
		/// answers still queued for Service are dropped; in Photon the client first goes to
		/// Disconnecting, and Disconnected arrives through a later Service call.
		/// </summary>
		public void Disconnect()
		{
			lock (inbox)
			{
				inbox.Clear();
			}
			LobbyServer.Disconnect(this);
			CurrentRoom = null;
			LocalPlayer.ID = -1;
			LocalPlayer.RoomReference = null;
			RoomInfoList = new Dictionary<string, RoomInfo>();
			State = ClientState.Disconnected;
		}

		// Runs the answers and events that arrived since the last call.
		public void Service()
		{
			while (true)
			{
				Action a;
				lock (inbox)
				{
					if (inbox.Count == 0)
					{
						return;
					}
					a = inbox.Dequeue();
				}
				a();
			}
		}

		public bool OpJoinLobby(TypedLobby lobby)
		{
			if (!IsConnectedAndReady || CurrentRoom != null)
			{
				return false;
			}
			CurrentLobby = lobby ?? TypedLobby.Default;
			LobbyServer.JoinLobby(this, CurrentLobby.Name);
			return true;
		}

		public bool OpLeaveLobby()
		{
			LobbyServer.LeaveLobby(this);
			Post(() =>
			{
				RoomInfoList = new Dictionary<string, RoomInfo>();
				State = ClientState.ConnectedToMaster;
				Respond(OperationCode.LeaveLobby, ErrorCode.Ok);
			});
			return true;
		}

		public bool OpCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby lobby)
		{
			if (!IsConnectedAndReady || CurrentRoom != null)
			{
				return false;
			}
			if (lobby != null)
			{
				CurrentLobby = lobby;
			}
			LobbyServer.CreateRoom(this, string.IsNullOrEmpty(roomName) ? Guid.NewGuid().ToString() : roomName, roomOptions ?? new RoomOptions(), CurrentLobby.Name);
			return true;
		}

		public bool OpJoinRoom(string roomName)
		{
			if (!IsConnectedAndReady || CurrentRoom != null)
			{
				return false;
			}
			LobbyServer.JoinRoom(this, roomName, OperationCode.JoinGame, null, 0);
			return true;
		}

		// Joins the first open, visible room of the current lobby whose properties match; none found gives NoRandomMatchFound.
		public bool OpJoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
		{
			if (!IsConnectedAndReady || CurrentRoom != null)
			{
				return false;
			}
			LobbyServer.JoinRoom(this, null, OperationCode.JoinRandomGame, expectedCustomRoomProperties, expectedMaxPlayers);
			return true;
		}

		public bool OpLeaveRoom()
		{
			if (CurrentRoom == null)
			{
				return false;
			}
			State = ClientState.Leaving;
			LobbyServer.LeaveRoom(this);
			// On the next Service the state goes from Leaving straight to ConnectedToMaster, while
			// Photon passes through DisconnectingFromGameserver and ConnectingToMasterserver as it
			// changes servers.
			Post(() =>
			{
				CurrentRoom = null;
				LocalPlayer.ID = -1;
				LocalPlayer.RoomReference = null;
				State = ClientState.ConnectedToMaster;
				Respond(OperationCode.Leave, ErrorCode.Ok);
				if (AutoJoinLobby)
				{
					OpJoinLobby(CurrentLobby);
				}
			});
			return true;
		}

		/// <summary>
		/// sendReliable is ignored: every event reaches each receiver in order with its next
		/// Service call, while Photon may lose unreliable events.
		/// </summary>
		public bool OpRaiseEvent(byte eventCode, object customEventContent, bool sendReliable, RaiseEventOptions raiseEventOptions)
		{
			if (CurrentRoom == null)
			{
				return false;
			}
			LobbyServer.RaiseEvent(this, eventCode, customEventContent, raiseEventOptions ?? RaiseEventOptions.Default);
			return true;
		}

		public bool OpSetCustomPropertiesOfActor(int actorNr, Hashtable propertiesToSet)
		{
			if (CurrentRoom == null)
			{
				LocalPlayer.CustomProperties.Merge(propertiesToSet);
				return true;
			}
			Player p = CurrentRoom.GetPlayer(actorNr);
			if (p != null && p.CustomProperties != propertiesToSet)
			{
				p.CustomProperties.Merge(propertiesToSet);
			}
			LobbyServer.SetProperties(this, actorNr, propertiesToSet);
			return true;
		}

		public bool OpSetCustomPropertiesOfRoom(Hashtable propertiesToSet)
		{
			if (CurrentRoom == null)
			{
				return false;
			}
			CurrentRoom.CustomProperties.Merge(propertiesToSet);
			LobbyServer.SetProperties(this, 0, propertiesToSet);
			return true;
		}

		// Subclasses make their own Player type here.
		protected internal virtual Player CreatePlayer(string actorName, int actorNumber, bool isLocal, Hashtable actorProperties)
		{
			return new Player(actorName, actorNumber, isLocal, actorProperties);
		}

		public virtual void OnOperationResponse(OperationResponse operationResponse)
		{
			if (OnOpResponseAction != null)
			{
				OnOpResponseAction(operationResponse);
			}
		}

		public virtual void OnEvent(EventData photonEvent)
		{
			if (OnEventAction != null)
			{
				OnEventAction(photonEvent);
			}
		}

		// Not a Photon member: empties the shared in-process lobby (a fresh engine world).
		public static void StandInResetLobby()
		{
			LobbyServer.Reset();
		}

		internal void Post(Action a)
		{
			lock (inbox)
			{
				inbox.Enqueue(a);
			}
		}

		internal void Respond(byte code, int returnCode, string roomName = null)
		{
			var r = new OperationResponse { OperationCode = code, ReturnCode = (short)returnCode };
			if (roomName != null)
			{
				r[ParameterCode.RoomName] = roomName;
			}
			OnOperationResponse(r);
		}

		internal void Raise(byte code, int actorNr, Dictionary<byte, object> parameters = null)
		{
			var e = new EventData { Code = code };
			if (parameters != null)
			{
				e.Parameters = parameters;
			}
			e[ParameterCode.ActorNr] = actorNr;
			OnEvent(e);
		}

		/// <summary>
		/// Joining leads straight to Joined here, with no switch from master to game server as in
		/// Photon, and the join answer carries only the room name, while Photon's also carries the
		/// actor number.
		/// </summary>
		internal void EnterRoom(LobbyServer.ServerRoom snapshot, int myActorNr, byte opCode)
		{
			var room = new Room(snapshot.Name, snapshot.Props) { LoadBalancingClient = this, MasterClientId = snapshot.Master };
			room.isOpen = snapshot.IsOpen;
			room.isVisible = snapshot.IsVisible;
			room.maxPlayers = snapshot.MaxPlayers;
			foreach (var pair in snapshot.Actors)
			{
				Player p;
				if (pair.Key == myActorNr)
				{
					p = LocalPlayer;
					p.ID = myActorNr;
					p.UserId = UserId;
				}
				else
				{
					p = CreatePlayer(pair.Value.Name, pair.Key, false, pair.Value.Props);
					// The other players' UserIds are always filled in here and in AddActor, while
					// Photon shares them only in rooms that publish user ids.
					p.UserId = pair.Value.UserId;
				}
				p.RoomReference = room;
				room.Players[pair.Key] = p;
			}
			room.playerCount = room.Players.Count;
			CurrentRoom = room;
			RoomInfoList = new Dictionary<string, RoomInfo>();
			State = ClientState.Joined;
			Respond(opCode, ErrorCode.Ok, room.Name);
			Raise(EventCode.Join, myActorNr, new Dictionary<byte, object> { { ParameterCode.ActorList, room.Players.Keys.ToArray() } });
		}
	}

	// Not a Photon member: a second device (another player's phone running the game) on the in-process lobby, played
	// each frame by the engine. As a guest it joins the first room it sees, as a host it opens the room named; it answers
	// the host's ready sync and keeps the game's messages it got (event 2 data, event 3 battle: "type", "data", "user").
	// In a battle it sends the aim of its place that aim gives (the data of an "info" message) each frame; the battle
	// takes it when that place is up. joined hears of each player who joins its room; heard hears each of the game's
	// messages (event 1 a sync request: "k", "s"; 2 data; 3 battle), which it may answer with Sync or Send. It waits
	// in the lobby named (the default one if none).
	public class StandInDevice : LoadBalancingClient
	{
		public const byte SyncEvent = 1, DataEvent = 2, BattleEvent = 3;
		public readonly List<Hashtable> got = new List<Hashtable>();
		public Func<string> aim;
		public Action<int> joined;
		public Action<byte, Hashtable> heard;
		readonly string roomName;
		readonly RoomOptions roomOptions;

		public StandInDevice(string userId, Hashtable playerProperties, string roomName = null, RoomOptions roomOptions = null, string lobby = null)
		{
			UserId = userId;
			LocalPlayer.SetCustomProperties(playerProperties);
			this.roomName = roomName;
			this.roomOptions = roomOptions;
			CurrentLobby = new TypedLobby(lobby);
			LobbyServer.devices.Add(this);
			Connect();
		}

		internal void Play()
		{
			Service();
			string data = aim == null || CurrentRoom == null ? null : aim();
			if (data != null)
			{
				Send(BattleEvent, new Hashtable { ["type"] = "info", ["data"] = data });
			}
			if (State == ClientState.JoinedLobby && roomName != null)
			{
				OpCreateRoom(roomName, roomOptions, CurrentLobby);
			}
			else if (State == ClientState.JoinedLobby && RoomInfoList.Count > 0)
			{
				OpJoinRoom(RoomInfoList.Keys.First());
			}
		}

		// Asks the other players of the room to sync to the key (the game's MultiplayClient.SetRequestSyncSingle).
		public void Sync(string key, int state)
		{
			OpRaiseEvent(SyncEvent, new Hashtable { ["k"] = key, ["s"] = state }, true, RaiseEventOptions.Default);
		}

		public void Send(byte code, Hashtable content)
		{
			content["user"] = UserId;
			OpRaiseEvent(code, content, true, RaiseEventOptions.Default);
		}

		public override void OnEvent(EventData e)
		{
			if (e.Code == DataEvent || e.Code == BattleEvent)
			{
				var content = (Hashtable)e[ParameterCode.CustomEventContent];
				got.Add(content);
				if ((string)content["type"] == "ready")
				{
					Send(BattleEvent, new Hashtable { ["type"] = "readyok" });
				}
			}
			if ((e.Code == SyncEvent || e.Code == DataEvent || e.Code == BattleEvent) && heard != null)
			{
				heard(e.Code, (Hashtable)e[ParameterCode.CustomEventContent]);
			}
			if (e.Code == EventCode.Join && (int)e[ParameterCode.ActorNr] != LocalPlayer.ID && joined != null)
			{
				joined((int)e[ParameterCode.ActorNr]);
			}
			base.OnEvent(e);
		}

		// Plays every device (the engine calls it at the start of each frame).
		public static void PlayAll()
		{
			foreach (StandInDevice d in LobbyServer.devices.ToArray())
			{
				d.Play();
			}
		}
	}

	// The one in-process "server": lobbies, rooms and who is in them, shared by every client of the process.
	internal static class LobbyServer
	{
		internal static readonly List<StandInDevice> devices = new List<StandInDevice>();

		internal class ServerActor
		{
			public LoadBalancingClient Client;
			public string Name;
			public string UserId;
			public Hashtable Props = new Hashtable();
		}

		internal class ServerRoom
		{
			public string Name;
			public string Lobby;
			public bool IsOpen;
			public bool IsVisible;
			public byte MaxPlayers;
			public int Master;
			public int NextActor = 1;
			public string[] Listed;
			public Hashtable Props = new Hashtable();
			public SortedDictionary<int, ServerActor> Actors = new SortedDictionary<int, ServerActor>();

			public ServerRoom Copy()
			{
				var c = (ServerRoom)MemberwiseClone();
				c.Props = new Hashtable();
				c.Props.Merge(Props);
				c.Actors = new SortedDictionary<int, ServerActor>();
				foreach (var pair in Actors)
				{
					var a = new ServerActor { Client = pair.Value.Client, Name = pair.Value.Name, UserId = pair.Value.UserId };
					a.Props.Merge(pair.Value.Props);
					c.Actors[pair.Key] = a;
				}
				return c;
			}
		}

		static readonly object gate = new object();
		static readonly List<ServerRoom> rooms = new List<ServerRoom>();
		static readonly Dictionary<LoadBalancingClient, string> inLobby = new Dictionary<LoadBalancingClient, string>();
		static readonly HashSet<LoadBalancingClient> connected = new HashSet<LoadBalancingClient>();

		internal static void Reset()
		{
			lock (gate)
			{
				rooms.Clear();
				inLobby.Clear();
				connected.Clear();
				devices.Clear();
			}
		}

		internal static void Connect(LoadBalancingClient c)
		{
			lock (gate)
			{
				connected.Add(c);
			}
		}

		internal static void Disconnect(LoadBalancingClient c)
		{
			lock (gate)
			{
				Leave(c);
				inLobby.Remove(c);
				connected.Remove(c);
			}
		}

		internal static void JoinLobby(LoadBalancingClient c, string lobby)
		{
			lock (gate)
			{
				inLobby[c] = lobby;
				var list = ListOf(lobby);
				c.Post(() =>
				{
					c.State = ClientState.JoinedLobby;
					c.Respond(OperationCode.JoinLobby, ErrorCode.Ok);
					DeliverList(c, list, EventCode.GameList);
				});
			}
		}

		internal static void LeaveLobby(LoadBalancingClient c)
		{
			lock (gate)
			{
				inLobby.Remove(c);
			}
		}

		internal static void CreateRoom(LoadBalancingClient c, string name, RoomOptions o, string lobby)
		{
			ClientState before = c.State;
			c.State = ClientState.Joining;
			lock (gate)
			{
				if (Find(name) != null)
				{
					Fail(c, before, OperationCode.CreateGame, ErrorCode.GameIdAlreadyExists);
					return;
				}
				var r = new ServerRoom { Name = name, Lobby = lobby, IsOpen = o.IsOpen, IsVisible = o.IsVisible, MaxPlayers = o.MaxPlayers, Listed = o.CustomRoomPropertiesForLobby ?? new string[0] };
				r.Props.Merge(o.CustomRoomProperties);
				rooms.Add(r);
				AddActor(c, r, OperationCode.CreateGame);
			}
		}

		internal static void JoinRoom(LoadBalancingClient c, string name, byte opCode, Hashtable expected, byte expectedMax)
		{
			ClientState before = c.State;
			c.State = ClientState.Joining;
			lock (gate)
			{
				ServerRoom r;
				if (opCode == OperationCode.JoinRandomGame)
				{
					r = rooms.FirstOrDefault(x => x.Lobby == c.CurrentLobby.Name && x.IsOpen && x.IsVisible && !Full(x)
						&& (expectedMax == 0 || x.MaxPlayers == expectedMax)
						&& (expected == null || expected.All(e => x.Props.ContainsKey(e.Key) && Equals(x.Props[e.Key], e.Value))));
					if (r == null)
					{
						Fail(c, before, opCode, ErrorCode.NoRandomMatchFound);
						return;
					}
				}
				else
				{
					r = Find(name);
					int error = r == null ? ErrorCode.GameDoesNotExist : !r.IsOpen ? ErrorCode.GameClosed : Full(r) ? ErrorCode.GameFull : ErrorCode.Ok;
					if (error != ErrorCode.Ok)
					{
						Fail(c, before, opCode, error);
						return;
					}
				}
				AddActor(c, r, opCode);
			}
		}

		internal static void LeaveRoom(LoadBalancingClient c)
		{
			lock (gate)
			{
				Leave(c);
			}
		}

		internal static void RaiseEvent(LoadBalancingClient c, byte code, object content, RaiseEventOptions o)
		{
			lock (gate)
			{
				ServerRoom r = RoomOf(c);
				if (r == null)
				{
					return;
				}
				int sender = ActorOf(r, c);
				foreach (var pair in r.Actors)
				{
					bool to = o.TargetActors != null ? o.TargetActors.Contains(pair.Key)
						: o.Receivers == ReceiverGroup.All || (o.Receivers == ReceiverGroup.MasterClient ? pair.Key == r.Master : pair.Key != sender);
					if (to)
					{
						var target = pair.Value.Client;
						target.Post(() => target.Raise(code, sender, new Dictionary<byte, object> { { ParameterCode.CustomEventContent, content } }));
					}
				}
			}
		}

		// actorNr 0 sets room properties.
		internal static void SetProperties(LoadBalancingClient c, int actorNr, Hashtable props)
		{
			lock (gate)
			{
				ServerRoom r = RoomOf(c);
				if (r == null)
				{
					return;
				}
				ServerActor target = null;
				if (actorNr != 0 && !r.Actors.TryGetValue(actorNr, out target))
				{
					return;
				}
				(target == null ? r.Props : target.Props).Merge(props);
				var copy = new Hashtable();
				copy.Merge(props);
				int sender = ActorOf(r, c);
				foreach (var pair in r.Actors)
				{
					var other = pair.Value.Client;
					if (other == c)
					{
						continue;
					}
					other.Post(() =>
					{
						if (other.CurrentRoom == null || other.CurrentRoom.Name != r.Name)
						{
							return;
						}
						if (actorNr == 0)
						{
							other.CurrentRoom.CustomProperties.Merge(copy);
						}
						else if (other.CurrentRoom.GetPlayer(actorNr) != null)
						{
							other.CurrentRoom.GetPlayer(actorNr).CustomProperties.Merge(copy);
						}
						other.Raise(EventCode.PropertiesChanged, sender, new Dictionary<byte, object> { { ParameterCode.TargetActorNr, actorNr }, { ParameterCode.Properties, copy } });
					});
				}
				if (actorNr == 0)
				{
					UpdateLobby(r.Lobby);
				}
			}
		}

		internal static void SetRoomFlags(LoadBalancingClient c, string name, bool open, bool visible)
		{
			lock (gate)
			{
				ServerRoom r = c == null ? null : RoomOf(c);
				if (r == null || r.Name != name)
				{
					return;
				}
				r.IsOpen = open;
				r.IsVisible = visible;
				foreach (var pair in r.Actors)
				{
					var other = pair.Value.Client;
					if (other != c)
					{
						other.Post(() =>
						{
							if (other.CurrentRoom != null && other.CurrentRoom.Name == name)
							{
								other.CurrentRoom.isOpen = open;
								other.CurrentRoom.isVisible = visible;
							}
						});
					}
				}
				UpdateLobby(r.Lobby);
			}
		}

		static void AddActor(LoadBalancingClient c, ServerRoom r, byte opCode)
		{
			inLobby.Remove(c);
			int nr = r.NextActor++;
			var actor = new ServerActor { Client = c, Name = c.LocalPlayer.NickName, UserId = c.UserId };
			actor.Props.Merge(c.LocalPlayer.CustomProperties);
			r.Actors[nr] = actor;
			if (r.Master == 0)
			{
				r.Master = nr;
			}
			var snapshot = r.Copy();
			c.Post(() => c.EnterRoom(snapshot, nr, opCode));
			foreach (var pair in r.Actors)
			{
				var other = pair.Value.Client;
				if (other == c)
				{
					continue;
				}
				other.Post(() =>
				{
					if (other.CurrentRoom == null || other.CurrentRoom.Name != snapshot.Name)
					{
						return;
					}
					Player p = other.CreatePlayer(actor.Name, nr, false, snapshot.Actors[nr].Props);
					p.UserId = actor.UserId;
					p.RoomReference = other.CurrentRoom;
					other.CurrentRoom.Players[nr] = p;
					other.CurrentRoom.playerCount = other.CurrentRoom.Players.Count;
					other.Raise(EventCode.Join, nr, new Dictionary<byte, object> { { ParameterCode.ActorList, snapshot.Actors.Keys.ToArray() } });
				});
			}
			UpdateLobby(r.Lobby);
		}

		static void Leave(LoadBalancingClient c)
		{
			ServerRoom r = RoomOf(c);
			if (r == null)
			{
				return;
			}
			int nr = ActorOf(r, c);
			r.Actors.Remove(nr);
			if (r.Actors.Count == 0)
			{
				rooms.Remove(r);
			}
			else
			{
				if (r.Master == nr)
				{
					r.Master = r.Actors.Keys.First();
				}
				int master = r.Master;
				foreach (var pair in r.Actors)
				{
					var other = pair.Value.Client;
					other.Post(() =>
					{
						if (other.CurrentRoom == null || other.CurrentRoom.Name != r.Name)
						{
							return;
						}
						other.CurrentRoom.Players.Remove(nr);
						other.CurrentRoom.playerCount = other.CurrentRoom.Players.Count;
						other.CurrentRoom.MasterClientId = master;
						other.Raise(EventCode.Leave, nr, new Dictionary<byte, object> { { ParameterCode.MasterClientId, master } });
					});
				}
			}
			UpdateLobby(r.Lobby);
		}

		static void Fail(LoadBalancingClient c, ClientState before, byte opCode, int error)
		{
			c.Post(() =>
			{
				c.State = before;
				c.Respond(opCode, error);
			});
		}

		static ServerRoom Find(string name)
		{
			return rooms.FirstOrDefault(x => x.Name == name);
		}

		static ServerRoom RoomOf(LoadBalancingClient c)
		{
			return rooms.FirstOrDefault(x => x.Actors.Values.Any(a => a.Client == c));
		}

		static int ActorOf(ServerRoom r, LoadBalancingClient c)
		{
			return r.Actors.First(a => a.Value.Client == c).Key;
		}

		static bool Full(ServerRoom r)
		{
			return r.MaxPlayers != 0 && r.Actors.Count >= r.MaxPlayers;
		}

		// Visible rooms of a lobby, with only their lobby-listed properties.
		static Dictionary<string, RoomInfo> ListOf(string lobby)
		{
			var list = new Dictionary<string, RoomInfo>();
			foreach (ServerRoom r in rooms.Where(x => x.Lobby == lobby && x.IsVisible))
			{
				var listed = new Hashtable();
				foreach (string key in r.Listed)
				{
					if (r.Props.ContainsKey(key))
					{
						listed[key] = r.Props[key];
					}
				}
				list[r.Name] = new RoomInfo(r.Name, listed) { isOpen = r.IsOpen, isVisible = r.IsVisible, maxPlayers = r.MaxPlayers, playerCount = r.Actors.Count };
			}
			return list;
		}

		/// <summary>
		/// Each change sends every waiting client the whole list of the lobby as GameListUpdate at
		/// once, while Photon's updates carry only the rooms that changed.
		/// </summary>
		static void UpdateLobby(string lobby)
		{
			foreach (var pair in inLobby.Where(x => x.Value == lobby).ToList())
			{
				var list = ListOf(lobby);
				pair.Key.Post(() => DeliverList(pair.Key, list, EventCode.GameListUpdate));
			}
		}

		static void DeliverList(LoadBalancingClient c, Dictionary<string, RoomInfo> list, byte code)
		{
			if (c.State != ClientState.JoinedLobby)
			{
				return;
			}
			foreach (var old in c.RoomInfoList.Values)
			{
				old.removedFromList = !list.ContainsKey(old.Name);
			}
			c.RoomInfoList = list;
			var games = new Hashtable();
			foreach (var info in list.Values)
			{
				games[info.Name] = info.CustomProperties;
			}
			c.Raise(code, 0, new Dictionary<byte, object> { { ParameterCode.GameList, games } });
		}
	}
}
