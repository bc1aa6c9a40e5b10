using System.Linq;
using UnityEngine;

/// <summary>
/// The head of a point shop page: the points the player holds of the shop's currency, and the
/// attribute buttons that filter its product list.
/// </summary>
public class PointShopInfo : LanguageUtil
{
	public UILabel pointLabel;
	public UILabel pointNameLabel;
	public BannerNekobaaBase bannerNekobaaBase;
	public CommonButtonSetting[] attributeButtons = new CommonButtonSetting[0];
	[HideInInspector]
	public bool[] isEnableAttributes = Enumerable.Repeat(true, GameConfig.UNIT_ATTRIBUTE_MAX).ToArray();

	private GameConfig.PresentItemType consumeItem;
	private uint limitedId;

	public void SetConsumePoint(GameConfig.PresentItemType _consumeItem, NekobaaPageManager.LimitedCoinData _limitedCoin)
	{
		consumeItem = _consumeItem;
		limitedId = _limitedCoin != null ? _limitedCoin.id : 0u;
		pointNameLabel.text = _limitedCoin != null ? _limitedCoin.name : ed.GetItemLanguage((uint)consumeItem, 0u);
		UpdateValue();
	}

	public void UpdateValue()
	{
		pointLabel.text = ed.getPlayerConsumePointMaxCap(consumeItem, limitedId).ToString();
	}

	public void InitAttributeButtons(bool[] _filter)
	{
		isEnableAttributes = _filter;
		UpdateAttributeButtons();
	}

	/// <summary>
	/// Turns one attribute on or off and filters the list again.
	/// </summary>
	public void OnClickAttributeButton(int _index)
	{
		if (_index < 0 || _index >= isEnableAttributes.Length)
		{
			return;
		}
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume);
		isEnableAttributes[_index] = !isEnableAttributes[_index];
		UpdateAttributeButtons();
		NekobaaPageManager nbpm = sm.GetNowSceneCache() as NekobaaPageManager;
		if (nbpm != null)
		{
			nbpm.ApplyScrollListFilter();
		}
	}

	private void UpdateAttributeButtons()
	{
		for (int i = 0; i < attributeButtons.Length && i < isEnableAttributes.Length; i++)
		{
			attributeButtons[i].ChangeGrayOutMode(!isEnableAttributes[i]);
		}
	}
}
