using UnityEngine;

/// <summary>
/// The tutorial guide's speech window: the guide's picture and name and the step's message.
/// </summary>
public class NaviMessageWindow : LanguageUtil
{
	public UISprite naviSprite;
	public UILabel nameLabel;
	public UILabel messageLabel;

	public void SetNaviMessage(TutorialManager tutorial, TutorialData data)
	{
		naviSprite.spriteName = data.navigateImage;
		nameLabel.text = string.IsNullOrEmpty(data.naviNameLangId) ? data.naviName : ed.GetLanguageData(data.naviNameLangId);
		messageLabel.text = ed.GetLanguageData(data.navigateLangId);
	}
}
