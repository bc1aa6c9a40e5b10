using UnityEngine;

/// <summary>
/// A plain menu row of the menu lists (debug and tool menus): its title.
/// </summary>
public class UnitMenuListItem : LanguageUtil
{
	public UILabel title;

	/// <summary>
	/// The title is a language id; an id with no text shows as written.
	/// </summary>
	public void DebugListSetData(int _menuId, string _title)
	{
		title.text = ed.GetLanguageData(_title);
	}
}
