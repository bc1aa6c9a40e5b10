/*
 * Concrete list built from an InfiniteScrollDataList of menu entries. Initialize sorts the
 * entries, creates rows for the first viewCount of them and sizes the table. Each frame,
 * UpdateList checks the top visible row; when it changes, it creates any missing rows from one
 * above it onward. Entries whose romType does not match SystemConfig.isJapanRom are not shown.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class InfiniteScrollList : InfiniteScrollBase 
{
	[HideInInspector]
	public InfiniteScrollDataList list;
	public bool useInspectorSetting = true;

	private void OnEnable()
	{
		// Table dragging is disabled while the tutorial is open.
		table.SetMoving(!this.mpb.ed.isTutorialOpen);

		if (useInspectorSetting) {
			Initialize(list);
		}

		SetActiveScrollBar(true);
		ResetScrollPosition();
	}

	private void End()
	{
		SetActiveScrollBar(false);
	}

	public void Initialize(InfiniteScrollDataList _menuListItemDataList)
	{
		if (listItemPrefab == null) return;

		ResetListItems(true);

		max = _menuListItemDataList.datas.Count;
		// Sorts the caller's list in place by sortNo, then menuId.
		_menuListItemDataList.datas.Sort(new InfiniteScrollListItemData.Comparer());

		this.list = _menuListItemDataList;

		for (int i = 0; i < max; i ++) {
			if (i >= list.datas.Count) break;
			var menuDatas = list[i];
			if (i < table.viewCount) {
				SetItem(menuDatas, i);
			}
		}

		// Set before sizing, so table.totalHeight becomes the content height plus 50.
		offsetHeight = 50f;
		SetItemSizeParameter(max);
	}

	public override void Update()
	{
		base.Update();
		if (max < 1) return;

		UpdateList();
	}

	public override void UpdateList()
	{
		int _idPos = GetIdPos(false);
		if (beforeIdPos != _idPos) {
			beforeIdPos = _idPos;

			InfiniteScrollListItem[] rowItems = table.GetComponentsInChildren<InfiniteScrollListItem>();

			// If at least viewCount rows exist, it scans that many indexes; otherwise it scans the
			// whole list length. Starting one index above the top row covers a partly visible row.
			int _length = (table.viewCount <= rowItems.Length) ? rowItems.Length : list.datas.Count;
			for (int i = beforeIdPos - 1; i < beforeIdPos + _length; i ++) {

				if (i < 0) continue;
				if (i > max-1) continue;

				var menuDatas = list[i];

				bool _isChild = false;
				foreach (InfiniteScrollListItem _child in rowItems) {
					if (_child.listNo == i) {
						_isChild = true;
						break;
					}
				}

				if (_isChild) continue;
				this.SetItem(menuDatas, i);
			}

			// Replaces the size computed by SetItemSizeParameter with 125 per entry on each
			// position change, e.g. 12 entries give 1500.
			table.totalHeight = 125 * list.datas.Count;
		}
	}

	private void SetItem(InfiniteScrollListItemData _menu, int _listNo) 
	{
		if (listItemPrefab == null)	return;
		if (!CheckDataAvailable(_menu.romType)) return;

		GameObject rowObject = NGUITools.AddChild(table.gameObject, listItemPrefab);

		// With the default cell 100 and padding 8, listNo 3 is placed at -30 - 324 = -354.
		Vector3 v3Pos = new Vector3(0, -30 + (_listNo * -(this.cellHeight + this.cellPadiding)), 0);
		rowObject.transform.localPosition = v3Pos;
		rowObject.name = _listNo.ToString();

		InfiniteScrollListItem _item = rowObject.GetComponent<InfiniteScrollListItem>();
		if ((_item == null) || (_menu ==null)) {
			UnityEngine.Object.DestroyObject(rowObject);
		} else {
			_item.listNo = _listNo;
			_item.menu = _menu;
			_item.mParentTrans = table.transform;
			_item.manager = this.gameObject;
			_item.scrollList = this;
			_item.UpdateTableItem();

			_item.SetData(_menu.menuId, _menu.langId);
		}
	}

	/// <summary>
	/// JapanOnly entries show only when isJapanRom is set and GlobalOnly entries only when it is
	/// not; any other type always shows.
	/// </summary>
	private bool CheckDataAvailable(MenuListItemData.RomType romType)
	{
		switch (romType) {
		case MenuListItemData.RomType.JapanOnly:
			if (!SystemConfig.isJapanRom) {
				return false;
			}
			break;

		case MenuListItemData.RomType.GlobalOnly:
			if (SystemConfig.isJapanRom) {
				return false;
			}
			break;
		}
		return true;
	}
}
