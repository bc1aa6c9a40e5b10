/*
 * Friend states; None (0) and Null (3) are separate values and do not stand for each other.
 */
namespace Net
{
	public enum FriendStatus
	{
		None,
		Friend,
		Accept_Friend,
		Null,
		Not_Friend,
	}
}
