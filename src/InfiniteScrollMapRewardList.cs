using System.Collections.Generic;
using System.Linq;

// The rewards found on the maps of a trial (tower) run, one row each.
public class InfiniteScrollMapRewardList : InfiniteScrollDataList<InfiniteScrollMapRewardListItem, Net.EventInfoData>
{
	public void Initialize(Dictionary<string, Net.EventInfoData> rewards)
	{
		SetDatas(rewards == null ? null : rewards.Values.ToList());
	}

	protected override void SetItem(InfiniteScrollMapRewardListItem item, Net.EventInfoData data)
	{
		item.SetData(data);
	}
}
