/*
 * Displays one selectable plate in a league ranking list. Awake builds the plate object from a
 * prefab. SetRankingPlateItem then styles the plate according to the ranking plate type currently
 * selected in shared data, and shows or hides the selection highlight.
 */
using UnityEngine;

public class LeagueRankingPlateItem : LanguageUtil
{
    // プレートプレハブ
    public GameObject leaguePlatePrefab = null;
    // プレートアンカー
    public Transform leaguePlateAnchor = null;
    // 選択スプライト
    public GameObject selectSprite = null;
    // プレート
    private LeagueLeaguePlate leaguePlate = null;

    /// <summary>
    /// Awake
    /// </summary>
    public void Awake()
    {
        // The plate is created once, here, so SetRankingPlateItem must run only after Awake.
        leaguePlate = ResourceManager.CreateObject<LeagueLeaguePlate>( leaguePlatePrefab,leaguePlateAnchor );
    }

    /// <summary>
    /// ランキング表示プレートを設定
    /// </summary>
    /// <param name="rankingPlate">ランキング情報</param>
    public void SetRankingPlateItem( InfiniteScrollLeagueRankingPlateListItem.LeagueRankingPlate rankingPlate )
    {
        // プレートのタイプ
        LeagueLeaguePlate.PlateType plateType = LeagueLeaguePlate.PlateType.LargeLeague;
        // 現在選択中のタイプによって変更
        switch( ed.selectedRankingPlateType )
        {
            // 階級プレート
            case ExternalData.LeagueRankingPlateType.League:
                // League maps to LargeLeague and Title maps to LargeTitle; any other selected type
                // keeps the LargeLeague default set above.
                plateType = LeagueLeaguePlate.PlateType.LargeLeague;
                break;
            // 称号プレート
            case ExternalData.LeagueRankingPlateType.Title:
                plateType = LeagueLeaguePlate.PlateType.LargeTitle;
                break;
        }

        // プレートを設定
        leaguePlate.SetLeaguePlate( plateType,rankingPlate.seasonId,rankingPlate.titleId );

        // 選択スプライトの表示変更
        selectSprite.SetActive( rankingPlate.isSelected );
    }
}
