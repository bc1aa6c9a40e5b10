/*
 * Shows a league banner, either by loading an image file named from an id or season type, or by
 * taking a downloaded image from the league banner cache. The two InitializeBanner forms differ in
 * format argument, size, depth and position. Both remove any BoxCollider on the object.
 */
using UnityEngine;

public class BannerLeagueStageBase : LanguageUtil
{
    public TextureString textureString;
    public UITexture texture;

    public void Initialize(uint _imageId)
    {
        if (textureString == null)
            textureString = gameObject.AddComponent<TextureString>();

        if (texture == null)
            texture = gameObject.AddComponent<UITexture>();

        // The id is zero-padded to five digits, so 3 becomes img_league_banner_00003.
        textureString.fileName = string.Format("{0}{1:D5}", "img_league_banner_", _imageId);
        textureString.SetTexture(ResourceManager.ShaderFormat.RGBA);
    }

    public void Initialize(RTPvPChampSeasonData.SeasonType _seasonType)
    {
        // The season type's numeric value is used as the image id.
        Initialize((uint)_seasonType);
    }

    public void InitializeBanner(int _stageId)
    {
        if (texture == null)
            texture = gameObject.AddComponent<UITexture>();
        string stageIdStr = string.Format(ed.playerParamInfo.useDownLoadLeagueBannerFormat, _stageId);

        // Without a cached image nothing changes, including the collider.
        if (!ed.leagueBanners.IsCache(stageIdStr))
            return;

        Texture2D tex = ed.leagueBanners[stageIdStr];
        texture.mainTexture = tex;
        texture.material = ResourceManager.CreateMaterial(tex);
        texture.width = 1000;
        texture.height = 567;
        // With a top pivot, the local position below places the banner's top edge.
        texture.pivot = UIWidget.Pivot.Top;
        transform.localPosition = new Vector3(0f, 45f);

        if (GetComponent<BoxCollider>())
        {
            Destroy(GetComponent<BoxCollider>());
        }

    }

    public void InitializeBanner(RTPvPChampSeasonData.SeasonType _seasonType, int _depth)
    {
        if (texture == null)
            texture = gameObject.AddComponent<UITexture>();
        // The season type value fills the same format string that takes stage ids in the other
        // overload.
        string stageIdStr = string.Format(ed.playerParamInfo.useDownLoadLeagueBannerFormat, (int)_seasonType);

        if (!ed.leagueBanners.IsCache(stageIdStr))
            return;

        Texture2D tex = ed.leagueBanners[stageIdStr];
        texture.mainTexture = tex;
        texture.material = ResourceManager.CreateMaterial(tex);
        texture.width = 884;
        texture.height = 503;
        texture.pivot = UIWidget.Pivot.Top;
        texture.depth = _depth;
        transform.localPosition = new Vector3(0f, 390f);

        if (GetComponent<BoxCollider>())
        {
            Destroy(GetComponent<BoxCollider>());
        }

    }
}
