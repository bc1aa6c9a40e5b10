/// <summary>
/// Base class for updaters that each handle one notification category. The constructor puts the
/// category into a new NotificationParams. Subclasses fill in the title, message and time, then
/// pass them to the LocalNotificationManager singleton, and ReloadLanguageString lets them refresh
/// the text. Both singletons are looked up through SingleObject each time they are accessed.
/// </summary>
public abstract class BaseLocalNotificationUpdater
{
	protected LocalNotificationDefine.NotificationParams notificationParams;
	private bool isEnable = true;

	protected string titleLangId = string.Empty;

	protected string messageLangId = string.Empty;

	public BaseLocalNotificationUpdater(LocalNotificationDefine.NotificationCategory _category)
	{
		notificationParams = new LocalNotificationDefine.NotificationParams();
		notificationParams.category = _category;
	}

	public virtual bool IsEnable
	{
		get
		{
			return isEnable;
		}
		set
		{
			// Disabling cancels this category's registered notification at once. Enabling only
			// sets the flag and leaves any new registration to subclasses.
			if (!value)
			{
				lnm.UnregisterNotification(notificationParams.category);
			}
			isEnable = value;
		}
	}

	public string TitleLangId
	{
		get
		{
			return titleLangId;
		}
	}

	public string MessageLangId
	{
		get
		{
			return messageLangId;
		}
	}

	protected ExternalData ed
	{
		get
		{
			return SingleObject<ExternalData>.instance;
		}
	}

	protected LocalNotificationManager lnm
	{
		get
		{
			return SingleObject<LocalNotificationManager>.instance;
		}
	}

	public LocalNotificationDefine.NotificationCategory Category
	{
		get
		{
			return notificationParams.category;
		}
	}

	public virtual void Update()
	{
	}

	public virtual void ReloadLanguageString()
	{
	}
}
