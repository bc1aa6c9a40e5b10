/*
 * Fills and switches the character detail panel shown during battle: unit icon, names, stats with
 * boost markers, ability icons, buff statuses and three skill tabs. SetCharaData reads the unit
 * and chara data, writes the stat labels directly and caches skill names and descriptions in
 * string fields. SetSkill then lights the chosen tab, shows its section and copies the cached text
 * into the labels. Tab clicks call SetSkill again, so the cached text comes from the last
 * SetCharaData. Awake builds the unit icon and the connected-skill scroll list that SetCharaData
 * and AddAlphaList use later.
 */
using UnityEngine;
using System.Collections.Generic;
using Net;

public class BattleCharaDetail : MonoBehaviour {
    /// <summary>
    /// Values double as indexes into the tab array built in SetSkillTab, and MAX is the tab count,
    /// so this order must match skillTab, fbSkillTab, cSkillTab.
    /// </summary>
    public enum BattleCharaDetailSkillTabType
    {
        Skill = 0,
        FBSkill = 1,
        CSkill = 2,
        MAX
    }

    /// <summary>
    /// Depth of the selected tab's panel; the other tabs step down from it by DepthInterval for
    /// each panel and each thumb.
    /// </summary>
    public const int TopTabDepth = 50;
    public const int DepthInterval = 3;

    public GameObject unitIconPrefab;
    public GameObject unitIconTextruePrefab;
    public Transform unitIconParent;

    public UILabel charaName = null;
    public UILabel charaName2 = null;
    public UILabel charaLevel = null;
    public UILabel charaHp = null;
    public UILabel charaAtk = null;
    public UILabel charaRange = null;
    public UILabel charaCost = null;
    public UILabel charaLuck = null;
    public UILabel charaSpe = null;
    public GameObject charaSpdParent = null;

    public UILabel skillName = null;
    public UILabel skillBody = null;
    public UILabel sSkillName = null;
    public UILabel sSkillBody = null;
    public UILabel fSkillBody = null;
    public UILabel bSkillBody = null;
    public GameObject skillSpace = null;
    public GameObject sSkillSpace = null;
    public GameObject fSkillSpace = null;
    public GameObject bSkillSpace = null;
    public Transform cSkillSpace = null;
	public InfiniteScrollBattleCharaDetailList infiniteScrollCommonListPrefab = null;
    InfiniteScrollBattleCharaDetailList infiniteScrollCommonConnectSkillList = null;

    public TabItemBattle fieldSkill;
    public TabItemBattle buddySkill;
    UnitIconBase unitIcon;
    [SerializeField]
    HomeAbilityIconManager abilityManager = null;
    [SerializeField]
    BattleEffectStatusManager effectStatusManager = null;

    public static readonly Color levelMaxColor = new Color32(255, 239, 055, 255);
    public static readonly Color PlusvalueNotMaxColor = new Color32(0, 255, 255, 255);

    public TabItemBattle skillTab;
    public TabItemBattle fbSkillTab;
    public TabItemBattle cSkillTab;

    public GameObject skillStatus = null;
    public GameObject fbSkillStatus = null;
    public GameObject cSkillStatus = null;

    // 増減表示(技)
    public GameObject tokkouSkillTitle = null;
    public GameObject defaultSkillTitle = null;
    public GameObject tokkouSSkillTitle = null;
    public GameObject defaultSSkillTitle = null;
    // 増減表示(秘伝)
    public GameObject tokkouFSkillTitle = null;
    public GameObject defaultFSkillTitle = null;
    public GameObject tokkouBSkillTitle = null;
    public GameObject defaultBSkillTitle = null;

    // ステータス増減アイコン
    public GameObject hpTokkouIcon = null;
    public GameObject atkTokkouIcon = null;
    public GameObject spdTokkouIcon = null;

    CharacterUnit openUnit;

    /// <summary>
    /// Cached by SetCharaData and written to labels only when SetSkill shows the matching tab;
    /// empty when the unit has no such skill.
    /// </summary>
    string skillNameText = string.Empty;
    string sskillNameText = string.Empty;
    string skillBodyText = string.Empty;
    string sskillBodyText = string.Empty;
    string fSkillText = string.Empty;
    string bSkillText = string.Empty;

    /// <summary>
    /// Looks up the singleton on every access.
    /// </summary>
    public ExternalData ed
    {
        get { return SingleObject<ExternalData>.instance; }
    }

