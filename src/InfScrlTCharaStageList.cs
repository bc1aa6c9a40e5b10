/*
 * Turns a bonus character's stage entries into numbered rows and hands them to SetDatas; the
 * endless list base then binds each visible row object to its entry through SetItem as the list
 * scrolls.
 */
using System.Collections.Generic;

/// <summary>
/// The stages where a bonus character's bonus counts, one row each.
/// </summary>
public class InfScrlTCharaStageList : InfiniteScrollDataList<InfScrlTCharaStageListItem, InfScrlTCharaStageListItem.TCharaStageListItemData>
{
	public void Initialize(List<ExternalData.TokkouStageInChara> _tokkouStages)
	{
		List<InfScrlTCharaStageListItem.TCharaStageListItemData> rows = new List<InfScrlTCharaStageListItem.TCharaStageListItemData>();
		if (_tokkouStages != null)
		{
			foreach (ExternalData.TokkouStageInChara stage in _tokkouStages)
			{
				if (stage != null)
				{
					// Null stages are skipped before numbering, so listNo stays the row's place in
					// rows: stages [A, null, B] give rows 0 and 1.
					rows.Add(new InfScrlTCharaStageListItem.TCharaStageListItemData(rows.Count, stage));
				}
			}
		}
		SetDatas(rows);
	}

	protected override void SetItem(InfScrlTCharaStageListItem item, InfScrlTCharaStageListItem.TCharaStageListItemData data)
	{
		item.SetItem(data);
	}
}
