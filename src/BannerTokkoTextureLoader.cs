/*
 * Loads a special banner image whose file name ends in a suffix, chosen from a stage category or
 * fixed for league. InitializeBanner adds the string loader and texture components when they are
 * absent. It loads only when a suffix exists, and it always applies the depth.
 */
using UnityEngine;

public class BannerTokkoTextureLoader : LanguageUtil
{
    [HideInInspector]
    public TextureString textureString;
    [HideInInspector]
    public UITexture texture;

    public void Initialize(GameConfig.StageCategory _category, int _depth = 0)
    {
        InitializeBanner(_depth, () =>
        {
            switch (_category)
            {
                case GameConfig.StageCategory.Story: return "story";
                case GameConfig.StageCategory.StoryHard: return "story";
                // An empty name means no image is loaded for this category.
                case GameConfig.StageCategory.Trial: return string.Empty;
                case GameConfig.StageCategory.SRoad: return "road";
                case GameConfig.StageCategory.SideStoryHard: return "gaiden";
                case GameConfig.StageCategory.SideStory: return "gaiden";
                case GameConfig.StageCategory.Event: return string.Empty;
                case GameConfig.StageCategory.Arena: return "pvp";
                default: return string.Empty;
            }
        });
    }

    public void InitializeLeague(int _seasonId, int _depth = 0)
    {
        // The same suffix is used for every season.
        InitializeBanner(_depth, () => { return "ninkai2"; });
    }

    private void InitializeBanner(int _depth = 0, System.Func<string> getBannerName = null)
    {
        if (textureString == null)
            textureString = gameObject.AddComponent<TextureString>();

        if (texture == null)
            texture = gameObject.AddComponent<UITexture>();

        // getBannerName defaults to null, but both callers here pass a function.
        string _banName = getBannerName();

        if (!string.IsNullOrEmpty(_banName))
        {
            // Example: Story gives img_tokko_banner_story.
            textureString.fileName = string.Format("{0}{1}", "img_tokko_banner_", _banName);
            textureString.SetTexture(ResourceManager.ShaderFormat.RGBA);
        }

        texture.depth = _depth;
    }
}
