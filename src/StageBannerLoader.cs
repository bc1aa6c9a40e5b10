using UnityEngine;

/// <summary>
/// Loads one stage's banner image from the download host into its texture; a later request
/// replaces an earlier one still loading.
/// </summary>
public class StageBannerLoader : MonoBehaviour
{
	public UITexture texture;

	private string requestedPath;

	// Where a stage's banner image is on the download host.
	public static string TexturePath(GameConfig.StageCategory _category, int _imageId)
	{
		return "texture/banner/stage/" + _category.ToString().ToLowerInvariant() + "/" + _imageId + ".png";
	}

	public void LoadIconTexture(GameConfig.StageCategory _category, int _imageId)
	{
		if (_imageId <= 0)
		{
			requestedPath = null;
			texture.enabled = false;
			return;
		}
		string path = TexturePath(_category, _imageId);
		requestedPath = path;
		texture.enabled = false;
		SingleObject<AssetBundleResource.ABRManager>.instance.StartCoroutine(
			SingleObject<AssetBundleResource.ABRManager>.instance.LoadTextureCoroutine(path, false, loaded =>
			{
				// Only the latest request is shown; the row may have been reused meanwhile.
				if (this == null || requestedPath != path || loaded == null)
				{
					return;
				}
				texture.mainTexture = loaded;
				texture.enabled = true;
			}));
	}
}
