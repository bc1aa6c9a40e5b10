using UnityEngine;

// The screen tint that shows the battle runs at a raised speed.
public class BattleAddBlend : MonoBehaviour
{
	public UITexture blendTexture;

	public bool blend
	{
		get { return blendTexture.gameObject.activeSelf; }
		set { blendTexture.gameObject.SetActive(value); }
	}
}
