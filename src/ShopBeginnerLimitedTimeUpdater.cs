/*
 * Schedules a reminder while rookie products are still on offer after the tutorial. Update returns
 * early without player status data, when disabled, or while a tutorial plays. It cancels the
 * category when the rookie product count is below 1 or when both fixed reminders, one day and two
 * and a half days after the tutorial ends, have passed. Otherwise it registers the earliest
 * reminder not yet due, with that reminder's title and message.
 */
using System;
using System.Collections.Generic;

public class ShopBeginnerLimitedTimeUpdater : BaseLocalNotificationUpdater
{
	/// <summary>
	/// This flag is separate from the private base one. The setter repeats the base behaviour of
	/// cancelling the category when disabled.
	/// </summary>
	private bool isEnable = true;

	public ShopBeginnerLimitedTimeUpdater()
		: base(LocalNotificationDefine.NotificationCategory.ShopBeginnerLimitedTime)
	{
	}

	public override bool IsEnable
	{
		get
		{
			return isEnable;
		}
		set
		{
			if (!value)
			{
				lnm.UnregisterNotification(notificationParams.category);
			}
			isEnable = value;
		}
	}

	public override void Update()
	{
		base.Update();
		if (!ed.isPlayerStatusData)
		{
			return;
		}
		if (!IsEnable)
		{
			return;
		}
		if (SingleObject<SceneManager>.instance.getNowPlayTutorialData != null)
		{
			return;
		}
		DateTime tutorial_end_date = ed.userInfo.playerData.tutorial_end_date;
		if (ed.getProductRookieCount < 1)
		{
			lnm.UnregisterNotification(notificationParams.category);
			return;
		}
		DateTime now = TimeUtility.GetNow();
		List<LocalNotificationData> reminders = new List<LocalNotificationData>();
		reminders.Add(new LocalNotificationData(GetNotificationTime(tutorial_end_date, new TimeSpan(1, 0, 0, 0)), "common_name_839", "common_name_840"));
		reminders.Add(new LocalNotificationData(GetNotificationTime(tutorial_end_date, new TimeSpan(2, 12, 0, 0)), "common_name_839", "common_name_841"));
		// The second reminder is the later one, so if it is already past, neither can fire and the
		// pending notification is cancelled.
		if (reminders[reminders.Count - 1].notificationTime < now)
		{
			lnm.UnregisterNotification(notificationParams.category);
			return;
		}
		LocalNotificationData localNotificationData = new LocalNotificationData();
		bool isFound = false;
		// Picks the earliest reminder at or after the current time. Example: the tutorial ended at
		// 12:00 on day 0, so the reminders fall at 12:00 on day 1 and 00:00 on day 3. At 18:00 on
		// day 1 only the second qualifies, so common_name_841 is scheduled.
		for (int i = 0; i < reminders.Count; i++)
		{
			if (reminders[i].notificationTime >= TimeUtility.GetNow())
			{
				localNotificationData = reminders[i];
				for (int j = 0; j < reminders.Count; j++)
				{
					if (localNotificationData.notificationTime > reminders[j].notificationTime && reminders[j].notificationTime > TimeUtility.GetNow())
					{
						localNotificationData = reminders[j];
					}
				}
				isFound = true;
			}
		}
		// This is reached only if the clock moves past the last reminder between the check above
		// and the loop, because each comparison reads the time again.
		if (!isFound)
		{
			return;
		}
		notificationParams.dateTime = localNotificationData.notificationTime;
		notificationParams.title = ed.GetLanguageData(localNotificationData.titleLangId);
		notificationParams.message = ed.GetLanguageData(localNotificationData.messageLangId);
		lnm.RegisterNotification(notificationParams);
	}

	public override void ReloadLanguageString()
	{
		base.ReloadLanguageString();
		notificationParams.title = ed.GetLanguageData(titleLangId);
		notificationParams.message = ed.GetLanguageData(messageLangId);
	}

	/// <summary>
	/// Adds the offset to the base time. DateTime addition throws if the sum falls outside the
	/// representable range.
	/// </summary>
	public DateTime GetNotificationTime(DateTime baseTime, TimeSpan plusTime)
	{
		DateTime result = default(DateTime);
		result = baseTime + plusTime;
		return result;
	}
}
