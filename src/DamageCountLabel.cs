using UnityEngine;

// A number drawn from a texture font (the damage count); its digits texture is unloaded with the
// battle.
public class DamageCountLabel : MonoBehaviour
{
	public Texture2D fontTexture;

	public void FreeTexture()
	{
		if (fontTexture)
			Resources.UnloadAsset(fontTexture);
	}
}
