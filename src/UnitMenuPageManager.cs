using UnityEngine;

/// <summary>
/// The unit menu (scene SceneUnitMenu): team, mix, evolve, sell, unit list...; its buttons call
/// UIManager.OnClickSelectUnitMenu with the menu's number.
/// </summary>
public class UnitMenuPageManager : ScenePageManagerBase
{
	public Transform rootPageUnitMenuTop;
	public InfiniteScrollList menuList;

	protected override SceneList sceneName { get { return SceneList.SceneUnitMenu; } }

	protected override TransitMode startMode { get { return TransitMode.UnitMenu_Top; } }

	protected override void AddPages()
	{
		pages.AddPage(new ModePage(this, rootPageUnitMenuTop, mode => mode == TransitMode.UnitMenu_Top));
		SetMenuList(menuList, new[] { UIManager.UnitMenuType.UnitList, UIManager.UnitMenuType.Location, UIManager.UnitMenuType.Mix, UIManager.UnitMenuType.Evolve,
			UIManager.UnitMenuType.ExceedLimit, UIManager.UnitMenuType.Sell, UIManager.UnitMenuType.Material, UIManager.UnitMenuType.Album, UIManager.UnitMenuType.TokkouChara },
			menu => "unit_menu_" + (int)menu, menu => um.OnClickSelectUnitMenu((int)menu));
	}
}
