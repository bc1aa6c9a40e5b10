using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The shop's menu list, in sort order; the limited coin shop is listed only while it is open.
/// </summary>
public class InfiniteScrollShopMenuList : InfiniteScrollDataList<InfiniteScrollShopMenuListItem, InfiniteScrollShopMenuListItem.Menu>
{
	public void Initialize(List<MenuListItemData> _menus, bool _isExistLimitedShop)
	{
		List<InfiniteScrollShopMenuListItem.Menu> rows = new List<InfiniteScrollShopMenuListItem.Menu>();
		foreach (MenuListItemData menu in (_menus ?? new List<MenuListItemData>()).OrderBy(m => m.sortNo))
		{
			if (menu.menuId == (int)UIManager.ShopMenuType.LimitedCoinShop && !_isExistLimitedShop)
			{
				continue;
			}
			rows.Add(new InfiniteScrollShopMenuListItem.Menu(rows.Count, menu));
		}
		SetDatas(rows);
	}

	protected override void SetItem(InfiniteScrollShopMenuListItem item, InfiniteScrollShopMenuListItem.Menu data)
	{
		item.SetData(data);
	}
}
