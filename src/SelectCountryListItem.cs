/// <summary>
/// One country row. SetData stores the menu id and the country and currency codes, and shows the
/// country name. SetFrame turns the frame sprite on or off, either through SetData or by itself.
/// </summary>
public class SelectCountryListItem : LanguageUtil
{
	[UnityEngine.HideInInspector]
	public int menuId;

	public UISprite frame;

	public string countryCode;

	public string currencyCode;

	public UILabel countryName;

	public void SetData(int _menuId, string _countryCode, string _currencyCode, string _countryName, bool _isSetFrame)
	{
		menuId = _menuId;
		countryCode = _countryCode;
		currencyCode = _currencyCode;
		countryName.text = _countryName;
		SetFrame(_isSetFrame);
	}

	public void SetFrame(bool isSetFrame)
	{
		frame.enabled = isSetFrame;
	}
}
