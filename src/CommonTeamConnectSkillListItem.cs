/*
 * Fills one connect-skill row from its item data. It looks the skill up by id for the name and
 * effect labels, then shows one unit icon per entry of unitIndices; each entry indexes into
 * data.charas. Icons are created only when more are needed and kept in unitIcons for later binds.
 * Any left over are hidden rather than destroyed, and the grid is laid out again at the end.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A row of the team's connect skill list: the skill's name and text, and the icons of the members
/// that link it.
/// </summary>
public class CommonTeamConnectSkillListItem : CommonListItemBase
{
	public UILabel nameLabel;
	public UILabel descriptionLabel;
	public GameObject unitIconBasePrefab;
	public GameObject unitIconTexturePrefab;
	public UIGrid unitIconGrid;

	/// <summary>
	/// Grows and never shrinks; icon i always shows unitIndices[i].
	/// </summary>
	private List<UnitIconBase> unitIcons = new List<UnitIconBase>();

	public override void SetItem(InfiniteScrollCommonListItemBase.CommonListItemDataBase itemData)
	{
		InfiniteScrollCommonTeamConnectSkillListItem.CommonTeamConnectSkillListItemData data = itemData as InfiniteScrollCommonTeamConnectSkillListItem.CommonTeamConnectSkillListItemData;
		// Item data of another type leaves the row as it was.
		if (data == null)
		{
			return;
		}
		ConnectSkill skill = ed.GetConnectSkillData(data.connectSkillId);
		// A skill id with no master entry leaves both labels empty.
		nameLabel.text = skill != null ? ed.GetLanguageData(skill.nameLangId) : string.Empty;
		descriptionLabel.text = skill != null ? ed.GetLanguageData(skill.effectLangId) : string.Empty;
		int count = data.unitIndices == null ? 0 : data.unitIndices.Count;
		for (int i = 0; i < count; i++)
		{
			if (i >= unitIcons.Count)
			{
				UnitIconBase icon = ResourceManager.CreateObject<UnitIconBase>(unitIconBasePrefab, unitIconGrid.transform);
				icon.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, icon.transform);
				unitIcons.Add(icon);
			}
			int member = data.unitIndices[i];
			unitIcons[i].gameObject.SetActive(true);
			if (data.charas != null && member >= 0 && member < data.charas.Count && data.charas[member] != null)
			{
				unitIcons[i].EditUnitData(false, false, false, data.charas[member], false, true, InfiniteScrollItemBase.SortType.Level, null, null, 1u);
			}
		}
		// With 5 icons kept and 2 indices, icons 2 to 4 are hidden.
		for (int i = count; i < unitIcons.Count; i++)
		{
			unitIcons[i].gameObject.SetActive(false);
		}
		// Needed after the active set changes, so hidden icons leave no gaps.
		unitIconGrid.Reposition();
	}
}
