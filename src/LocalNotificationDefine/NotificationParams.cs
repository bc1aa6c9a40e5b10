using System;

namespace LocalNotificationDefine
{
	/// <summary>
	/// One local notification: its category, when it fires and what it says.
	/// </summary>
	public class NotificationParams
	{
		public NotificationCategory category = NotificationCategory.None;
		public DateTime dateTime;
		public string title = string.Empty;
		public string message = string.Empty;
	}
}
