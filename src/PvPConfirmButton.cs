using UnityEngine;

/// <summary>
/// The arena's start button: tappable, with a white label, only while an arena is open.
/// </summary>
public class PvPConfirmButton : MonoBehaviour
{
	public BoxCollider collider;
	public UILabel labelObject;

	public void SetEnabled(bool _isEnabled)
	{
		collider.enabled = _isEnabled;
		labelObject.color = _isEnabled ? Color.white : Color.gray;
	}
}
