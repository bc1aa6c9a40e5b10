/*
 * Copies the world record title from the list entry into this item's label.
 */
using UnityEngine;

public class LeagueRankingWorldRecordItem : LanguageUtil
{
    // タイトル
    public UILabel titleLabel = null;

    /// <summary>
    /// ランキング表示世界記録を設定
    /// </summary>
    /// <param name="record">ランキング世界記録情報</param>
    public void SetRankingWorldRecordItem( InfiniteScrollLeagueRankingWorldRecordListItem.LeagueRankingWorldRecord record )
    {
        titleLabel.text = record.title;
    }
}
