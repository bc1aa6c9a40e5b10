using UnityEngine;

/// <summary>
/// One member slot of a location team row: the tab shown (parameters, body skill, field skill)
/// picks which part of the slot is visible.
/// </summary>
public class LocationListItemUnit : ListItemUnitBase
{
	public GameObject BadySkillParent;

	public void SetTabItem(ExternalData.TabItemTypeLocation _tabItemType)
	{
		unitIconAnchor.SetActive(_tabItemType == ExternalData.TabItemTypeLocation.Parameter);
		ParamterParent.SetActive(_tabItemType == ExternalData.TabItemTypeLocation.Parameter);
		BadySkillParent.SetActive(_tabItemType == ExternalData.TabItemTypeLocation.BadySkill);
		OtherParent.SetActive(_tabItemType == ExternalData.TabItemTypeLocation.FieldSkill);
	}
}
