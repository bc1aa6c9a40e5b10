/*
 * Lists the four ways of entering a room, valued 0 to 3 in order, with an int base type.
 */
namespace ExitGames.Client.Photon.LoadBalancing
{
    public enum JoinType
    {
        CreateRoom,
        JoinRoom,
        JoinRandomRoom,
        JoinOrCreateRoom,
    }
}
