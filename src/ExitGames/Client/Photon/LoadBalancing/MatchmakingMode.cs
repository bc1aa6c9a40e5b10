namespace ExitGames.Client.Photon.LoadBalancing
{
    /// <summary>Options to define how Matchmaking behaves.</summary>
    public enum MatchmakingMode : byte
    {
        /// <summary>Fills up rooms (oldest first) to get players together as fast as possible. Default.</summary>
        /// <remarks>Makes more sense with MaxPlayers > 0 and games that can only start with more players.</remarks>
        FillRoom = 0,

        /// <summary>Distributes players across available rooms sequentially but takes filter into account. Without filter, rooms get players evenly distributed.</summary>
        SerialMatching = 1,

        /// <summary>Joins a (fully) random room. Expected MaxPlayers field to be filled.</summary>
        /// <remarks>No room-list is sent to the client.</remarks>
        RandomMatching = 2
    }
}
