/*
 * Shows a countdown for rookie products that end three days after tutorial_end_date. Update
 * refreshes the label every frame, and the finished callback runs once when less than one second
 * remains. Initialize sets the layout before storing the callback, so the timer refresh inside
 * SetSize cannot call the new callback; the first Update can.
 */
using UnityEngine;

public class RookieProductObject : LanguageUtil
{
	public UISprite frame_bg;
	public UISprite frame_Top;
	public UISprite frame_Buttom;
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
		frame_bg.enabled = _active;
		frame_Top.enabled = _active;
		frame_Buttom.enabled = _active;
		rookieBG.enabled = _active;
		rookieIcon.enabled = _active;
		timerLabel.enabled = _active;
	}

	void SetTimer(System.DateTime _end_date)
	{
		// The deadline is tutorial_end_date plus 3 days. Below 60 minutes left the label switches
		// to the _Last colours, so 59 minutes shows the last-hour gradient.
		System.DateTime condEndDate = _end_date.AddDays(3);
		System.TimeSpan timeSpan = condEndDate - TimeUtility.GetNow();
		timerLabel.gradientTop  = timeSpan.TotalMinutes >= 60.0 ? GameConfig.RookieProductLimitedColor.top : GameConfig.RookieProductLimitedColor_Last.top;
		timerLabel.gradientBottom  = timeSpan.TotalMinutes >= 60.0 ? GameConfig.RookieProductLimitedColor.bottom : GameConfig.RookieProductLimitedColor_Last.bottom;
		timerLabel.text = ed.GetRemainTimeText(condEndDate);
		

		// finished is cleared after it runs, so it fires only once while the label keeps updating
		// past the deadline.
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
		// A count of 0 hides every widget. Counts 1 and 2 differ only in frame height, 180 versus
		// 320. Any other count leaves the widgets as they were.
		switch (_rookieProductCount)
		{
			case 0:
				SetActive (false);
				break;
			case 1:
				SetActive (true);
				frame_bg.height = 180;
				rookieIcon.width = 125;
				rookieIcon.height = 97;
				SetTimer(ed.userInfo.playerData.tutorial_end_date);
				break;
			case 2:
				SetActive (true);
				frame_bg.height = 320;
				rookieIcon.width = 125;
				rookieIcon.height = 97;
				SetTimer(ed.userInfo.playerData.tutorial_end_date);
				break;
		}
	}
}
