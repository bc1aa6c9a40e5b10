using System;
using UnityEngine;

/// <summary>
/// Makes a description text or button follow its link when tapped.
/// </summary>
public class DescriptionClickURL : LanguageUtil
{
	private string urlText = string.Empty;
	private bool isPopupAction;

	public void SetUrlText(string _urlText, bool _isPopupAction)
	{
		urlText = _urlText;
		isPopupAction = _isPopupAction;
	}

	public void OnClick()
	{
		if (!string.IsNullOrEmpty(urlText))
		{
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume);
			UrlWorkFromString(urlText, null, isPopupAction);
		}
	}

	/// <summary>
	/// Opens a web link in the browser; a pop-up action first closes the description that shows it.
	/// </summary>
	public static void UrlWorkFromString(string _url, Action _finished, bool _isPopupAction)
	{
		if (_isPopupAction && SingleObject<TutorialManager>.instance.IsOpenDescriptionPage())
		{
			SingleObject<TutorialManager>.instance.tpm.OnClickDescriptionEvent();
		}
		string url = _url.Trim();
		if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
		{
			Application.OpenURL(url);
		}
		else
		{
			Debug.Log("DescriptionClickURL: no action for link " + url);
		}
		if (_finished != null)
		{
			_finished();
		}
	}
}
