using System;

/// <summary>
/// Fetches what a transition needs before it goes on; the callback runs once everything is there.
/// </summary>
public static class OnDemandManager
{
	public enum OnDemandType
	{
		ToLeagueMatching,
	}

	public static void OnDemand(OnDemandType type, Action finished)
	{
		switch (type)
		{
		case OnDemandType.ToLeagueMatching:
			// The matching effect shows the league banners.
			SingleObject<SystemOnDemand>.instance.DownloadBanner(finished, GameConfig.BannerType.League);
			break;
		default:
			finished?.Invoke();
			break;
		}
	}
}
