using System;
using System.Collections.Generic;

/// <summary>
/// The present box: one row per gift the player holds; a row's receive button takes that gift.
/// </summary>
public class InfiniteScrollPresentBoxList : InfiniteScrollDataList<InfiniteScrollPresentBoxListItem, Net.BoxData>
{
	private Action<Net.BoxData> onReceive;

	public void Initialize(List<Net.BoxData> _boxes, Action<Net.BoxData> _onReceive)
	{
		onReceive = _onReceive;
		SetDatas(_boxes);
	}

	protected override void SetItem(InfiniteScrollPresentBoxListItem item, Net.BoxData data)
	{
		item.SetData(data, () => onReceive(data));
	}
}