    void Awake()
    {
        // The icon texture is created only when the icon itself was; with no icon, SetCharaData
        // does nothing but reset the tab.
        unitIcon = ResourceManager.CreateObject<UnitIconBase>(unitIconPrefab, unitIconParent);
        if (unitIcon != null)
        {
            unitIcon.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTextruePrefab, unitIconParent);
        }

        // Instantiated under cSkillSpace only when no list is already assigned, then initialized
        // in either case.
        if (!infiniteScrollCommonConnectSkillList)
        {
			infiniteScrollCommonConnectSkillList = infiniteScrollCommonListPrefab.gameObject.Instantiate<InfiniteScrollBattleCharaDetailList>(cSkillSpace);
        }

        if (infiniteScrollCommonConnectSkillList != null)
		{
			infiniteScrollCommonConnectSkillList.Initialize();
        }
    }

    /// <summary>
    /// Registers every widget in the connected-skill list items, inactive ones included, with the
    /// detail page's Tween so they fade along with the page; needs the list built in Awake.
    /// </summary>
    public void AddAlphaList(BattlePageManager bpm_)
    {
		List<InfiniteScrollBattleCharaDetailListItemBase> listItem = infiniteScrollCommonConnectSkillList.infiniteScrollCommonConnectSkillList.GetItems();
        int listLength = listItem.Count;
        for (int i = 0; i < listLength; i++)
        {
            UIWidget[] widgets = listItem[i].GetComponentsInChildren<UIWidget>(true);
            int widgetsLength = widgets.GetLength(0);
            for(int j = 0; j < widgetsLength; j++)
            {
				bpm_.rootPageBattleCharaDetail.GetComponent<Tween>().AddAlphaList(widgets[j]);
            }
        }
    }

    /// <summary>
    /// The first loop sets the selected tab and every tab before it, walking backward; the second
    /// sets the tabs after it, so each tab gets a lower depth the farther it sits from the selected
    /// one.
    /// </summary>
    private void SetSkillTab(BattleCharaDetailSkillTabType skillTabType)
    {
        TabItemBattle [] tabs = { skillTab, fbSkillTab, cSkillTab };

        int nowTabNo = (int)skillTabType;
        int depthCnt = 0;
        for (; 0 <= nowTabNo; nowTabNo--)
        {
            SetSkillTabInfo(tabs, nowTabNo, skillTabType, ref depthCnt);
        }

        // 奥のタブから順に設定する必要があるため
        nowTabNo = (int)skillTabType + 1;
        // Restarting the counter at 2 puts the first tab after the selected one just below the
        // top: selecting Skill gives it 50/47, then the FB tab 44/41 and the C tab 38/35.
        depthCnt = (int)BattleCharaDetailSkillTabType.MAX - 1;
        for (; nowTabNo < (int)BattleCharaDetailSkillTabType.MAX; nowTabNo++)
        {
            SetSkillTabInfo(tabs, nowTabNo, skillTabType, ref depthCnt);
        }
    }

    /// <summary>
    /// Each call uses two depth steps, one for the tab panel and one for its thumb, so depthCnt
    /// advances by 2 per tab whether or not it is active.
    /// </summary>
    private void SetSkillTabInfo(TabItemBattle [] tabs, int tabNo, BattleCharaDetailSkillTabType skillTabType , ref int depthCnt)
    {
        bool bActive = (tabNo == (int)skillTabType);

        int panelDepth = 0, thumbDepth = 0;
        if (!bActive)
        {
            panelDepth = TopTabDepth - depthCnt * DepthInterval;
            depthCnt += 1;
            thumbDepth = TopTabDepth - depthCnt * DepthInterval;
            depthCnt += 1;
        }
        else
        {
            // The active tab ignores depthCnt and always sits at the top depth with its thumb 3
            // below.
            panelDepth = TopTabDepth;
            thumbDepth = panelDepth - 3;

            depthCnt += 2;
        }

        tabs[tabNo].SetActive(bActive, panelDepth, thumbDepth);
    }

    /// <summary>
    /// Exactly one of the three status sections is shown. The Skill case also re-applies the cached
    /// texts and runs ChangeExpandLabel with 4 on both descriptions after their text changes.
    /// </summary>
    public void SetSkill(BattleCharaDetailSkillTabType skillTabType)
    {
        SetSkillTab(skillTabType);

        switch (skillTabType)
        {
            case BattleCharaDetailSkillTabType.Skill:
                {
                    skillStatus.SetActive(true);
                    fbSkillStatus.SetActive(false);
                    cSkillStatus.SetActive(false);
                    skillName.text = skillNameText;
                    skillBody.text = skillBodyText;
                    sSkillName.text = sskillNameText;
                    sSkillBody.text = sskillBodyText;
                    TS.Utility.ChangeExpandLabel(skillBody, 4);
                    TS.Utility.ChangeExpandLabel(sSkillBody, 4);
                }
                break;
            case BattleCharaDetailSkillTabType.FBSkill:
                {
                    skillStatus.SetActive(false);
                    fbSkillStatus.SetActive(true);
                    cSkillStatus.SetActive(false);
                    fSkillBody.text = fSkillText;
                    bSkillBody.text = bSkillText;
                }
                break;
            // This section's content is filled by the scroll list in SetCharaData, so this case
            // only switches visibility.
            case BattleCharaDetailSkillTabType.CSkill:
                {
                    skillStatus.SetActive(false);
                    fbSkillStatus.SetActive(false);
                    cSkillStatus.SetActive(true);
                }
                break;
        }
    }

    public void SetBuffStatus(CharacterUnit unit)
    {
        effectStatusManager.SetAllEffectStatuses(unit);
    }

    /// <summary>
    /// Everything except the final tab reset depends on unitIcon, and the unit is kept in openUnit.
    /// The texts cached here are shown by the closing SetSkill call, which always lands on the
    /// Skill tab.
    /// </summary>
    public void SetCharaData(Net.CharaData _charaData, CharacterUnit unitObj, Skill skill, Skill sskill)
    {
        if (unitIcon != null)
        {
            openUnit = unitObj;

            unitIcon.EditUnitData(false, false, false,
                                  _charaData, false, true,
                                  InfiniteScrollItemBase.SortType.None,
                                  null, null, 1, false, true,
                                  -1);
            Unit UData = unitObj.unitInfo;
            charaName.text = ed.GetLanguageData(UData.langId);
            charaName2.text = ed.GetLanguageData(UData.langId2);

            abilityManager.SetMember(UData, _charaData.ability_count);
			abilityManager.SetCollider(true);

            // Support units never get the tokkou-based markers. Attack is also marked when the
            // rule flag is set, and speed only from its rule flag. A rate above 1000 counts as
            // boosted.
            SetStatusUp(hpTokkouIcon, charaHp, !unitObj.isSupport && unitObj.tokkouParam != null && unitObj.tokkouParam.hpRate > 1000);
            SetStatusUp(atkTokkouIcon, charaAtk, unitObj.isRuleAtkUp || (!unitObj.isSupport && unitObj.tokkouParam != null && unitObj.tokkouParam.attackRate > 1000));
            SetStatusUp(spdTokkouIcon, charaSpe, unitObj.isRuleSpdUp);

            charaHp.text = unitObj.baseHp.ToString();
            charaAtk.text = unitObj.viewAtk.ToString();
            // Speed is written only while its row is shown, so a hidden row keeps its old text.
            if (charaSpdParent.activeSelf)
            {
                charaSpe.text = unitObj.viewSpd.ToString();
            }
            // The explicit cast throws if _charaData is not a CharaUnitData.
            ed.SetUnitCost(charaCost, UData, (CharaUnitData)_charaData);

            charaLuck.text = _charaData.luck.ToString();
            ColorChangeStatus(_charaData, _charaData.chara_level, UData);

            CircleData cData = ed.GetCircleData(UData.circleNormalId);
            charaRange.text = ed.GetLanguageData(cData.langId);


            // A null skill or an id of zero or less hides the section and clears its cached text,
            // so the Skill tab cannot show a previous unit's skill.
            if (skill == null || skill.id <= 0)
            {
                skillSpace.SetActive(false);
                skillNameText = string.Empty;
                skillBodyText = string.Empty;
            }
            else
            {
                skillSpace.SetActive(true);
                // The special title replaces the default one only when a non-support unit's tokkou
                // data has a nonzero id for this skill; the same pattern repeats for the other
                // three skill sections.
                if (!unitObj.isSupport && unitObj.tokkouParam != null && unitObj.tokkouParam.skillId != 0)
                {
                    tokkouSkillTitle.SetActive(true);
                    defaultSkillTitle.SetActive(false);
                }
                else {
                    tokkouSkillTitle.SetActive(false);
                    defaultSkillTitle.SetActive(true);
                }
                skillNameText = ed.GetLanguageData(skill.langNameID);
                skillBodyText = ed.GetSkillInfoText(skill);
            }

            if (sskill == null || sskill.id <= 0)
            {
                sSkillSpace.SetActive(false);
                sskillNameText = string.Empty;
                sskillBodyText = string.Empty;
            }
            else
            {
                sSkillSpace.SetActive(true);
                if (!unitObj.isSupport && unitObj.tokkouParam != null && unitObj.tokkouParam.sskillId != 0)
                {
                    tokkouSSkillTitle.SetActive(true);
                    defaultSSkillTitle.SetActive(false);
                }
                else
                {
                    tokkouSSkillTitle.SetActive(false);
                    defaultSSkillTitle.SetActive(true);
                }
                sskillNameText = ed.GetLanguageData(sskill.langNameID);
                sskillBodyText = ed.GetSkillInfoText(sskill);
            }

            if (infiniteScrollCommonConnectSkillList != null)
            {
                // The connected-skill list is rebuilt from this single unit.
                infiniteScrollCommonConnectSkillList.scrollList.SetListData(new object[]{unitObj});
            }

            // Field and buddy skills come from the unit info, not from the passed Skill objects;
            // an id below 1 means none.
            if (UData.fieldSkillId < 1)
            {
                fSkillSpace.SetActive(false);
                fSkillText = string.Empty;
            }
            else
            {
                fSkillSpace.SetActive(true);
                if (!unitObj.isSupport && unitObj.tokkouParam != null && unitObj.tokkouParam.fieldSkillID != 0)
                {
                    tokkouFSkillTitle.SetActive(true);
                    defaultFSkillTitle.SetActive(false);
                }
                else
                {
                    tokkouFSkillTitle.SetActive(false);
                    defaultFSkillTitle.SetActive(true);
                }
                fSkillText = ed.GetFieldSkillInfoText(UData.fieldSkillId);
            }

            if (UData.buddySkillId < 1)
            {
                bSkillSpace.SetActive(false);
                bSkillText = string.Empty;
            }
            else
            {
                bSkillSpace.SetActive(true);
                if (!unitObj.isSupport && unitObj.tokkouParam != null && unitObj.tokkouParam.buddySkillID != 0)
                {
                    tokkouBSkillTitle.SetActive(true);
                    defaultBSkillTitle.SetActive(false);
                }
                else
                {
                    tokkouBSkillTitle.SetActive(false);
                    defaultBSkillTitle.SetActive(true);
                }
                bSkillText = ed.GetBuddySkillInfoText(UData.buddySkillId);
            }

            SetBuffStatus(unitObj);
        }
        SetSkill(BattleCharaDetailSkillTabType.Skill);
    }

    /// <summary>
    /// Compares the text forms of the luck value and the rare's entry in GameConfig.rareLuckValues.
    /// A match colors the label with the level-max color, and anything else resets it to white;
    /// _unit.rare must be a valid index into that table.
    /// </summary>
    public void ColorChangeStatus(CharaData _charaData, uint _afterLavel, Unit _unit)
    {
        if (_charaData.luck.ToString() == GameConfig.rareLuckValues[_unit.rare].ToString())
        {
            charaLuck.color = UnitDetailStatus.levelMax_Color;
        }
        else
        {
            charaLuck.color = Color.white;
        }
    }

    /// <summary>
    /// Shows the boost icon and lets ExternalData restyle the label for the same flag.
    /// </summary>
    private void SetStatusUp(GameObject icon, UILabel status, bool isUp)
    {
        icon.SetActive(isUp);
        ed.SetStatusUpLabel(status, isUp);
    }

    public void BattleUpdate() {
    }
    /// <summary>
    /// Only the effect statuses take a league update; BattleUpdate does nothing.
    /// </summary>
    public void LeagueUpdate() {
        effectStatusManager.LeagueUpdate();
    }

    /// <summary>
    /// Each tab handler switches the section, then plays the tab-choice sound at the configured SE
    /// volume.
    /// </summary>
    public void OnClickSkillTab()
    { 
        SetSkill(BattleCharaDetailSkillTabType.Skill);
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_TAB_CHOICE , SingleObject<ExternalData>.instance.getSEVolume, false);
    }
    public void OnClickFieldSkillTab()
    {
        SetSkill(BattleCharaDetailSkillTabType.FBSkill);
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_TAB_CHOICE , SingleObject<ExternalData>.instance.getSEVolume, false);
    }
    public void OnClickCSkillTab() {
        SetSkill(BattleCharaDetailSkillTabType.CSkill);
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_TAB_CHOICE , SingleObject<ExternalData>.instance.getSEVolume, false);
    }
}
