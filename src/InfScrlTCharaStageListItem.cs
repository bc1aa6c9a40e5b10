using System;
using UnityEngine;

/// <summary>
/// A row of a bonus character's stage list: where the bonus counts and until when.
/// </summary>
public class InfScrlTCharaStageListItem : InfiniteScrollDataListItem
{
	public GameObject listItemPrefab;

	private TCharaStageListItem listItem;

	[NonSerialized]
	public TCharaStageListItemData itemData;

	public override void Awake()
	{
		base.Awake();
		listItem = listItemPrefab.Instantiate<TCharaStageListItem>(transform);
	}

	public void SetItem(TCharaStageListItemData _itemData)
	{
		itemData = _itemData;
		listItem.SetItem(itemData);
	}

	[Serializable]
	public class TCharaStageListItemData
	{
		public int listNo;
		public ExternalData.TokkouStageInChara tokkouStage;

		public TCharaStageListItemData(int listNo, ExternalData.TokkouStageInChara _tokkouStage)
		{
			this.listNo = listNo;
			tokkouStage = _tokkouStage;
		}
	}
}
