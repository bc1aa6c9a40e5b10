/*
 * Supplies GameTime with the device's local clock through DateTime.Now.
 */
using System;

public class DeviceTime : GameTime
{
	public override DateTime GetNow()
	{
		return DateTime.Now;
	}
}
