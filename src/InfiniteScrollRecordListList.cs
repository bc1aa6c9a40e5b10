using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The arena's past seasons, newest first; a row's button hands its season id to the callback.
/// </summary>
public class InfiniteScrollRecordListList : InfiniteScrollDataList<InfiniteScrollRecordListListItem, Net.PvPLogData>
{
	private Action<int> onClickRecord;

	public void Initialize(Dictionary<string, Net.PvPLogData> _logs, Action<int> _onClickRecord)
	{
		onClickRecord = _onClickRecord;
		SetDatas(_logs.Values.OrderByDescending(l => l.pvp_id).ToList());
	}

	protected override void SetItem(InfiniteScrollRecordListListItem item, Net.PvPLogData data)
	{
		item.SetData(data, onClickRecord);
	}
}
