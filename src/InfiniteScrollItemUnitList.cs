/// <summary>
/// A row of a unit list kept in its list's cache (InfiniteScrollBase.cacheListItems), found again
/// by its listNo when the list scrolls back to it.
/// </summary>
public class InfiniteScrollItemUnitList : InfiniteScrollItemBase
{
}
