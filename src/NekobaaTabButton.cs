using System;
using UnityEngine;

/// <summary>
/// A tab of the point shop header: names a shop; a tap switches to it; the badge marks unseen products.
/// </summary>
public class NekobaaTabButton : MonoBehaviour
{
	public UILabel label;
	public CommonButtonSetting buttonSetting;
	public GameObject badgeObject;

	private Action onClickCallBack;

	public void SetState(string text, Action callback, bool isBadgeEnable)
	{
		label.text = text;
		onClickCallBack = callback;
		badgeObject.SetActive(isBadgeEnable);
	}

	public void OnClick()
	{
		if (onClickCallBack != null)
		{
			onClickCallBack();
		}
	}
}
