/*
 * Fills one arena team slot from a CharaData: it builds the slot's icon, writes the HP, attack,
 * reach, cost and luck text, and keeps the resulting Unit and CharaData in _unit and _chara for
 * other code to read. Empty or unresolvable data resets the slot and marks its icon as ejected.
 * SetTabItem switches between the icon-and-parameter view and the other view.
 */
using UnityEngine;
using Net;

/// <summary>
/// タブユニット親 ※ユニット単体の処理を記述
/// </summary>
public class ArenaLocationListItemUnit : ListItemUnitBase
{
    // キャラクターデータ
    public Unit  _unit;
    public CharaData _chara;

    public void SetState(int _index, CharaData _charaData, int _teamNo)
    {
        // ユニット情報更新
        CreateUnitIcon(_index);

        // キャラクターデータがない or idが1未満だった場合は、初期化する
        if (_charaData == null || _charaData.chara_id < 1)
        {
            ResetState();
            unitIconBase.SetEject(true);
            return;
        }

        // キャラクター情報をセット
        var isLeaderSkillMatch = true;
        var unit = unitIconBase.EditUnitData(true, isLeaderSkillMatch, true, _charaData, false, true, InfiniteScrollItemBase.SortType.Level, (FriendData)null, (Unit)null, 1u, false, true, _teamNo);
        if (unit == null)
        {
            ResetState();
            unitIconBase.SetEject(true);
            return;
        }

        // ステータス（最終値で保持したい時のみ）
        var _getLevel = _charaData.chara_level;

        HpValue.text = UnitBase.GetHpWithPlusAndAbility(unit, _getLevel, _charaData).ToString();
        AttackValue.text = UnitBase.GetAtkWithPlusAndAbility(unit, _getLevel, _charaData).ToString();

        // 殴りリーチ
        var unitCircleData = ed.GetCircleData(unit.circleNormalId);
        ReachValue.text = ed.GetLanguageData(unitCircleData.langId);
        
        // コスト
        ed.SetUnitCost(this.CostValue, unit, _charaData);

        // ラック
        LuckValue.text = _charaData.luck.ToString();
        ChangeStatusColor(_charaData, unit);

        // データを保持
        _unit = unit;
        _chara = _charaData;
    }

    // タブ切り替え ※ユニット単体の処理を記述
    public void SetTabItem(ExternalData.TabItemTypePvPLocation _tabItemType)
    {
        switch (_tabItemType)
        {
            case ExternalData.TabItemTypePvPLocation.Parameter:
                unitIconAnchor.SetActive(true);
                ParamterParent.SetActive(true);
                OtherParent.SetActive(false);
                break;

            case ExternalData.TabItemTypePvPLocation.FieldSkill:
                unitIconAnchor.SetActive(false);
                ParamterParent.SetActive(false);
                OtherParent.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// 状態を初期化する
    /// </summary>
    public override void ResetState()
    {
        // Empty instances are stored rather than null, so readers that check _unit.id can still
        // run on a reset slot.
        _unit = new Unit();
        _chara = new CharaData();

        base.ResetState();
    }

    public void ChangeStatusColor(CharaData _charaData,Unit unit)
    {
        // Both outcomes of each check assign the same opaque white, so the level and luck
        // comparisons don't change the displayed color. The luck check indexes
        // GameConfig.rareLuckValues by unit.rare, so rare must lie within that table.
        var newColor = new Color32(255, 255, 255, 255);
        //HP
        if ((unit.GetMaxLevel(_charaData) == _charaData.chara_level))
        {
            // 状態がMAX
            this.HpValue.color = newColor;
        }
        else
        {
            // 状態がMAXじゃない
            this.HpValue.color = newColor;
        }
        //攻撃
        if ((unit.GetMaxLevel(_charaData) == _charaData.chara_level))
        {
            // 状態がMAX
            this.AttackValue.color = newColor;
        }
        else
        {
            // 状態がMAXじゃない
            this.AttackValue.color = newColor;
        }
        //ラック
        if (_charaData.luck.ToString() == GameConfig.rareLuckValues[unit.rare].ToString())
        {
            // ラックがMAX
            this.LuckValue.color = newColor;
        }
        else
        {
            // ラックがMAXじゃない
            this.LuckValue.color = newColor;
        }
    }
}
