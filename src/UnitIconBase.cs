using Net;
using UnityEngine;

/// <summary>
/// The square icon of a unit: its card picture (iconTexture, set by whoever makes the icon), the
/// rarity frame, a value line chosen by the list's sort (level, HP, luck...), the count of a
/// material stack and the marks (selected, long-press pick-up, connect skill, event bonus). An
/// ejected icon shows an empty slot. A tap hands the icon to UIManager.OnClickSelectChara.
/// </summary>
public class UnitIconBase : LanguageUtil
{
	public UITexture iconTexture;
	public UISprite frameSprite;
	public UILabel valueLabel;
	public UILabel numLabel;
	public GameObject selectMark;
	public GameObject pickupMark;
	public GameObject cSkillIcon;
	public GameObject tokkouIcon;
	// The mark of a unit the account gets for the first time (a draw's result).
	public GameObject newMark;
	public GameObject emptySlot;
	public BoxCollider boxCollider;
	// The team place the icon stands for, handed on with a tap.
	public int locationId;

	[HideInInspector]
	public CharaData charaData;
	[HideInInspector]
	public ulong charaNo;
	[HideInInspector]
	public uint id;
	[HideInInspector]
	public uint charaNum;
	// The icon removes the unit from its place (the "remove" entry of a selection list).
	[HideInInspector]
	public bool isDelete;
	// The unit's evolution in the evolve selection is an awakening / a reversion.
	[HideInInspector]
	public bool isEvoBlazing;
	[HideInInspector]
	public bool isEvoRevert;

	private static readonly Color DisableColor = new Color(0.3137255f, 0.3137255f, 0.3137255f);
	// Seconds each of the connect-skill and event-bonus marks shows when a unit has both.
	private const float SwitchTime = 1.5f;
	private float switchStartTime;
	private int loadedImageId = -1;

	public GameObject cachedGameObject { get { return gameObject; } }

	public Transform cachedTransform { get { return transform; } }

	// A unit of the master data (a reward, a material), shown at level 1.
	public Unit EditUnitData(uint charaId)
	{
		return EditUnitData(false, false, false, new CharaData(charaId), false, false, InfiniteScrollItemBase.SortType.None);
	}

	public Unit EditUnitData(RewardCommon.Unit reward)
	{
		return EditUnitData(false, false, false, new CharaData(reward.unitId), false, false, InfiniteScrollItemBase.SortType.None, null, null, (uint)reward.unitNum);
	}

	// A present box entry that is a unit.
	public Unit EditUnitData(bool _isSelect, bool _isLongPress, bool _isChangePosition, BoxData _boxData, bool _isDead, bool _isMe, InfiniteScrollItemBase.SortType _sortType)
	{
		return EditUnitData(_isSelect, _isLongPress, _isChangePosition, new CharaData(_boxData.chara_id != 0 ? _boxData.chara_id : _boxData.id), _isDead, _isMe, _sortType, null, null, _boxData.num);
	}

	/// <summary>
	/// Shows a unit. The value line follows the list's sort; a dead unit is darkened; a count
	/// above 1 is a material stack. Returns the unit's master entry, or null when there is none
	/// (the icon is then left as it was).
	/// </summary>
	public Unit EditUnitData(bool _isSelect, bool _isLongPress, bool _isChangePosition, CharaData _charaData, bool _isDead = false, bool _isMe = true,
		InfiniteScrollItemBase.SortType _sortType = InfiniteScrollItemBase.SortType.Level, FriendData _friendData = null, Unit _unit = null, uint _charaNum = 1u,
		bool _isRift = false, bool _isGetParam = true, int _teamNo = -1)
	{
		if (_charaData == null)
		{
			return null;
		}
		Unit unit = _unit ?? ed.GetUnit(_charaData.chara_id, GameConfig.BattleMode.Normal);
		if (unit == null)
		{
			return null;
		}
		charaData = _charaData;
		charaNo = _charaData.chara_no;
		id = _charaData.chara_id;
		charaNum = _charaNum;
		// Evolving into a unit with blazing stars (degMix) is a blazing evolution.
		isEvoBlazing = ed.GetUnit(unit.evoId) != null && ed.GetUnit(unit.evoId).IsDegMixEnabled;
		emptySlot.SetActive(false);
		iconTexture.enabled = true;
		frameSprite.enabled = true;
		frameSprite.spriteName = "icon_frame_rare_" + unit.rare;
		valueLabel.text = GetValueText(unit, _charaData, _sortType);
		numLabel.text = _charaNum > 1 ? "x" + _charaNum : string.Empty;
		selectMark.SetActive(_isSelect);
		pickupMark.SetActive(_isLongPress && _isMe);
		newMark.SetActive(false);
		SetDisableColor(_isDead);
		boxCollider.enabled = true;
		LoadIcon(unit.cardImageId);
		SingleObject<MIROVIA.NGUI.Effect.Resource.NGUIEffectResourceManager>.instance.SetIconEffect(unit.id, iconTexture);
		return unit;
	}

