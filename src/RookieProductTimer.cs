/*
 * Shows the same three-day rookie countdown as the product frame version, but without frame
 * sprites. The label refreshes every frame, and finished runs once when under one second remains.
 */
using UnityEngine;

public class RookieProductTimer : LanguageUtil
{
	public UITexture rookieIcon;
	public UISprite rookieBG;
	public UILabel timerLabel;

	public System.Action finished;

	public void Initialize(int _rookieProductCount, System.Action _finished)
	{
		// Set
		SetSize(_rookieProductCount);

		finished = _finished;
	}

	void SetActive(bool _active)
	{
		rookieBG.enabled = _active;
		rookieIcon.enabled = _active;
		timerLabel.enabled = _active;
	}

	void SetTimer(System.DateTime _end_date)
	{
		// The deadline is three days after tutorial_end_date, and under 60 minutes left uses the
		// _Last gradient.
		System.DateTime condEndDate = _end_date.AddDays(3);
		System.TimeSpan timeSpan = condEndDate - TimeUtility.GetNow();
		timerLabel.gradientTop  = timeSpan.TotalMinutes >= 60.0 ? GameConfig.RookieProductLimitedColor.top : GameConfig.RookieProductLimitedColor_Last.top;
		timerLabel.gradientBottom  = timeSpan.TotalMinutes >= 60.0 ? GameConfig.RookieProductLimitedColor.bottom : GameConfig.RookieProductLimitedColor_Last.bottom;
		timerLabel.text = ed.GetRemainTimeText(condEndDate);

		// Setting finished to null after the call keeps it from firing again on later frames.
		if( timeSpan.TotalSeconds < 1.0 && finished != null)
		{
			finished();
			finished = null;
		}
	}

	void Update()
	{
		SetTimer(ed.userInfo.playerData.tutorial_end_date);
	}

	//-----------------------
	// UI設定

	void SetSize(int _rookieProductCount)
	{
		// Counts 1 and 2 give the same layout, 0 hides everything, and any other value changes
		// nothing.
		switch (_rookieProductCount)
		{
			case 0:
				SetActive (false);
				break;
			case 1:
				SetActive (true);
				rookieIcon.width = 125;
				rookieIcon.height = 97;
				SetTimer(ed.userInfo.playerData.tutorial_end_date);
				break;
			case 2:
				SetActive (true);
				rookieIcon.width = 125;
				rookieIcon.height = 97;
				SetTimer(ed.userInfo.playerData.tutorial_end_date);
				break;
		}
	}
}
