using System;
using UnityEngine;

/// <summary>
/// A unit's detail panel (friend detail, mix top): icon, names, status and skills. In the mix
/// layout a mix part (the mix prefab) is added once beside the status, and the icon may be tapped
/// to choose the unit.
/// </summary>
public class UnitDetailInfo : LanguageUtil
{
	public enum UnitDetailType
	{
		Normal,
		Mix,
	}

	public GameObject unitIconBasePrefab;
	public GameObject unitIconTexturePrefab;
	public Transform unitIconAnchor;
	public BoxCollider iconCollider;
	public UILabel nameLabel;
	public UILabel name2Label;
	public UnitDetailStatus status;
	public UILabel skillNameLabel;
	public UILabel skillInfoLabel;
	public UILabel fieldSkillLabel;
	public UILabel buddySkillLabel;
	public Transform mixAnchor;

	private UnitIconBase unitIcon;
	private GameObject mixObject;
	private Action iconClickCallback;
	private bool isIconClickSE;

	public void Initialize(Net.CharaData _charaData, UnitDetailType _type)
	{
		Initialize(_charaData, null, _type);
	}

	/// <summary>
	/// Shows a unit; no unit (or one missing from the master data) leaves an empty icon and blank
	/// text.
	/// </summary>
	public void Initialize(Net.CharaData _charaData, GameObject _mixPrefab, UnitDetailType _type)
	{
		if (unitIcon == null)
		{
			unitIcon = ResourceManager.CreateObject<UnitIconBase>(unitIconBasePrefab, unitIconAnchor);
			unitIcon.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, unitIcon.transform);
			// Taps on the icon are this panel's own (see SetIconClickCallBack).
			unitIcon.boxCollider.enabled = false;
		}
		if (_mixPrefab != null && mixObject == null)
		{
			mixObject = ResourceManager.CreateObject(_mixPrefab, mixAnchor);
		}
		if (mixObject != null)
		{
			mixObject.SetActive(_type == UnitDetailType.Mix);
		}

		Unit unit = _charaData != null && _charaData.chara_id > 0u ? unitIcon.EditUnitData(false, false, false, _charaData, false, true, InfiniteScrollItemBase.SortType.None) : null;
		if (unit == null)
		{
			unitIcon.SetEject(true);
			nameLabel.text = name2Label.text = skillNameLabel.text = skillInfoLabel.text = fieldSkillLabel.text = buddySkillLabel.text = string.Empty;
			status.Clear();
			return;
		}
		unitIcon.boxCollider.enabled = false;
		nameLabel.text = ed.GetLanguageData(unit.langId);
		name2Label.text = ed.GetLanguageData(unit.langId2);
		status.SetStatus(unit, _charaData);
		Skill skill = unit.skillId > 0u ? ed.GetSkill(unit.skillId) : null;
		skillNameLabel.text = skill != null ? ed.GetLanguageData(skill.langNameID) : string.Empty;
		skillInfoLabel.text = skill != null ? ed.GetSkillInfoText(skill) : string.Empty;
		fieldSkillLabel.text = unit.fieldSkillId > 0u ? ed.GetFieldSkillInfoText(unit.fieldSkillId) : string.Empty;
		buddySkillLabel.text = unit.buddySkillId > 0u ? ed.GetBuddySkillInfoText(unit.buddySkillId) : string.Empty;
	}

	/// <summary>
	/// Makes the icon tappable (or not); a tap runs the callback, with the select sound if asked.
	/// </summary>
	public void SetIconClickCallBack(bool _isEnable, Action _callback, bool _isSE)
	{
		iconCollider.enabled = _isEnable;
		iconClickCallback = _isEnable ? _callback : null;
		isIconClickSE = _isSE;
	}

	public void OnClickIcon()
	{
		if (iconClickCallback == null)
		{
			return;
		}
		if (isIconClickSE)
		{
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume);
		}
		iconClickCallback();
	}
}
