using UnityEngine;

/// <summary>
/// The status block of a unit's detail: level against its cap, HP, attack, reach, cost and luck;
/// a value at its maximum is drawn in the max colour.
/// </summary>
public class UnitDetailStatus : LanguageUtil
{
	public static readonly Color levelMax_Color = new Color32(255, 239, 55, 255);

	public UILabel levelLabel;
	public UILabel hpLabel;
	public UILabel attackLabel;
	public UILabel reachLabel;
	public UILabel costLabel;
	public UILabel luckLabel;

	public void SetStatus(Unit _unit, Net.CharaData _charaData)
	{
		uint maxLevel = _unit.GetMaxLevel(_charaData);
		bool isLevelMax = _charaData.chara_level >= maxLevel;
		levelLabel.text = _charaData.chara_level + "/" + maxLevel;
		hpLabel.text = UnitBase.GetHpWithPlusAndAbility(_unit, _charaData.chara_level, _charaData).ToString();
		attackLabel.text = UnitBase.GetAtkWithPlusAndAbility(_unit, _charaData.chara_level, _charaData).ToString();
		CircleData circle = ed.GetCircleData(_unit.circleNormalId);
		reachLabel.text = circle != null ? ed.GetLanguageData(circle.langId) : string.Empty;
		ed.SetUnitCost(costLabel, _unit, (CharaUnitData)_charaData);
		luckLabel.text = _charaData.luck.ToString();
		levelLabel.color = hpLabel.color = attackLabel.color = isLevelMax ? levelMax_Color : Color.white;
		luckLabel.color = _charaData.luck.ToString() == GameConfig.rareLuckValues[_unit.rare].ToString() ? levelMax_Color : Color.white;
	}

	public void Clear()
	{
		levelLabel.text = hpLabel.text = attackLabel.text = reachLabel.text = costLabel.text = luckLabel.text = string.Empty;
	}
}
