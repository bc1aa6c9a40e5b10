/*
 * Binds one unit row. The unit icon and its texture are created on the first SetItem and reused by
 * every later call, which only edits their unit data. The name comes from the unit's id and the
 * level from the chara record, so the item data must carry both.
 */
using UnityEngine;

/// <summary>
/// A row of the common unit list: the unit's icon, name and level.
/// </summary>
public class CommonUnitListItem : CommonListItemBase
{
	public GameObject unitIconBasePrefab;
	public GameObject unitIconTexturePrefab;
	public Transform unitIconAnchor;
	public UILabel nameLabel;
	public UILabel levelLabel;

	private UnitIconBase unitIcon;

	public override void SetItem(InfiniteScrollCommonListItemBase.CommonListItemDataBase itemData)
	{
		// Item data of another type leaves the row unchanged.
		InfiniteScrollCommonUnitListItem.CommonUnitListItemData data = itemData as InfiniteScrollCommonUnitListItem.CommonUnitListItemData;
		if (data == null)
		{
			return;
		}
		// Only one icon per row, made lazily under unitIconAnchor.
		if (unitIcon == null)
		{
			unitIcon = ResourceManager.CreateObject<UnitIconBase>(unitIconBasePrefab, unitIconAnchor);
			unitIcon.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, unitIcon.transform);
		}
		unitIcon.EditUnitData(false, false, false, data.chara, false, true, InfiniteScrollItemBase.SortType.Level, null, null, 1u);
		nameLabel.text = ed.GetUnitNameLanguageData(data.unit.id);
		levelLabel.text = data.chara.chara_level.ToString();
	}
}
