// The game's Photon client: a LoadBalancing client that keeps the room list it got, why it last left a room,
// the sync requests between the players and the data they send each other.
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;

namespace ExitGames.Client.MultiplayCode
{
	public class MultiplayClient : LoadBalancingClient
	{
		public enum LeaveCause
		{
			None,
			MySelf,
			Deleted,
			Kicked,
			Full,
			WrongPass,
			NotExist,
		}

		// Event codes of the game's messages.
		public const byte SyncEvent = 1, DataEvent = 2, BattleEvent = 3, KickEvent = 4;

		public bool gotRoomList;
		public LeaveCause lastLeaveCause;
		public int RetryCount;
		public uint randomSeed;
		// Messages from the other players: (event code, content), oldest first.
		public readonly Queue<KeyValuePair<byte, object>> received = new Queue<KeyValuePair<byte, object>>();
		// Called with the actor number of a player who left the room.
		public Action<int> onPlayerLeft;

		// The client is served each frame while connected.
		public bool IsUpdateThreadActive { get { return IsConnected; } }

		public MultiplayPlayer LocalMultiplayPlayer { get { return (MultiplayPlayer)LocalPlayer; } }

		protected override Player CreatePlayer(string actorName, int actorNumber, bool isLocal, Hashtable actorProperties)
		{
			return new MultiplayPlayer(actorName, actorNumber, isLocal, actorProperties);
		}

		// Asks the other players to sync: their local player gets the key and state.
		public void SetRequestSyncSingle(string key, MultiplayPlayer.ActionStateCode state)
		{
			var content = new Hashtable();
			content["k"] = key;
			content["s"] = (int)state;
			OpRaiseEvent(SyncEvent, content, true, RaiseEventOptions.Default);
		}

		public override void OnOperationResponse(OperationResponse response)
		{
			if (response.ReturnCode != ErrorCode.Ok && (response.OperationCode == OperationCode.JoinGame || response.OperationCode == OperationCode.JoinRandomGame))
			{
				lastLeaveCause = response.ReturnCode == ErrorCode.GameFull ? LeaveCause.Full : response.ReturnCode == ErrorCode.GameClosed ? LeaveCause.Deleted : LeaveCause.NotExist;
			}
			if (response.OperationCode == OperationCode.Leave && lastLeaveCause != LeaveCause.Kicked)
			{
				lastLeaveCause = LeaveCause.MySelf;
			}
			if (response.ReturnCode == ErrorCode.Ok && (response.OperationCode == OperationCode.JoinGame || response.OperationCode == OperationCode.JoinRandomGame || response.OperationCode == OperationCode.CreateGame))
			{
				lastLeaveCause = LeaveCause.None;
			}
			base.OnOperationResponse(response);
		}

		public override void OnEvent(EventData e)
		{
			switch (e.Code)
			{
			case EventCode.GameList:
			case EventCode.GameListUpdate:
				gotRoomList = true;
				break;
			case EventCode.Leave:
				if (onPlayerLeft != null)
				{
					onPlayerLeft((int)e[ParameterCode.ActorNr]);
				}
				break;
			case SyncEvent:
				var sync = (Hashtable)e[ParameterCode.CustomEventContent];
				LocalMultiplayPlayer.SyncKey = (string)sync["k"];
				LocalMultiplayPlayer.SyncState = (MultiplayPlayer.ActionStateCode)(int)sync["s"];
				break;
			case KickEvent:
				lastLeaveCause = LeaveCause.Kicked;
				OpLeaveRoom();
				break;
			case DataEvent:
			case BattleEvent:
				received.Enqueue(new KeyValuePair<byte, object>(e.Code, e[ParameterCode.CustomEventContent]));
				break;
			}
			base.OnEvent(e);
		}
	}
}
