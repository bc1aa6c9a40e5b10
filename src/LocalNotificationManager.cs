using System.Collections.Generic;
using LocalNotificationDefine;
using UnityEngine;

/// <summary>
/// Keeps the device's local notifications, one per category: registering a category replaces
/// its pending notification. Once the player's data is loaded it runs the reminder updaters
/// (PvP energy full, beginner shop offer) once a second.
/// </summary>
public class LocalNotificationManager : SingleObject<LocalNotificationManager>
{
	// The pending notifications by category (what the device would show, and when).
	public Dictionary<NotificationCategory, NotificationParams> notifications = new Dictionary<NotificationCategory, NotificationParams>();

	private List<BaseLocalNotificationUpdater> updaters;
	private float nextUpdateTime;

	public void RegisterNotification(NotificationParams param)
	{
		notifications[param.category] = new NotificationParams
		{
			category = param.category,
			dateTime = param.dateTime,
			title = param.title,
			message = param.message,
		};
	}

	public void UnregisterNotification(NotificationCategory category)
	{
		notifications.Remove(category);
	}

	private List<BaseLocalNotificationUpdater> Updaters
	{
		get
		{
			if (updaters == null)
			{
				updaters = new List<BaseLocalNotificationUpdater> { new PvPEnergyUpdater(), new ShopBeginnerLimitedTimeUpdater() };
			}
			return updaters;
		}
	}

	// Switches the reminders of a category (off removes the pending one).
	public void SetEnable(NotificationCategory category, bool isEnable)
	{
		foreach (BaseLocalNotificationUpdater updater in Updaters)
		{
			if (updater.Category == category)
			{
				updater.IsEnable = isEnable;
			}
		}
	}

	private void Update()
	{
		if (Time.realtimeSinceStartup < nextUpdateTime || !SingleObject<ExternalData>.instance.isPlayerStatusData)
		{
			return;
		}
		nextUpdateTime = Time.realtimeSinceStartup + 1f;
		foreach (BaseLocalNotificationUpdater updater in Updaters)
		{
			updater.Update();
		}
	}
}
