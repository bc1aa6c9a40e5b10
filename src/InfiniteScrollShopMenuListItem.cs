using System;
using UnityEngine;

/// <summary>
/// A row of the shop menu: the menu's name and icon (with its campaign and badge); a tap opens that
/// shop, unless it has nothing on sale.
/// </summary>
public class InfiniteScrollShopMenuListItem : InfiniteScrollDataListItem
{
	public GameObject menuItemPrefab;

	private ShopMenuListItem menuItem;
	private bool isEnabled;

	[NonSerialized]
	public Menu menu;

	public override void Awake()
	{
		base.Awake();
		menuItem = menuItemPrefab.Instantiate<ShopMenuListItem>(transform);
	}

	public void SetData(Menu _menu)
	{
		menu = _menu;
		isEnabled = menuItem.SetData(menu);
	}

	public void OnClickMenu()
	{
		if (menu == null || !isEnabled)
		{
			return;
		}
		SingleObject<UIManager>.instance.OnClickSelectShopMenu(menu.itemData.menuId);
	}

	[Serializable]
	public class Menu
	{
		public int listNo;
		public MenuListItemData itemData;

		public Menu(int listNo, MenuListItemData itemData)
		{
			this.listNo = listNo;
			this.itemData = itemData;
		}
	}
}
