using UnityEngine;

// The tiles that mark an attack's range on the field; their texture is unloaded with the battle.
public class BattleRangeBlock : MonoBehaviour
{
	public Texture2D blockTexture;

	public void FreeTexture()
	{
		if (blockTexture)
			Resources.UnloadAsset(blockTexture);
	}
}
