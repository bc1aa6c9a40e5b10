/// <summary>
/// One language row. SetData stores the menu id and UILabel.Language value and shows the name;
/// SetFrame toggles the frame sprite.
/// </summary>
public class SelectLanguageListItem : LanguageUtil
{
	public UILabel nameLabel;

	[UnityEngine.HideInInspector]
	public int menuId;

	public UISprite frame;

	public UILabel.Language language;

	public void SetData(int _menuId, UILabel.Language _language, string _name, bool _isSetFrame)
	{
		menuId = _menuId;
		language = _language;
		nameLabel.text = _name;
		SetFrame(_isSetFrame);
	}

	public void SetFrame(bool isSetFrame)
	{
		frame.enabled = isSetFrame;
	}
}
