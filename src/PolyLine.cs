using UnityEngine;

// The trail a unit's move draws across the field.
public class PolyLine : TrailEffect
{
	[SerializeField] Texture2D lineTexture;

	public void FreeTexture()
	{
		if (lineTexture)
			Resources.UnloadAsset(lineTexture);
	}
}
