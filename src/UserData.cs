// The player's own data on the client. The data itself lives in ExternalData.UserInfo (playerData from the
// server, the local settings); this name is kept for the screens that alias it (CommonPageManager).
public static class UserData
{
}
