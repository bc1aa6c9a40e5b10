/// <summary>
/// One server row. SetData stores the menu id and shows the title; SetFrame toggles the frame
/// sprite.
/// </summary>
public class SelectServerListItem : LanguageUtil
{
	[UnityEngine.HideInInspector]
	public int menuId;

	public UILabel label;

	public UISprite frame;

	public void SetData(int _menuId, string _title, bool _isSetFrame)
	{
		menuId = _menuId;

		label.text = _title;

		SetFrame(_isSetFrame);
	}

	public void SetFrame(bool isSetFrame)
	{
		frame.enabled = isSetFrame;
	}
}
