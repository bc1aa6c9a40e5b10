using UnityEngine;

/// <summary>
/// One footer button: it lights (flash sprite) while pressed, and stays lit while one of its
/// scenes is open unless isForceFlash is set.
/// </summary>
public class CommonFooterObject : MonoBehaviour
{
	// The scenes this button leads to.
	public SceneList[] scene = new SceneList[0];
	public bool isForceFlash;
	public UISprite flashSprite;

	public void SetFlashOn()
	{
		flashSprite.gameObject.SetActive(true);
	}

	public void SetFlashOff()
	{
		flashSprite.gameObject.SetActive(false);
	}

	// NGUI's press event.
	private void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			SingleObject<UIManager>.instance.OnPressFooter(this);
		}
		else
		{
			SingleObject<UIManager>.instance.OnReleaseFooter(this);
		}
	}
}
