using UnityEngine;

/// <summary>
/// The background picture behind a unit drawn from the gasha.
/// </summary>
public class UnitGashaBgBase : LanguageUtil
{
	public UITexture bgTexture;

	public void Initialize(int imageId)
	{
		AssetBundleResource.ABRManager abrm = SingleObject<AssetBundleResource.ABRManager>.instance;
		abrm.StartCoroutine(abrm.LoadTextureCoroutine(string.Format("texture/gashabg/gashabg_{0:D4}.png", imageId), false, (texture) =>
		{
			if (this != null)
			{
				bgTexture.mainTexture = texture;
				bgTexture.material = ResourceManager.CreateMaterial(texture);
			}
		}));
	}
}
