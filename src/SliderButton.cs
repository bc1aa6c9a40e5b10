/*
 * Two-state toggle. Init sets the tween endpoints and snaps the thumb without animating. SetState
 * flips IsState and plays the tween forward or in reverse. SetButtonBg, which subclasses override,
 * picks the look for the current state; SetState does not call it.
 */
using UnityEngine;

public class SliderButton : MonoBehaviour 
{
	public UISprite Bg;
	public UISprite ThumbSprite;
	public TweenPosition tweenPosition;
	public bool IsState;
	public Vector3 startPosition;
	public Vector3 endPositon;

	public ExternalData ed {
		get { return SingleObject<ExternalData>.instance; }
	}

	public void Init(bool _isEnable)
	{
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

	public virtual void SetState()
	{
		this.IsState = !this.IsState;

		if (this.IsState) {
			this.tweenPosition.Play();
		} else {
			this.tweenPosition.PlayReverse();
		}
	}

	public virtual void SetButtonBg()
	{
		if (this.IsState) {
			this.Bg.spriteName = "00_on";
		} else {
			this.Bg.spriteName = "00_off";
		}
	}
}
