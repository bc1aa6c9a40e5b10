namespace ExitGames.Client.Photon.LoadBalancing
{
    /// <summary>
    /// Value 1 is skipped: SqlLobby is 2 and AsyncRandomLobby is 3, so don't treat these as a dense
    /// index. Casting a received byte such as 1 still yields an enum value that matches no member.
    /// </summary>
    public enum LobbyType : byte
    {
        /// <summary>This lobby is used unless another is defined by game or JoinRandom. The current room-list will be sent (if you enable receiving it).</summary>
        Default = 0,

        /// <summary>This lobby is used to filter matches by SQL-like "where" clauses. Works only with games that were created with a custom property list.</summary>
        SqlLobby = 2,

        /// <summary>
        /// This lobby type lists rooms like Default but does not send a room-list! This kind of lobby isn't for race conditions on join.
        /// </summary>
        /// <remarks>
        /// This type of lobby can be used to makeAsynchronous matchmaking (with join of random rooms) more efficient.
        /// Rooms are not technically in a lobby (making this a pseudo-lobby). You can join randomly or use
        /// CreateRoom, without "havinig sent a lobby join".
        ///
        /// Imagine this case for clarification: "As soon as you have an update for a room, send this update and don't worry about duplicates."
        /// Rather than a) needing a look-up for the last known state of a room and then merge updated values or
        /// b) downloading a complete room-list when you join, you just send an update and this lobby will find
        /// the latest room state by merging internally. This greatly reduces the traffic for room-updates and
        /// filtering by properties happens on the server.
        /// </remarks>
        AsyncRandomLobby = 3
    }
}
