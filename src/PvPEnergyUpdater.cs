public class PvPEnergyUpdater : BaseLocalNotificationUpdater
{
	public PvPEnergyUpdater()
		: base(LocalNotificationDefine.NotificationCategory.PvPEnagyMax)
	{
		titleLangId = "common_name_808";
		messageLangId = "common_name_809";
		// Title and message are resolved once here and again only in ReloadLanguageString, so a
		// language change needs that call.
		notificationParams.title = ed.GetLanguageData(titleLangId);
		notificationParams.message = ed.GetLanguageData(messageLangId);
		base.IsEnable = ed.userInfo.isLocalPush;
	}

	/// <summary>
	/// The value lives in ed.userInfo.isLocalPush rather than the base field. The setter goes
	/// through the base so disabling still unregisters.
	/// </summary>
	public override bool IsEnable
	{
		get
		{
			return ed.userInfo.isLocalPush;
		}
		set
		{
			base.IsEnable = value;
			ed.userInfo.isLocalPush = base.IsEnable;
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
		// Missing points out of 3. Zero means energy is full, so the reminder is removed.
		uint missingPoints = 3 - ed.getPvPStamina;
		if (missingPoints <= 0 || ed.getOpenPvPId < 1)
		{
			lnm.UnregisterNotification(notificationParams.category);
			return;
		}
		int secondsToNextPoint = ed.userInfo.UpdatePvPEnergy();
		int recoverySeconds = (int)ed.userInfo.playerData.u_status.pvp_energy_recovery_time;
		// The first point comes after secondsToNextPoint seconds, and each further missing point adds
		// one recovery period. For example, missingPoints=2, secondsToNextPoint=120 and
		// recoverySeconds=600 give 720 seconds. The product is computed in long before narrowing to int.
		int seconds = secondsToNextPoint + (int)((long)(missingPoints - 1) * recoverySeconds);
		notificationParams.dateTime = TimeUtility.GetNow().AddSeconds(seconds);
		lnm.RegisterNotification(notificationParams);
	}

	public override void ReloadLanguageString()
	{
		base.ReloadLanguageString();
		notificationParams.title = ed.GetLanguageData(titleLangId);
		notificationParams.message = ed.GetLanguageData(messageLangId);
	}
}
