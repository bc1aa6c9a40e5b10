/*
 * Toggle variant that also moves and relabels a caption. Init loads its two language strings on
 * first use, snaps the thumb to the end or start position without tweening, and redraws.
 * SetButtonBg picks the sprites, label position and text from IsState.
 */
using UnityEngine;

public class MissionModeSliderButton : SliderButton 
{
	public GameObject labelObject;
	public UILabel buttonLabel;

	private string normalString;
	private string hardString;

	/// <summary>
	/// Hides rather than overrides SliderButton.Init, so a call made through a SliderButton
	/// reference runs the base version and skips loading the strings.
	/// </summary>
	public void Init(bool _isEnable)
	{
		if (this.normalString == null) {
			this.normalString = ed.GetLanguageData("common_name_375");
		}

		if (this.hardString == null) {
			this.hardString = ed.GetLanguageData("common_name_376");
		}

		this.tweenPosition.from = this.startPosition;
		this.tweenPosition.to = this.endPositon;

		if (_isEnable) {
			ThumbSprite.transform.localPosition = this.tweenPosition.to;
		} else {
			ThumbSprite.transform.localPosition = this.tweenPosition.from;
		}

		this.IsState = _isEnable;
		SetButtonBg();
	}

	public override void SetButtonBg()
	{
		if (!IsState) {
			this.Bg.spriteName = "05_switch_bl";
			this.ThumbSprite.spriteName = "05_botan_bl";
			this.labelObject.transform.localPosition = new Vector3(-63, -5, 0);
			this.buttonLabel.text = this.normalString;
		} else {
			this.Bg.spriteName = "05_switch_red";
			this.ThumbSprite.spriteName = "05_botan";
			this.labelObject.transform.localPosition = new Vector3(-16, -5, 0);
			this.buttonLabel.text = this.hardString;
		}
	}
}
