using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The title screen's banner strip: one BannerTitleBase per downloaded title banner, in their sort
/// order, itemSize apart; the banners shrink as they leave the centre.
/// </summary>
public class TitleBannerRollListAdviser : RollListAdviser
{
	public GameObject bannerPrefab;

	public override void Start()
	{
		base.Start();
		NetworkManager nm = SingleObject<NetworkManager>.instance;
		if (nm.startUpData == null)
		{
			return;
		}
		List<Net.BannerData> list = nm.startUpData.m_banner.Values
			.Where(b => b.banner_division == (int)GameConfig.BannerType.Title && ed.banners.IsCache((uint)b.banner_id))
			.OrderBy(b => b.sort_no).ToList();
		for (int i = 0; i < list.Count; i++)
		{
			BannerTitleBase banner = ResourceManager.CreateObject<BannerTitleBase>(bannerPrefab, scrollView, new Vector3(i * itemSize, 0f), Vector3.one);
			banner.Initialize(this, list[i], i);
			banner.SetRate(list.Count);
		}
		max = list.Count;
	}
}
