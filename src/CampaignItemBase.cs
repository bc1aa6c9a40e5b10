/*
 * A single campaign banner label. Its label is styled from a UIInfoBase record, which sets the
 * color, size, font, style and an optional gradient. SetInfo shows localized text formatted with a
 * correction value. SetJewelCampaignInfo instead shows the time left until an end date, uses the
 * second gradient in the last hour, and marks the item as rookie. From then on, Update rewrites
 * the label every frame with a countdown to the tutorial end date plus three days.
 * CampaignItemController drives the item's fade and scale tweens through SetOnFinished and the
 * Restart methods.
 */
using System;
using UnityEngine;

public class CampaignItemBase : MonoBehaviour {
	/// <summary>
	/// A pair of colors for the label's top and bottom gradient.
	/// </summary>
	public class Gradation {
		public Color top;
		public Color bottom;

		public Gradation(Color _top, Color _bottom) {
			top		= _top;
			bottom	= _bottom;
		}
	}

	public class UIInfoBase {
		public CampaignItemBase.Gradation gradation;
		public CampaignItemBase.Gradation gradation2;
		public Color fontColor;
		public string text;
		public int fontSize;
		public UILabel.LanguageFontType fontType;
		public FontStyle fontStyle;

		/// <summary>
		/// Copies field by field; the Gradation objects are shared with the source, not duplicated.
		/// </summary>
		public UIInfoBase(CampaignItemBase.UIInfoBase uiInfo) {
			gradation	= uiInfo.gradation;
			gradation2	= uiInfo.gradation2;
			fontColor	= uiInfo.fontColor;
			text		= uiInfo.text;
			fontSize	= uiInfo.fontSize;
			fontType	= uiInfo.fontType;
			fontStyle	= uiInfo.fontStyle;
		}

		public UIInfoBase(Color _fontColor, string _text, int _fontSize,
			UILabel.LanguageFontType _fontType, FontStyle _fontStyle,
			CampaignItemBase.Gradation _gradation = null) {

			fontColor	= _fontColor;
			text		= _text;
			gradation	= _gradation;
			// SetInfo reads only the first gradient, so this constructor leaves the second one
			// empty.
			gradation2	= null;
			fontSize	= _fontSize;
			fontType	= _fontType;
			fontStyle	= _fontStyle;
		}

		public UIInfoBase(Color _fontColor, string _text, int _fontSize,
			UILabel.LanguageFontType _fontType, FontStyle _fontStyle,
			CampaignItemBase.Gradation _gradation, CampaignItemBase.Gradation _gradation2) {

			fontColor	= _fontColor;
			text		= _text;
			gradation	= _gradation;
			gradation2	= _gradation2;
			fontSize	= _fontSize;
			fontType	= _fontType;
			fontStyle	= _fontStyle;
		}
	}

	public TweenScale tweenScale;
	public TweenAlpha tweenAlpha;
	public UILabel label;
	/// <summary>
	/// Set by SetJewelCampaignInfo. It makes Update refresh the countdown each frame and lets
	/// CampaignItemController skip this item when rookie products are not released.
	/// </summary>
	public bool isRookieCampaign;

	private ExternalData ed
	{
		get { return ExternalData.instance; }
	}

	private void Update()
	{
		if( this.isRookieCampaign )
		{
			// This recomputes from the tutorial end date plus three days each frame, not from the
			// date given to SetJewelCampaignInfo.
			this.label.text = ed.GetRemainTimeText( ed.userInfo.playerData.tutorial_end_date.AddDays(3) );
		}
	}

	public void SetJewelCampaignInfo(CampaignItemBase.UIInfoBase _base, float correction, DateTime _end_date) {
		label.color		= _base.fontColor;
		label.text		= ed.GetRemainTimeText( _end_date );	
		label.fontSize	= _base.fontSize;
		label.LanguageFontTypeData = _base.fontType;
		label.fontStyle	= _base.fontStyle;

		if (_base.gradation != null) {
			label.applyGradient = true;
			// An end date 45 minutes away has TotalMinutes below 60, so the second gradient is
			// used; 90 minutes away keeps the first.
			if( ( _end_date - TimeUtility.GetNow() ).TotalMinutes < 60.0f ) {
				label.gradientTop	= _base.gradation2.top;
				label.gradientBottom= _base.gradation2.bottom;
			} else {
				label.gradientTop	= _base.gradation.top;
				label.gradientBottom= _base.gradation.bottom;
			}
		} else {
			label.applyGradient = false;
		}

		isRookieCampaign = true;
	}

	public void SetInfo(CampaignItemBase.UIInfoBase _base, float correction) {
		label.color		= _base.fontColor;
		// _base.text is a language key; the localized string is used as a format string with
		// correction as its first argument.
		label.text		= string.Format(ed.GetLanguageData(_base.text), correction);	
		label.fontSize	= _base.fontSize;
		label.LanguageFontTypeData = _base.fontType;
		label.fontStyle	= _base.fontStyle;

		if (_base.gradation != null) {
			label.applyGradient	= true;
			label.gradientTop	= _base.gradation.top;
			label.gradientBottom= _base.gradation.bottom;
		} else {
			label.applyGradient	= false;
		}
	}

	/// <summary>
	/// CampaignItemController registers its callback here so that the end of a fade advances to the
	/// next item.
	/// </summary>
	public void SetOnFinished(EventDelegate alphaCallback) {
		tweenAlpha.AddOnFinished(alphaCallback);
	}

	/// <summary>
	/// Rewinds the fade and plays it forward again, so the finish callback fires once more at its
	/// end.
	/// </summary>
	public void RestartTweenAlpha() {
		tweenAlpha.ResetToBeginning();
		tweenAlpha.PlayForward();
	}

	public void RestartTweenScale(){
		tweenScale.ResetToBeginning();
		tweenScale.PlayForward();
	}
}
