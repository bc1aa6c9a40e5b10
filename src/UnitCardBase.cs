using UnityEngine;

/// <summary>
/// A unit's card picture. It sits under a trimming root (CreateTrimmingStructure), which the
/// display places; the picture itself is moved and scaled inside it by the card's trimming.
/// </summary>
public class UnitCardBase : LanguageUtil
{
	public UITexture cardTexture;

	// Makes the root the display parents; the card hangs under it. Returns the root.
	public GameObject CreateTrimmingStructure()
	{
		GameObject root = new GameObject("CardTrimming");
		root.layer = gameObject.layer;
		transform.parent = root.transform;
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
		return root;
	}

	// The unit's card picture, with its card effect (named by the picture's number: card_1001) layered over it.
	public void Initialize(Texture2D texture)
	{
		cardTexture.mainTexture = texture;
		cardTexture.material = ResourceManager.CreateMaterial(texture);
		cardTexture.SetDimensions(texture.width, texture.height);
		uint id = uint.Parse(texture.name.Substring(texture.name.LastIndexOf('_') + 1));
		SingleObject<MIROVIA.NGUI.Effect.Resource.NGUIEffectResourceManager>.instance.SetCardEffect(id, cardTexture);
	}

	public void ReflectTrimming(DataCardTrimming trimming)
	{
		if (trimming == null)
		{
			return;
		}
		cardTexture.transform.localPosition = trimming.GetPosition();
		cardTexture.transform.localScale = trimming.GetScalef();
	}
}
