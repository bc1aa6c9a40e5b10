using UnityEngine;

// The ink-brush trail of a secret technique.
public class SumiLine : TrailEffect
{
	[SerializeField] Texture2D lineTexture;

	public void FreeTexture()
	{
		if (lineTexture)
			Resources.UnloadAsset(lineTexture);
	}
}
