using System.Collections.Generic;

/// <summary>
/// The home screen's banner strip: one BannerHomeBase per home banner, itemSize apart.
/// </summary>
public class HomeBannerRollListAdviser : RollListAdviser
{
	[UnityEngine.HideInInspector]
	public List<BannerHomeBase> banners = new List<BannerHomeBase>();
}
