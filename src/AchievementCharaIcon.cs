/*
 * Builds a 256×256 UITexture icon for an achievement character, fills it through the shared
 * achievement-icon combiner and greys it out when the achievement is not yet earned; Create makes,
 * parents and places a ready icon.
 */
using UnityEngine;

public class AchievementCharaIcon : TextureCombinerCommon
{
    public void Initialize(uint _imageId, int depth)
    {
        // The texture size and combiner are assigned before base.Initialize(_imageId) runs, and
        // the depth is applied last.
        texture = gameObject.AddComponent<UITexture>();
        texture.width = 256;
        texture.height = 256;
        textureCombiner = ed.rm.achievementsCharaIconCombiner;
        base.Initialize(_imageId);
        SetDepth(depth);
    }

    /// <summary>
    /// 実績の達成可否を描画色に反映する
    /// </summary>
    /// <param name="isEnable">実績の達成済みフラグ</param>
    public void SetEnable(bool isEnable)
    {
        // Enabled icons draw in their own colours (white tint), and locked ones are tinted grey.
        SetColor(isEnable ? Color.white : Color.gray);
    }

    /// <summary>
    /// 実績アイコンの生成メソッド
    /// </summary>
    public static AchievementCharaIcon Create(int _imageId, Transform _parent, int _layer, int _posX, int _posY)
    {
        GameObject gameObject = new GameObject("AchievementCharaIcon_" + _imageId);
        gameObject.layer = _layer;
        AchievementCharaIcon achievementCharaIcon = gameObject.AddComponent<AchievementCharaIcon>();
        // Every icon made here gets the fixed depth 20.
        achievementCharaIcon.Initialize((uint)_imageId, 20);
        achievementCharaIcon.transform.parent = _parent;
        // Position and unit scale are set after parenting, so they apply in the parent's local
        // space.
        achievementCharaIcon.transform.localPosition = new Vector3((float)_posX, (float)_posY);
        achievementCharaIcon.transform.localScale = Vector3.one;
        return achievementCharaIcon;
    }
}
