using UnityEngine;

/// <summary>
/// Turns remote push notifications on or off with the push service (none is linked here: the request is logged).
/// </summary>
public class GrowthPushManager : SingleObject<GrowthPushManager>
{
	public void SetPushNotificationOn()
	{
		SetPushNotification(true);
	}

	public void SetPushNotificationOff()
	{
		SetPushNotification(false);
	}

	private void SetPushNotification(bool enabled)
	{
		Debug.Log("GrowthPush: push notification " + (enabled ? "on" : "off"));
	}
}
