// The player's rank: its level information and the check for the highest rank. The values come with the
// player's status (u_status.player_rank, exp); these names are kept for the screens that alias them.
public static class UserRankData
{
	public class UserLevelInfo
	{
	}

	public class UserLevelMaxCheck
	{
	}
}