	// A unit of the result's team.
	public void SetUnitDetail(CharaData data)
	{
		EditUnitData(false, false, false, data, false, true, InfiniteScrollItemBase.SortType.Level);
	}

	// The unit given as a purchase bonus.
	public void SetPurchasePresentUnit(BoxData box)
	{
		EditUnitData(false, false, false, box, false, false, InfiniteScrollItemBase.SortType.None);
	}

	// Makes the icon an empty slot (with its empty frame, or nothing at all).
	public void SetEject(bool _isShowFrame = true)
	{
		charaData = null;
		charaNo = 0;
		id = 0;
		charaNum = 0;
		iconTexture.enabled = false;
		frameSprite.enabled = false;
		valueLabel.text = string.Empty;
		numLabel.text = string.Empty;
		selectMark.SetActive(false);
		pickupMark.SetActive(false);
		cSkillIcon.SetActive(false);
		tokkouIcon.SetActive(false);
		newMark.SetActive(false);
		emptySlot.SetActive(_isShowFrame);
		loadedImageId = -1;
	}

	public void EjectIcon(bool _isShowFrame)
	{
		SetEject(_isShowFrame);
	}

	// Hides the whole icon.
	public void DisableIcon()
	{
		SetEject(false);
		boxCollider.enabled = false;
	}

	public void SetDisableColor(bool _isDisable)
	{
		Color color = _isDisable ? DisableColor : Color.white;
		iconTexture.color = color;
		frameSprite.color = color;
	}

	// The mark of a unit whose connect skill works in its team.
	public void SetCSkillIcon(bool _isSkill = true)
	{
		cSkillIcon.SetActive(_isSkill);
	}

	// The mark of a unit with an event bonus.
	public void SetTokkouIcon(bool _isTokkou)
	{
		tokkouIcon.SetActive(_isTokkou);
	}

	// Restarts the alternation of the two marks, so the icons of a team switch together.
	public void StartSwitchAnimation()
	{
		switchStartTime = Time.time;
	}

	private void Update()
	{
		// With both marks the icon shows one at a time (the hidden one is scaled to zero).
		bool both = cSkillIcon.activeSelf && tokkouIcon.activeSelf;
		bool showSkill = !both || Mathf.Repeat(Time.time - switchStartTime, SwitchTime * 2f) < SwitchTime;
		cSkillIcon.transform.localScale = showSkill ? Vector3.one : Vector3.zero;
		tokkouIcon.transform.localScale = !both || !showSkill ? Vector3.one : Vector3.zero;
	}

	// NGUI's tap: the current screen decides what choosing this unit does. The icon of a team
	// slot stands for the slot's place.
	private void OnClick()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume);
		ListItemUnitBase slot = GetComponentInParent<ListItemUnitBase>();
		selectMark.SetActive(um.OnClickSelectChara(this, slot != null ? slot.index + 1 : locationId));
	}

	private string GetValueText(Unit unit, CharaData chara, InfiniteScrollItemBase.SortType sortType)
	{
		switch (sortType)
		{
		case InfiniteScrollItemBase.SortType.Hp:
			return UnitBase.GetHpWithPlusAndAbility(unit, chara.chara_level, chara).ToString();
		case InfiniteScrollItemBase.SortType.Attack:
			return UnitBase.GetAtkWithPlusAndAbility(unit, chara.chara_level, chara).ToString();
		case InfiniteScrollItemBase.SortType.Luck:
			return chara.luck.ToString();
		case InfiniteScrollItemBase.SortType.Cost:
			return unit.cost.ToString();
		case InfiniteScrollItemBase.SortType.Plus:
			return "+" + (chara.plus_a + chara.plus_d + chara.plus_s);
		case InfiniteScrollItemBase.SortType.None:
			return string.Empty;
		default:
			return "Lv" + chara.chara_level;
		}
	}

	// The icon shows the unit's card picture (loaded once per picture).
	private void LoadIcon(int imageId)
	{
		if (imageId == loadedImageId || iconTexture == null)
		{
			return;
		}
		loadedImageId = imageId;
		AssetBundleResource.ABRManager abrm = SingleObject<AssetBundleResource.ABRManager>.instance;
		abrm.StartCoroutine(abrm.LoadUnitCardTextureCoroutine(imageId, (texture) =>
		{
			if (this != null && iconTexture != null && loadedImageId == imageId)
			{
				iconTexture.mainTexture = texture;
			}
		}));
	}
}
