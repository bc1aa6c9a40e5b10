/*
 * Fills one arena deck panel of unit slots, either from one of the player's own PvP teams
 * (SetDeckMembers) or from an opponent's member dictionary (SetOpponentDeckMembers). Each fill
 * writes ed.arenaDeckType first and then reads it back to show or hide the team number. Both fills
 * end by applying ed.tabItemTypePvPLocation to TabItem. The tab handlers write that same ed value
 * and call UpdateTabType, the arrow handlers step the location page's rollListAdviser with
 * wraparound, and the connect-skill button opens a nested detail window for the occupied slots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Net;

/// <summary>
/// アリーナリスト項目
/// </summary>
public class ArenaListItem : LanguageUtil
{
    /// <summary>
    /// Resolved from the scene cache on every access, so it follows whatever page sm currently
    /// holds.
    /// </summary>
    public ManagerPageBase _mpb
    {
        get { return sm.GetNowSceneCache(); }
    }

    /// <summary>
    /// Number of deck positions that the left and right buttons cycle through.
    /// </summary>
    public int arenaListMax = 5;	// 保持するデッキ数

    public GameObject teamNoObject;
    public UILabel deckNo;
    public UILabel totalHp;
    public ArenaLocationListItemUnit[] itemUnits = new ArenaLocationListItemUnit[3];
    public TabItemPvP TabItem;

    public GameObject TeamNumberAnchor;
    public GameObject UnitListObjectAnchor;

    public UISprite LeftButton;
    public UISprite RightButton;

    /// <summary>
    /// 自分のデッキメンバーを設定する
    /// </summary>
    public void SetDeckMembers(int _team_no)
    {
        ed.arenaDeckType = ExternalData.ArenaDeckType.Location;   // アリーナロケーションデッキ選択画面

        // デッキNO
        var deckCount = ed.getPvPTeamCount;
        deckNo.text = ed.GetPvPTeamName((uint)_team_no) + "/" + deckCount;

        // デッキ合計HP
        totalHp.text = ed.GetPvPTeamTotalHp((uint)_team_no).ToString();

        // プレイヤーデータ
        var teamMemberCharaNos = ed.GetPvPTeamCharaNos((uint)_team_no);
        // Exactly three slots are filled; a UnityException while reading slot j leaves charaData
        // null, so that slot is set with null.
        for (var j = 0; j < 3; j++)
        {
            CharaData charaData = null;
            try
            {
                var charaNo = teamMemberCharaNos[j];
                charaData = ed.GetPlayerCharaData(charaNo);
            }
            catch (UnityException)
            {}

            // キャラアイコン
            TabItem.itemUnits[j].SetState(j, charaData, _team_no);

            // The mark is shown only on the currently selected team, for a slot whose unit
            // ed.IsTokkouChara accepts; every other case turns it off, so a reused icon doesn't
            // keep an earlier mark.
            if (ed.getCurrentPvPTeamNo == _team_no && itemUnits[j]._unit != null && ed.IsTokkouChara((int)itemUnits[j]._unit.id, true))
            {
                itemUnits[j].unitIconBase.SetTokkouIcon(true);
            }
            else
            {
                itemUnits[j].unitIconBase.SetTokkouIcon(false);
            }
        }

        // デッキ番号の表示
        switch (ed.arenaDeckType)
        {
            // アリーナロケーションデッキ選択画面
            case ExternalData.ArenaDeckType.Location:
                TeamNumberAnchor.SetActive(true);
                break;

            // その他
            case ExternalData.ArenaDeckType.Ohter:
                TeamNumberAnchor.SetActive(false);
                break;
        }

        TabItem.SetState(ed.tabItemTypePvPLocation);

        if (ed.getCurrentPvPTeamNo == _team_no)
        {
            List<Unit> rockedOnTeamMembers = new List<Unit>();
            foreach (var tab in TabItem.itemUnits)
            {
                if (tab != null && tab._unit.id != 0)
                {
                    rockedOnTeamMembers.Add(tab._unit);
                }
            }

            // The per-unit check runs only when exactly three units with a non-zero id were
            // collected; each unit j is then tested against the other two, e.g. j = 1 is tested
            // against members 0 and 2.
            if (rockedOnTeamMembers.Count == 3)
            {
                for (var j = 0; j < 3; j++)
                {
                    var teamMember = new List<Unit>();
                    for (var k = 0; k < 3; k++)
                    {
                        if (j == k) continue;
                        teamMember.Add(rockedOnTeamMembers[k]);
                    }

                    var isEnableCsStateOk = false;
                    // Zero entries in connectSkills are skipped. The first skill that matches
                    // turns the icon on and latches isEnableCsStateOk, so later skills can't turn
                    // it off; a non-matching skill seen before any match turns it off.
                    for (var l = 0; l < rockedOnTeamMembers[j].connectSkills.Length; l++)
                    {
                        if (rockedOnTeamMembers[j].connectSkills[l] == 0) continue;
                        var matchUnitList = ed.ConnectSkillMatch(rockedOnTeamMembers[j].connectSkills[l], teamMember.ToArray());
                        if(isEnableCsStateOk) continue;
                        if (matchUnitList.Length > 0)
                        {
                            if (itemUnits[j].unitIconBase == null) continue;
                            itemUnits[j].unitIconBase.SetCSkillIcon(true);
                            isEnableCsStateOk = true;
                        }
                        else
                        {
                            if (itemUnits[j].unitIconBase == null) continue;
                            itemUnits[j].unitIconBase.SetCSkillIcon(false);
                        }
                    }
                }
            }

            cm.PlayConnectSkillAnimPvPTeam();

            StartSwitchingAnimation();

            rockedOnTeamMembers.Clear();
        }
    }

    /// <summary>
    /// アイコンの切り替えアニメーションを開始する
    /// </summary>
    private void StartSwitchingAnimation()
    {
        int length = itemUnits.Length;
        for (int i = 0; i < length; i++)
        {
            itemUnits[i].unitIconBase.StartSwitchAnimation();
        }
    }

    /// <summary>
    /// 他ユーザーのデッキメンバーを設定する
    /// </summary>
    public void SetOpponentDeckMembers(Dictionary<string, PvPMemberCharaData> _teamCharas)
    {
        ed.arenaDeckType = ExternalData.ArenaDeckType.Ohter;    // その他

        // データ取得
        var teamMemberCharaData = new List<CharaData>();
        // Members follow the dictionary's enumeration order, and the list is padded with empty
        // CharaData up to three, e.g. two members get one empty entry, so indexes 0 to 2 below
        // always exist.
        foreach (var teamMember in _teamCharas.Values) teamMemberCharaData.Add(new CharaData(teamMember));
        for (var i = 0; i < 3; i++)
        {
            if (teamMemberCharaData.Count < i + 1) teamMemberCharaData.Add(new CharaData());
        }

        // デッキ合計HP
        totalHp.text = ed.GetPvPOpponentTeamTotalHp(teamMemberCharaData).ToString();

        // キャラ情報
        for (var i = 0; i < 3; i++)
        {
            // Opponent slots are filled with team number -1 and their icon colliders are disabled,
            // so those icons don't react to taps.
            TabItem.itemUnits[i].SetState(i, teamMemberCharaData[i], -1);
            if (TabItem.itemUnits[i].unitIconBase != null && TabItem.itemUnits[i].unitIconBase.boxCollider != null)
            {
                TabItem.itemUnits[i].unitIconBase.boxCollider.enabled = false;
            }
        }

        // デッキ番号の表示
        switch (ed.arenaDeckType)
        {
            // アリーナロケーションデッキ選択画面
            case ExternalData.ArenaDeckType.Location:
                TeamNumberAnchor.SetActive(true);
                break;

            // その他
            case ExternalData.ArenaDeckType.Ohter:
                TeamNumberAnchor.SetActive(false);
                break;
        }

        TabItem.SetState(ed.tabItemTypePvPLocation);
    }

    // ロケーションアリーナの アイコン＆パラメーター ⇔ そのほかのボタンの切り替え
    public void UpdateTabType()
    {
        this.TabItem.SetState(this.ed.tabItemTypePvPLocation);
        // The Parameter tab lifts the gray-out on the location page's position-change button and
        // FieldSkill grays it out; any other value only refreshes TabItem.
        switch (ed.tabItemTypePvPLocation)
        {
            case ExternalData.TabItemTypePvPLocation.Parameter:
                _mpb.arenaPageManager.dataPageArenaLocation.CbsUnitPositionChangeButton.ChangeGrayOutMode(false);
                break;
            case ExternalData.TabItemTypePvPLocation.FieldSkill:
                _mpb.arenaPageManager.dataPageArenaLocation.CbsUnitPositionChangeButton.ChangeGrayOutMode(true);
                break;
        }
    }

    // パラメータータブ押下
    public void OnClickParameterTab()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT,SingleObject<ExternalData>.instance.getSEVolume,false);
        this.ed.tabItemTypePvPLocation = ExternalData.TabItemTypePvPLocation.Parameter;
        UpdateTabType();
    }

    // そのほかタブ押下
    public void OnClickFieldSkillTab()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        this.ed.tabItemTypePvPLocation = ExternalData.TabItemTypePvPLocation.FieldSkill;
        UpdateTabType();
    }

    // 左ボタン押下
    public void OnClickDeckLeftButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        // アドバイザーの現在位置を取得
        var targetIndex = _mpb.arenaPageManager.dataPageArenaLocation.rollListAdviser.target;

        // -1 して更新
        var index = targetIndex - 1;
        // Stepping left from 0 wraps to the last position, e.g. to 4 when arenaListMax is 5.
        if (index < 0) index = arenaListMax - 1;
        _mpb.arenaPageManager.dataPageArenaLocation.rollListAdviser.SetCenterChild(index);
    }

    // 右ボタン押下
    public void OnClickDeckRightButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        //アドバイザーの現在位置を取得
        var targetIndex = _mpb.arenaPageManager.dataPageArenaLocation.rollListAdviser.target;

        // +1 して更新
        var index = targetIndex + 1;
        // Stepping right past the last position wraps to 0, e.g. 4 becomes 0 when arenaListMax is
        // 5.
        if (index >= arenaListMax) index = 0;
        _mpb.arenaPageManager.dataPageArenaLocation.rollListAdviser.SetCenterChild(index);
    }

    // コネクトスキルボタン押下
    public void OnClickConnectSkillButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        var unitList = new List<Unit>();
        var charaList = new List<CharaData>();
        foreach (var tabItem in TabItem.itemUnits)
        {
            // Only slots with a non-zero unit id are sent, and each is followed by an empty Unit
            // and an empty CharaData, so two occupied slots give four-entry lists in the order
            // unit, empty, unit, empty.
            if (tabItem != null && tabItem._unit.id != 0)
            {
                unitList.Add(tabItem._unit);
                unitList.Add(new Unit());
                charaList.Add(tabItem._chara);
                charaList.Add(new CharaData());

            }
        }

        // The window callback only closes the dialog; the two lists and the TeamFront type go in
        // as its argument array.
        _mpb.cm.OpenNested1Window(CommonManager.CommonNestedWindowType.TeamConnectSkillDetail,
            closeDialog =>
            {
                closeDialog(); // ダイアログ閉じる
            }
            , new object[] { unitList, CommonManager.TeamConnectSkillDetailType.TeamFront, charaList }
        );
    }
}
