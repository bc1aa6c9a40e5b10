using System;

/// <summary>
/// Downloads, when a screen asks for them, the banner kinds that are not fetched at boot.
/// </summary>
public class SystemOnDemand : SingleObject<SystemOnDemand>
{
	public void DownloadBanner(Action finished, params GameConfig.BannerType[] types)
	{
		BannerDownloader downloader = SingleObject<BannerDownloader>.instance;
		downloader.LoadHomeBanners(finished, () => downloader.RetryDownload(1f), types);
	}
}
