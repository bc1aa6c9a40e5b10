/*
 * Holds one candidate reminder: when it fires, plus the language ids for its title and message,
 * which are resolved later.
 */
using System;

public class LocalNotificationData
{
	public DateTime notificationTime;

	public string titleLangId;

	public string messageLangId;

	public LocalNotificationData()
	{
		notificationTime = DateTime.Parse("0001/01/01 00:00:00");
		titleLangId = string.Empty;
		messageLangId = string.Empty;
	}

	public LocalNotificationData(DateTime _notificationTime, string _titleLangId, string _messageLangId)
	{
		notificationTime = _notificationTime;
		titleLangId = _titleLangId;
		messageLangId = _messageLangId;
	}
}
