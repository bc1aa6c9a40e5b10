using System;

/// <summary>
/// The game's clock (server time: the device clock plus the offset the server reported) and date
/// texts.
/// </summary>
public static class TimeUtility
{
	// The clock that GetNow reads; tests may swap it.
	public static GameTime gameTime = new DeviceTime();
	// Server time minus device time, set from the server's answers.
	public static TimeSpan serverOffset = TimeSpan.Zero;
	// The server's time zone (UTC+9); dates from the server are in it.
	private static readonly TimeSpan serverZone = TimeSpan.FromHours(9);

	public static DateTime GetNow()
	{
		return gameTime.GetNow() + serverOffset;
	}

	// A server date shown in the device's time zone.
	public static DateTime CalcTimeDifference(DateTime serverDate)
	{
		return serverDate - serverZone + TimeZoneInfo.Local.GetUtcOffset(serverDate);
	}

	// "M/d HH:mm" style: month, day and time words from the language table.
	public static string GetFixDate(DateTime date, string monthText, string dayText, string timeText)
	{
		DateTime local = CalcTimeDifference(date);
		return string.Format("{0}{1}{2}{3} {4:HH:mm}{5}", local.Month, monthText, local.Day, dayText, local, timeText);
	}

	// How long ago the date was: a week or more, whole days, whole hours, else minutes (at least one).
	public static string GetDifferenceDate(DateTime date, string dayMoreBeforeText, string pastDayText, string pastTimeText, string minuteText)
	{
		TimeSpan past = (GetNow() - date).Duration();
		if (past.TotalDays >= 7d)
		{
			return string.Format(dayMoreBeforeText, 7);
		}
		if (past.TotalDays >= 1d)
		{
			return string.Format(pastDayText, (int)past.TotalDays);
		}
		if (past.TotalHours >= 1d)
		{
			return string.Format(pastTimeText, (int)past.TotalHours);
		}
		return string.Format(minuteText, Math.Max(1, (int)past.TotalMinutes));
	}
}
