/*
 * Puts an event stage banner on a UITexture in one of two ways: it loads an image file named from
 * an id, or it takes a downloaded image keyed by stage id. In the second case the banner is tinted
 * gray while the stage is closed.
 */
using UnityEngine;

public class BannerEventStageBase : LanguageUtil
{
    public TextureString textureString;
    public UITexture texture;

    public void Initialize(uint _imageId)
    {
        if (textureString == null)
            textureString = gameObject.AddComponent<TextureString>();

        if (texture == null)
            texture = gameObject.AddComponent<UITexture>();

        // The id is zero-padded to five digits, so 12 gives img_event_banner_00012.
        textureString.fileName = string.Format("{0}{1:D5}", "img_event_banner_", _imageId);
        textureString.SetTexture(ResourceManager.ShaderFormat.RGBA);
    }

    public void InitializeBanner(int _stageId)
    {
        if (texture == null)
            texture = gameObject.AddComponent<UITexture>();
        string stageIdStr = string.Format(ed.playerParamInfo.useDownLoadBannerFormat, _stageId);

        // If the image is not cached the method returns, and the texture keeps whatever it showed
        // before.
        if (!ed.eventMissionBanners.IsCache(stageIdStr))
            return;

        Texture2D tex = ed.eventMissionBanners[stageIdStr];
        texture.mainTexture = tex;
        texture.material = ResourceManager.CreateMaterial(tex);
        texture.width = 512;
        texture.height = 130;

        if (!ed.IsOpenStage((uint)_stageId))
        {
            texture.color = Color.gray;
        }
        else
        {
            texture.color = Color.white;
        }
    }
}
