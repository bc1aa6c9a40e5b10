namespace ExitGames.Client.Photon.LoadBalancing
{
    /// <summary>
    /// Byte-backed with explicit values, so members keep their numbers if reordered.
    /// </summary>
    public enum JoinMode : byte
    {
        /// <summary>Used for matchmaking and requires that the room does not exist yet.</summary>
        Default = 0,
        /// <summary>Used when a room of a game will be created on demand. Similar to Join but creates room on first join.</summary>
        CreateIfNotExists = 1,
        /// <summary>Used to rejoin an existing room from which the player had left recently.</summary>
        Rejoin = 2,
    }
}
