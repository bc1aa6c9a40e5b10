/*
 * Two-tab variant of the panel for PvP: SetState resets both tabs, raises the chosen one above the
 * center sprite, and forwards the type to each arena list item.
 */
using System.Collections.Generic;
using UnityEngine;

public class TabItemPvP : TabItemBase
{
	/// <summary>
	/// Must be assigned; SetState walks the whole list.
	/// </summary>
	public List<ArenaLocationListItemUnit> itemUnits;
	
	/// ===============================================================
    /// <summary>
    /// タブの種類からTabItemの状態をセット
    /// </summary>
    /// <param name="_tabItemType">タブの種類</param>
    public void SetState(ExternalData.TabItemTypePvPLocation _tabItemType)
    {
        ResetTabItem();
        switch (_tabItemType)
        {
            case ExternalData.TabItemTypePvPLocation.Parameter:
                ParameterFrame.enabled = true;
                ParameterTabBg.enabled = true;
                // With a center depth of 10 the selected body goes to 15 and its frame to 20,
                // above the unselected body at 5.
                ParameterBg.depth = CenterSprite.depth + 5;
                ParameterFrame.depth = ParameterBg.depth + 5;
                break;
            case ExternalData.TabItemTypePvPLocation.FieldSkill:
                FieldSkillFrame.enabled = true;
                FieldSkillTabBg.enabled = true;
                FieldSkillBg.depth = CenterSprite.depth + 5;
                FieldSkillFrame.depth = FieldSkillBg.depth + 5;
                break;
        }

        for (int i = 0; i < itemUnits.Count;i++ )
        {
            itemUnits[i].SetTabItem(_tabItemType);
        }
    }
	
	/// ===============================================================
    /// <summary>
    /// 状態をリセット
    /// </summary>
    public override void ResetTabItem()
    {
        // Adds nothing to the base reset, which already covers both tabs.
        base.ResetTabItem();
    }
}
