/*
 * Holds a gloss sprite and its three tweens. SetGloss shows or hides the sprite, and
 * ResetToBeginningAllTween rewinds the alpha, position and scale tweens without playing them.
 */
using UnityEngine;

public class LeaguePlateGloss : MonoBehaviour {
	public UISprite glossSprite;
	public TweenPosition tweenPosition;
	public TweenAlpha tweenAlpha;
	public TweenScale tweenScale;

	public void SetGloss (bool isActive) {
		glossSprite.gameObject.SetActive (isActive);
	}

	public void ResetToBeginningAllTween () {
		tweenAlpha.ResetToBeginning ();
		tweenPosition.ResetToBeginning ();
		tweenScale.ResetToBeginning ();
	}
}
