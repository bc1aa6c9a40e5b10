/*
 * Shows a tower stage banner in one of two ways: it loads an image file named from a padded id, or
 * it takes a downloaded image keyed by stage id from the tower banner cache and sizes it to 540 by
 * 137.
 */
using UnityEngine;

public class BannerTowerStageBase : LanguageUtil
{
    public TextureString textureString;
    public UITexture texture;

    public void Initialize(uint _imageId)
    {
        if (textureString == null)
            textureString = gameObject.AddComponent<TextureString>();

        if (texture == null)
            texture = gameObject.AddComponent<UITexture>();

        // The id is padded to five digits, so 7 gives img_tower_banner_00007.
        textureString.fileName = string.Format("{0}{1:D5}", "img_tower_banner_", _imageId);
        textureString.SetTexture(ResourceManager.ShaderFormat.RGBA);
    }

    public void InitializeBanner(int _stageId)
    {
        if (texture == null)
            texture = gameObject.AddComponent<UITexture>();
        string stageIdStr = string.Format(ed.playerParamInfo.useDownLoadTowerBannerFormat, _stageId);

        // When no image is cached, the texture stays as it was.
        if (!ed.towerMissionBanners.IsCache(stageIdStr))
            return;

        Texture2D tex = ed.towerMissionBanners[stageIdStr];
        texture.mainTexture = tex;
        texture.material = ResourceManager.CreateMaterial(tex);
        texture.width = 540;
        texture.height = 137;
    }
}
