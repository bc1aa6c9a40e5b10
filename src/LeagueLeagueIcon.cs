/*
 * Shows a league icon that stays hidden from Awake until SetLeagueIcon runs. SetLeagueIcon chooses
 * the small or large sprite name for the leagueId from ExternalData according to iconType and
 * ignores seasonId. Large and any other iconType use the large sprite.
 */
using UnityEngine;

public class LeagueLeagueIcon : MonoBehaviour
{
    public enum IconType
    {
        Large, Small
    }
    public IconType iconType;

    public UISprite leagueIconSprite;

    private ExternalData ed
    {
        get { return SingleObject<ExternalData>.instance; }
    }

    private void Awake()
    {
        leagueIconSprite.gameObject.SetActive(false);
    }

    public void SetLeagueIcon(uint seasonId, uint leagueId)
    {
        leagueIconSprite.gameObject.SetActive(true);

        switch (this.iconType)
        {
            case IconType.Small:
                leagueIconSprite.spriteName = ed.GetSmallLeagueIconSpriteName(leagueId);
                break;
            default:
                leagueIconSprite.spriteName = ed.GetLargeLeagueIconSpriteName(leagueId);
                break;
        }

        // Resizes the widget to the chosen sprite's native size, since the large and small sprites
        // have different sizes.
        leagueIconSprite.MakePixelPerfect();
    }

    public void SetDepth(int depth)
    {
        leagueIconSprite.depth = depth;
    }

}
