/// <summary>
/// An attribute's filter icon in the unit list; its id is the attribute's index (0 for attribute 1).
/// </summary>
public class SortFilterIconAttribute : SortFilterIcon
{
	protected override void OnInialize()
	{
		SetSpriteName("attribute_" + (m_Id + 1));
	}
}
