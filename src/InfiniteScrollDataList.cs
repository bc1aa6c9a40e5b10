using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An endless list with one data entry per row: only table.viewCount row objects exist; as the list
/// scrolls each row is moved to the entry now in view and handed that entry.
/// </summary>
public abstract class InfiniteScrollDataList<TItem, TData> : InfiniteScrollBase
	where TItem : InfiniteScrollItemBase
	where TData : class
{
	protected List<TData> datas = new List<TData>();
	protected List<TItem> items = new List<TItem>();

	/// <summary>
	/// Rebuilds the rows for a new set of entries and scrolls back to the top.
	/// </summary>
	protected void SetDatas(List<TData> _datas)
	{
		ResetListItems(false);
		table.MovePosition(0f);
		datas = _datas ?? new List<TData>();
		max = datas.Count;
		items = new List<TItem>();
		for (int i = 0; i < max && i < table.viewCount; i++)
		{
			GameObject child = NGUITools.AddChild(table.gameObject, listItemPrefab);
			child.name = i.ToString();
			child.transform.localPosition = new Vector3(0f, i * -(cellHeight + cellPadiding), 0f);
			TItem item = child.GetComponent<TItem>() ?? child.AddComponent<TItem>();
			child.SetActive(false);
			items.Add(item);
		}
		UpdateList();
		table.mDeltaScrollY = 0f;
		SetItemSizeParameter(max);
	}

	public override void Update()
	{
		base.Update();
		if (max > 0)
		{
			UpdateList();
		}
	}

	public override void UpdateList()
	{
		int pos = GetIdPos();
		if (beforeIdPos == pos || items.Count == 0)
		{
			return;
		}
		beforeIdPos = pos;
		for (int i = pos; i < pos + items.Count && i < max; i++)
		{
			TItem item = items[i % items.Count];
			if (item.listNo != i)
			{
				item.transform.localPosition = new Vector3(0f, i * -(cellHeight + cellPadiding), 0f);
				item.gameObject.name = i.ToString();
				item.listNo = i;
				item.mParentTrans = table.transform;
				item.manager = gameObject;
				SetItem(item, datas[i]);
			}
			if (!item.gameObject.activeSelf)
			{
				item.gameObject.SetActive(true);
			}
		}
		base.UpdateList();
	}

	/// <summary>
	/// Hands a row its entry.
	/// </summary>
	protected abstract void SetItem(TItem item, TData data);
}

/// <summary>
/// A row of an InfiniteScrollDataList: hides itself once scrolled out of the band the list keeps alive.
/// </summary>
public class InfiniteScrollDataListItem : InfiniteScrollItemBase
{
	public override void Awake()
	{
		base.Awake();
		// Bound to no entry yet.
		listNo = -1;
	}

	public override void Update()
	{
		if (mParentTrans == null)
		{
			return;
		}
		if (scroller == null)
		{
			scroller = mParentTrans.GetComponent<EndlessScroller>();
		}
		Vector3 pos = mParentTrans.localPosition + mTrans.localPosition;
		if (pos.y > scroller.cellHeight * 2f || pos.y < scroller.cellHeight * -scroller.viewCount)
		{
			gameObject.SetActive(false);
		}
	}
}
