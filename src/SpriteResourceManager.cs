using UnityEngine;

// Holds the effect sprites of the battle; a skill's effects are let go when it ends.
public class SpriteResourceManager : SingleObject<SpriteResourceManager>
{
	public void UnLoadEffect()
	{
		Resources.UnloadUnusedAssets();
	}
}
