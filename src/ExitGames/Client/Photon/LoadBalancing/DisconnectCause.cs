/*
 * Lists the reasons a load-balancing client can be disconnected, as int values from None at 0 to
 * CustomAuthenticationFailed at 10. Unlike several enums beside it, it has no byte base type.
 */
namespace ExitGames.Client.Photon.LoadBalancing
{
    public enum DisconnectCause
    {
        None,
        DisconnectByServerUserLimit,
        ExceptionOnConnect,
        DisconnectByServer,
        TimeoutDisconnect,
        Exception,
        InvalidAuthentication,
        MaxCcuReached,
        InvalidRegion,
        OperationNotAllowedInCurrentState,
        CustomAuthenticationFailed,
    }
}
