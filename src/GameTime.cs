using System;

/// <summary>
/// A clock; TimeUtility reads the game's time through one.
/// </summary>
public class GameTime
{
	public virtual DateTime GetNow()
	{
		return DateTime.Now;
	}
}
