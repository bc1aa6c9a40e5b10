using System;
using UnityEngine;

/// <summary>
/// The bonus (tokkou) mark of a stage kind's top screen: shown while some bonus character counts there;
/// a tap opens the bonus character list.
/// </summary>
public class TokkouButton : LanguageUtil
{
	public GameObject buttonRoot;

	private GameConfig.StageCategory category;
	private Action onClick;
	private Func<bool> isClickable;

	/// <summary>
	/// _onClick replaces the default action; _isClickable, when given, is asked on each tap.
	/// </summary>
	public void Init(GameConfig.StageCategory _category, Action _onClick, Func<bool> _isClickable)
	{
		category = _category;
		onClick = _onClick;
		isClickable = _isClickable;
		buttonRoot.SetActive(ed.IsExistTokkou(category));
	}

	public void OnClick()
	{
		if (isClickable != null && !isClickable())
		{
			return;
		}
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume);
		if (onClick != null)
		{
			onClick();
		}
		else
		{
			cm.OpenTokkouCharaListWithStage();
		}
	}
}
