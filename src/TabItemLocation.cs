/*
 * Tab panel with three tabs: SetState resets all tabs, then shows the chosen tab's frame and tab
 * background and lifts its body above the center sprite, and finally passes the tab type to every
 * list item unit.
 */
using UnityEngine;

public class TabItemLocation : TabItemBase
{
    public UISprite BadySkillBg;//背景
    public UISprite BadySkillFrame;//枠
    public UISprite BadySkillTabBg;

    /// <summary>
    /// Five slots by default; SetState calls every element, so each must be assigned.
    /// </summary>
    public LocationListItemUnit[] itemUnits = new LocationListItemUnit[5];

    /// ===============================================================
    /// <summary>
    /// タブの種類からTabItemの状態をセット
    /// </summary>
    /// <param name="_tabItemType">タブの種類</param>
    public void SetState(ExternalData.TabItemTypeLocation _tabItemType)
    {
        ResetTabItem();
        switch (_tabItemType)
        {
            case ExternalData.TabItemTypeLocation.Parameter:
                ParameterFrame.enabled = true;
                ParameterTabBg.enabled = true;
                // With a center depth of 10 the selected body goes to 15 and its frame to 20.
                ParameterBg.depth = CenterSprite.depth + 5;
                ParameterFrame.depth = ParameterBg.depth + 5;
                break;
            case ExternalData.TabItemTypeLocation.BadySkill:
                BadySkillFrame.enabled = true;
                BadySkillTabBg.enabled = true;
                BadySkillBg.depth = CenterSprite.depth + 5;
                BadySkillFrame.depth = BadySkillBg.depth + 5;
                break;
            case ExternalData.TabItemTypeLocation.FieldSkill:
                FieldSkillFrame.enabled = true;
                FieldSkillTabBg.enabled = true;
                FieldSkillBg.depth = CenterSprite.depth + 5;
                FieldSkillFrame.depth = FieldSkillBg.depth + 5;
                break;
        }

        for (int i = 0; i < itemUnits.Length;i++ )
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
        // Unselected bodies are stacked below Parameter: with a center depth of 10, the base sets
        // ParameterBg to 5, then BadySkillBg becomes 4 and FieldSkillBg 3.
        base.ResetTabItem();
        //部位スキル
        BadySkillFrame.enabled = false;
        BadySkillTabBg.enabled = false;
        //深度
        BadySkillBg.depth = ParameterBg.depth - 1;
        FieldSkillBg.depth = BadySkillBg.depth - 1;
    }
}
