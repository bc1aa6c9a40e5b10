using System;
using UnityEngine;

/// <summary>
/// A past arena season of the record list: its name and period; the button opens that season's
/// ranking.
/// </summary>
public class InfiniteScrollRecordListListItem : InfiniteScrollDataListItem
{
	public UILabel nameLabel;
	public UILabel periodLabel;

	private Net.PvPLogData log;
	private Action<int> onClickRecord;

	public void SetData(Net.PvPLogData _log, Action<int> _onClickRecord)
	{
		log = _log;
		onClickRecord = _onClickRecord;
		ArenaData arena = ed.GetPvPData(_log.pvp_id);
		nameLabel.text = arena != null ? ed.GetLanguageData(arena.nameLangId) : string.Empty;
		periodLabel.text = _log.op_date.ToString("yyyy/MM/dd HH:mm") + " - " + _log.ed_date.ToString("yyyy/MM/dd HH:mm");
	}

	public void OnClickRecordButton()
	{
		if (onClickRecord != null)
		{
			onClickRecord((int)log.pvp_id);
		}
	}
}
