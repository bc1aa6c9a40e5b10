using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The gacha top's banner strip: one banner per gacha in the list, itemSize apart; the banner of the
/// gacha centred in the list gets its frame and is brought into view.
/// </summary>
public class GashaBannerRollListAdviser : RollListAdviser
{
	[HideInInspector]
	public List<BannerGashaBase> banners = new List<BannerGashaBase>();

	private int selectedIndex = -1;

	public void SelectGashaBanner(int _index)
	{
		max = banners.Count;
		if (_index == selectedIndex || _index < 0 || _index >= banners.Count)
		{
			return;
		}
		selectedIndex = _index;
		for (int i = 0; i < banners.Count; i++)
		{
			banners[i].SetGashaBannerFrame(i == _index);
		}
		if (!isCenterItem(_index))
		{
			SetCenterChild(_index);
		}
	}

	public bool isCenterItem(int _index)
	{
		return target == _index;
	}

	/// <summary>
	/// Removes the banners, for a rebuild.
	/// </summary>
	public void ResetListItems()
	{
		foreach (BannerGashaBase banner in banners)
		{
			if (banner != null)
			{
				Destroy(banner.gameObject);
			}
		}
		banners.Clear();
		selectedIndex = -1;
	}
}
