using System;

/// <summary>
/// Platform features: the store review request and the platform's asset folder name.
/// </summary>
public static class DeviceOptions
{
	/// <summary>
	/// Asks the platform to show its own review prompt. Where there is none (this build), the
	/// game's own review dialog (ignoreRequestReview) is shown instead; next runs when the
	/// platform prompt is done.
	/// </summary>
	public static void OpenRequestReview(bool isJapanRom, Action ignoreRequestReview, Action next)
	{
		if (ignoreRequestReview != null)
		{
			ignoreRequestReview();
		}
		else if (next != null)
		{
			next();
		}
	}

	public static string GetPlatformDir()
	{
		return "Android";
	}
}
