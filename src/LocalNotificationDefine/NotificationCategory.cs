/*
 * Categories for local notifications; None is -1 and 0 is unused.
 */
namespace LocalNotificationDefine
{
	public enum NotificationCategory
	{
		None = -1,
		PvPEnagyMax = 1,
		ShopBeginnerLimitedTime,
		/// <summary>
		/// Num is 3, one past the last real category.
		/// </summary>
		Num,
	}
}
