// The player's requests to the server. They are sent through NetworkManager; this name is kept for the
// screens that alias it (CommonPageManager).
public static class UserRequest
{
}
