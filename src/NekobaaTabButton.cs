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
		if (onClickCallBack == null)
		{
			return;
		}
		onClickCallBack();
		// The header stays on through the switch; its set-up runs again for the new shop: it marks
		// this tab and keeps the new shop's pages for the buy confirmation and the way back.
		NekobaaPageManager nbpm = SingleObject<SceneManager>.instance.GetNowSceneCache() as NekobaaPageManager;
		if (nbpm != null)
		{
			foreach (PageBase page in nbpm.pages.list)
			{
				if (page is NekobaaPageManager.PageNekobaaHeader && page.isOn)
				{
					page.Start();
				}
			}
		}
	}
}
