/*
 * Fills one unit slot of a brigade team card. SetState rebuilds the icon for the slot index,
 * clears its state and the detail label, and then either ejects the slot or builds a Unit through
 * EditUnitData and writes the HP, attack, reach, luck and cost labels. The unit field is what
 * BrigadeListItem reads for its tokkou and connect-skill checks; it is null whenever the slot is
 * empty.
 */
using Net;
using UnityEngine;

public class BrigadeListItemUnit : ListItemUnitBase
{
	public UILabel detailLabel;

	public Unit unit;

	public void SetState(int _index, CharaData _charaData, bool _isLongPress, int _teamNo)
	{
		CreateUnitIcon(_index);
		ResetState();
		ResetDetail();
		// The team's isChangePosition value arrives as _isLongPress and becomes the pickup flag,
		// while _isChangePosition is always passed as true.
		SetUnitIcon(_charaData, _isLongPress, _isChangePosition: true, _teamNo);
	}

	private void ResetDetail()
	{
		detailLabel.text = string.Empty;
	}

	private void SetUnitIcon(CharaData _charaData, bool _isLongPress, bool _isChangePosition, int _teamNo)
	{
		if (_charaData == null)
		{
			unitIconBase.SetEject();
			unit = null;
		}
		else if (_charaData.chara_id < 1)
		{
			unitIconBase.SetEject();
			unit = null;
		}
		else
		{
			bool selected = ed.IsExsistCharaData(_charaData.chara_no);
			bool pickup = _isLongPress ? true : false;
			unit = unitIconBase.EditUnitData(selected, pickup, _isChangePosition, _charaData, _isDead: false, _isMe: true, InfiniteScrollItemBase.SortType.Level, null, null, 1u, _isRift: false, _isGetParam: true, _teamNo);
			// The stat labels are written only when EditUnitData returns a unit.
			if (unit != null)
			{
				CircleData circleData = ed.GetCircleData(unit.circleNormalId);
				uint chara_level = _charaData.chara_level;
				HpValue.text = UnitBase.GetHpWithPlusAndAbility(unit, chara_level, _charaData).ToString();
				AttackValue.text = UnitBase.GetAtkWithPlusAndAbility(unit, chara_level, _charaData).ToString();
				// The reach label is the language text of the circle data found through
				// unit.circleNormalId.
				ReachValue.text = ed.GetLanguageData(circleData.langId);
				LuckValue.text = _charaData.luck.ToString();
				ed.SetUnitCost(CostValue, unit, _charaData);
				ChangeStatusColor(_charaData, unit);
			}
		}
	}

	private void ChangeStatusColor(CharaData _charaData, Unit _unit)
	{
		Color defaultColor = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
		if (unit.GetMaxLevel(_charaData) == _charaData.chara_level)
		{
			HpValue.color = defaultColor;
			AttackValue.color = defaultColor;
		}
		else
		{
			HpValue.color = defaultColor;
			AttackValue.color = defaultColor;
		}
		// rareLuckValues is indexed by the unit's rare value, so rare must lie within that array's
		// range.
		if (_charaData.luck.ToString() == GameConfig.rareLuckValues[_unit.rare].ToString())
		{
			LuckValue.color = defaultColor;
		}
		else
		{
			LuckValue.color = defaultColor;
		}
	}
}
