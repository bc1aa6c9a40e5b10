using UnityEngine;

/// <summary>
/// Base of the display rows of the common lists: shows the entry its list row hands it.
/// </summary>
public abstract class CommonListItemBase : LanguageUtil
{
	public abstract void SetItem(InfiniteScrollCommonListItemBase.CommonListItemDataBase itemData);
}
