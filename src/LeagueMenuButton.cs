/*
 * A menu button that SetUp(false) grays out by tinting its sprite and name texture and disabling
 * its collider; SetUp returns the button for chaining. UpdateAlpha changes only the sprite's alpha
 * and keeps its RGB.
 */
using UnityEngine;
using ExitGames.Client.Photon;

public class LeagueMenuButton : MonoBehaviour
{
	public UISprite sprite;
	public UITexture nameTexture;
	public BoxCollider collider;

	public LeagueMenuButton SetUp (bool _isEnable) {
		// Passing true changes nothing, so it does not restore a previously grayed button.
		if (!_isEnable) {
			Color color = Color.gray;
			nameTexture.color = color;
			sprite.color = color;
			collider.enabled = false;
		}

		return this;
	}

	public void UpdateAlpha (float t) {
		Color original = sprite.color;
		sprite.color = new Color (original.r, original.g, original.b, t);
	}
}
