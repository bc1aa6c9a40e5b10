/*
 * Each redraw writes IsState into the user's push flag and switches GrowthPushManager
 * notifications on or off to match.
 */
using UnityEngine;

public class PushNoficationSettingSliderButton : SliderButton
{
	public override void SetButtonBg()
	{
		base.SetButtonBg();

		this.ed.userInfo.isPush = this.IsState;

		if (this.ed.userInfo.isPush) {
			SingleObject<GrowthPushManager>.instance.SetPushNotificationOn();
		} else {
			SingleObject<GrowthPushManager>.instance.SetPushNotificationOff();
		}
	}
}
