// A player of a multi room: the Photon player with the game's parameters (its team or guest data as JSON)
// and the sync key the other side last asked it for.
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;

namespace ExitGames.Client.MultiplayCode
{
	public class MultiplayPlayer : Player
	{
		// Where the player is in the connection, in order.
		public enum ActionStateCode
		{
			Disconnect,
			Connecting,
			Connected,
			InLobby,
			Entering,
			Entered,
			Prepare,
			LookingFor,
			RoomJoinNg,
		}

		public const string ParamsKey = "pj";

		// The last sync request another player made of this one ("Rph", "Rpg", "Rpr", "Bst"); empty when cleared.
		public string SyncKey = string.Empty;
		public ActionStateCode SyncState;

		public MultiplayPlayer(string nickName, int actorID, bool isLocal, Hashtable actorProperties) : base(nickName, actorID, isLocal, actorProperties)
		{
		}

		public string Name { get { return NickName; } }

		public string ParamsJson { get { return CustomProperties[ParamsKey] as string; } }
	}
}
