using System.Collections.Generic;

/// <summary>
/// The limited coin window: one row per limited coin on offer, with the player's stock and the stage it drops in.
/// </summary>
public class InfiniteScrollLimitedNekobaaList : InfiniteScrollDataList<InfiniteScrollLimitedNekobaaListItem, Net.JewelLimitedMasterData>
{
	public void Initialize(ManagerPageBase _mpb)
	{
		mpb = _mpb;
		List<Net.JewelLimitedMasterData> gems = new List<Net.JewelLimitedMasterData>();
		Net.StartUpData startUp = ed.nm.startUpData;
		foreach (uint id in ed.getReleaseGemLimitedOpenList)
		{
			foreach (Net.JewelLimitedMasterData gem in startUp.m_jewel_limited_open.Values)
			{
				if (gem.jewel_limited_id == id)
				{
					gems.Add(gem);
					break;
				}
			}
		}
		SetDatas(gems);
	}

	protected override void SetItem(InfiniteScrollLimitedNekobaaListItem item, Net.JewelLimitedMasterData data)
	{
		item.SetData(data);
	}
}
