/*
 * Builds a reward panel for league, title or ranking rewards. Awake pools five unit icons and five
 * item icons. Each SetRewardItem call first parks every pooled icon under the disabled anchor. It
 * then fills display slots 0 to 4 in a fixed priority order, sizes the window from how many slots
 * were used, and shifts anchors for the optional title-point or subtitle sections. Unit and item
 * icons share the same slot counter, so slot i uses either unitIconBases[i] or
 * presentIconBases[i], never both.
 */
using UnityEngine;
using System.Collections.Generic;
using RewardCommon;

/// <summary>
/// The icon pools are created once and reused by every SetRewardItem call. The display slot index
/// rewardCount picks the pool entry, so each list needs at least VIEW_COUNT entries.
/// </summary>
public class LeagueRewardItem : LanguageUtil
{
    // 報酬表示ユニットアイコルベースプレハブ
    public GameObject unitIconBasePrefab = null;
    // 報酬表示ユニットアイコルベーステクスチャプレハブ
    public GameObject unitIconTexturePrefab = null;
    // 報酬表示アイテムアイコルベースプレハブ
    public GameObject unitPresentIconBasePrefab = null;
    // プレミアムフレーム情報表示バッジプレハブ
    public GameObject leagueRankingFrameBadgePrefab = null;
    // プレミアムフレーム情報表示バッジ
    public LeagueRankingFrameBadge leagueRankingFrameBadge = null;
    // 報酬アイコンアンカー
    public Transform rewardIconAnchor = null;
    // グリッド
    public UIGrid grid = null;
    // 報酬アイコン有効アンカー
    public Transform enabledRewardIconAnchor = null;
    // 報酬アイコン無効アンカー
    public Transform disabledRewardIconAnchor = null;
    // 報酬報酬ラベルアンカー
    public Transform rewardLabelAnchor = null;
    // 称号報酬表示数量ラベル
    public UILabel rewardValue = null;
    // 報酬表示アイテムラベル
    public GameObject[] rewardItemLabels = null;
    // 報酬表示数量ラベル
    public UILabel[] rewardItemName = null;
    // 階級ポイントアンカー
    public Transform titlePointAnchor = null;
    // 階級ポイントラベル
    public UILabel titlePointValue = null;
    // 称号報酬サブタイトルアンカー
    public Transform subTitleAnchor = null;
    // 報酬枠ウィンドウ
    public UISprite windowFrame = null;
    // 報酬枠背景ウィンドウ
    public UISprite windowBg = null;
    // 左パーツ
    public Transform leftParts = null;
    // 右パーツ
    public Transform rightParts = null;
    // 枠のベース高さ
    private const int FRAME_BASE_HEIGHT = 240;
    // 背景のベース高さ
    private const int BG_BASE_HEIGHT = 220;
    // パーツ縦座標
    private const float PARTS_POSITION = -8;
    // 報酬一つあたりの高さ
    private const int REWARD_OFFSET = 30;
    // 階級ポイント表示分の高さ
    private const int TITLE_POINT_HEIGHT = 70;
    // サブタイトル表示分の高さ
    private const int SUBTITLE_HEIGHT = 80;
    // 報酬表示最大数
    private const int VIEW_COUNT = 5;
    // 通常サイズで表示できる報酬数
    private const int MAX_DISPLAY_COUNT_NORMAL = 4;
    // ジュエルのアイテムID
    private const uint ITEM_JEWEL_ID = 2;
    // ノーマルジェムのアイテムID
    private const uint ITEM_GEM_NORMAL_ID = 3;
    // レアジェムのアイテムID
    private const uint ITEM_GEM_RARE_ID = 4;
    // スペシャルジェムのアイテムID
    private const uint ITEM_GEM_SPECIAL_ID = 5;
    // コインのアイテムID
    private const uint ITEM_COIN_ID = 6;
    // FPのアイテムID
    private const uint ITEM_FP_ID = 7;
    // ユニットアイコンベースリスト
    private List<UnitIconBase> unitIconBases = new List<UnitIconBase>();
    // アイテムアイコンベースリスト
    private List<PresentIconBase> presentIconBases = new List<PresentIconBase>();

    /// <summary>
    /// Awake
    /// </summary>
    public void Awake()
    {
        // ユニットアイコンベースを生成
        for (int i = 0;i < VIEW_COUNT;i++)
        {
            // Icons are first parented under the enabled anchor. ResetRewardIcon later moves them
            // all to the disabled anchor, and only the icons used for a reward are moved back.
            UnitIconBase unitIconBase = ResourceManager.CreateObject<UnitIconBase>( unitIconBasePrefab,enabledRewardIconAnchor );
            // Each unit icon gets its own texture child, created from a separate prefab.
            unitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>( unitIconTexturePrefab,unitIconBase.transform );
            unitIconBases.Add( unitIconBase );
        }
        // アイテムアイコンベースを生成
        for (int i = 0 ; i < VIEW_COUNT ; i++)
        {
            // Item icons are pooled in the same number as unit icons because any slot may hold
            // either kind.
            PresentIconBase presentIconBase = ResourceManager.CreateObject<PresentIconBase>( unitPresentIconBasePrefab,enabledRewardIconAnchor );
            presentIconBases.Add( presentIconBase );
        }
    }

    /// <summary>
    /// 階級報酬リストプレートを設定
    /// </summary>
    /// <param name="reward">報酬情報</param>
    public void SetLeagueRewardItem(InfiniteScrollLeagueLeagueRewardListItem.LeagueLeagueReward reward)
    {
        // The three public setters differ only in the reward type they pass. That type picks the
        // header format and whether the title-point or subtitle section appears.
        SetRewardItem(ExternalData.LeagueRewardInfo.RewardType.League,reward);
    }

    /// <summary>
    /// 称号報酬リストプレートを設定
    /// </summary>
    /// <param name="reward">報酬情報</param>
    public void SetTitleRewardItem( InfiniteScrollLeagueTitleRewardListItem.LeagueTitleReward reward )
    {
        SetRewardItem( ExternalData.LeagueRewardInfo.RewardType.Title,reward );
    }

    /// <summary>
    /// 順位報酬リストアイテム設定
    /// </summary>
    /// <param name="reward">報酬</param>
    public void SetRankingRewardItem( InfiniteScrollLeagueRankingRewardListItem.LeagueRankingReward reward)
    {
        SetRewardItem( ExternalData.LeagueRewardInfo.RewardType.Ranking,reward );
    }

    /// <summary>
    /// リストプレートを設定
    /// </summary>
    /// <param name="rewardType">報酬情報の種類</param>
    /// <param name="reward">報酬情報</param>
    private void SetRewardItem( ExternalData.LeagueRewardInfo.RewardType rewardType,InfiniteScrollLeagueRewardListItemBase.LeagueRewardBase reward )
    {
        // 報酬アイコンをリセット
        ResetRewardIcon();

        // 報酬取得数量ラベルを設定
        if( rewardType != ExternalData.LeagueRewardInfo.RewardType.Title )
        {
            // Non-title rewards put reward.name into the "common_name_423" language format string.
            // Title rewards, in the else branch, show the name unchanged.
            rewardValue.text = string.Format( ed.GetLanguageData( "common_name_423" ),reward.name );
        }
        else
        {
            // Title rewards use the raw name because no format string is applied in this branch.
            rewardValue.text = reward.name;
        }
        
        // 報酬を表示したかどうかのフラグ
        bool isShowJewel      = false;
        // Each flag lets its category be placed at most once. The loop below makes VIEW_COUNT
        // passes. In each pass, the first category in the if-else chain that has a value and is
        // not yet shown is placed. A pass in which no branch matches places nothing, so later
        // categories can be crowded out. For example, with units filling three slots plus a jewel
        // and a coin reward, FP and the frame are never shown.
        bool isShowCoin       = false;
        bool isShowFP         = false;
        bool isShowGemNormal  = false;
        bool isShowGemRare    = false;
        bool isShowGemSpecial = false;
        // The branch order sets the priority: units, gacha ticket, lottery ticket, jewel, special
        // gem, rare gem, normal gem, coin, FP, then frame. The two ticket branches use IDs from
        // the reward, while the other currency branches use the fixed item ID constants.
        bool isShowGashaTicket = false;
        bool isShowLotteryTicket = false;
        // The unit branch places every non-zero unit that ed.GetUnit can resolve, one slot each,
        // until five slots are filled. It then sets isShowUnit, so it runs only once. Its entry
        // check reads reward.units[0], because unitIndex is still 0 the first time it is
        // evaluated.
        bool isShowUnit       = false;
        bool isShowPremium    = false;

        // 表示している報酬の数
        int rewardCount = 0;
        // ユニットの添え字
        int unitIndex = 0;

        // 表示物ラベルを非表示にする
        for (int i = 0 ; i < VIEW_COUNT ; i++)
        {
            // Every label is hidden first, so only the slots filled by SetRewardText are visible
            // afterwards.
            rewardItemLabels[i].SetActive(false);
        }

        // 報酬数だけ繰り返す
	    for (int i = 0 ; i < VIEW_COUNT ; i++)
        {
            // 報酬表示最大数に達したら
            if ( rewardCount >= VIEW_COUNT )
            {
                // ブレイク
                break;
            }

            // ユニットが表示されていない　かつ　報酬ユニットIDが0でなければ
            if ( !isShowUnit && reward.units[unitIndex].unitId != 0 )
            {
                // 報酬ユニット分繰り返し
                foreach( RewardCommon.Unit unit in reward.units )
                {
                    // 報酬表示最大数に達したら
                    if ( rewardCount >= VIEW_COUNT )
                    {
                        // ブレイク
                        break;
                    }

                    // ユニットIDが0なら
                    if( unit.unitId == 0 )
                    {
                        // 次へ
                        continue;
                    }

                    // 存在するユニットか
                    Unit befUnit = ed.GetUnit( unit.unitId,GameConfig.BattleMode.Normal );

                    // nullでないならば
                    if( befUnit != null )
                    {
                        // ユニットアイコンを設定
                        SetRewardUnitIcon( rewardCount,unit );

                        // ユニット名ラベル
                        string unitName = ed.GetLanguageData(befUnit.langId);

                        // ラベル文言を設定
                        SetRewardText( rewardCount,unitName,unit.unitNum );
                        // 添え字をインクリメント
                        unitIndex++;
                        // 表示カウントをインクリメント
                        rewardCount++;
                    }
                }
                // ユニット表示ON
                isShowUnit = true;
            }
            // ガシャチケットが表示されていない　かつ　ガシャチケットIDが0でなければ
            else if( !isShowGashaTicket && reward.g_ticket_id > 0 )
            {
                // アイコンを表示
                SetRewardPresentIcon( rewardCount,reward.g_ticket_id, GameConfig.PresentItemType.GashaTicket );
                // 報酬テキストをセット
                SetRewardText( rewardCount,ed.GetGashaTicketName(reward.g_ticket_id), (int)reward.g_ticket_num );
                // ガシャチケット表示
                isShowGashaTicket = true;
                // 表示カウントをインクリメント
                rewardCount++;
            }
            // くじチケットが表示されていない　かつ　くじチケットIDが0でなければ
            else if( !isShowLotteryTicket && reward.lottery_id > 0 )
            {
                // アイコンを表示
                SetRewardPresentIcon( rewardCount,reward.lottery_id, GameConfig.PresentItemType.LotteryTicket );
                // 報酬テキストをセット
                SetRewardText( rewardCount,ed.GetLotteryTicketName(reward.lottery_id), (int)reward.lottery_num );
                // くじチケット表示
                isShowLotteryTicket = true;
                // 表示カウントをインクリメント
                rewardCount++;
            }
            // ジュエルが表示されていない　かつ　ジュエルが0でなければ
            else if ( !isShowJewel && reward.jewel > 0 )
            {
                // アイコンを表示
                SetRewardPresentIcon( rewardCount,ITEM_JEWEL_ID,GameConfig.PresentItemType.Jewel );
                // 報酬テキストをセット
                SetRewardText( rewardCount,ed.GetItemLanguage(ITEM_JEWEL_ID,0),reward.jewel );
                // ジュエル表示
                isShowJewel = true;
                // 表示カウントをインクリメント
                rewardCount++;
            }
            // スペシャルジェムが表示されていない　かつ　スペシャルジェムが0でなければ
            else if ( !isShowGemSpecial && reward.gemSpecial > 0 )
            {
                // アイコンを表示
                SetRewardPresentIcon( rewardCount,ITEM_GEM_SPECIAL_ID,GameConfig.PresentItemType.Gem_Special );
                // 報酬テキストをセット
                SetRewardText( rewardCount,ed.GetItemLanguage( ITEM_GEM_SPECIAL_ID,0 ), reward.gemSpecial );
                // スペシャルジェム表示
                isShowGemSpecial = true;
                // 表示カウントをインクリメント
                rewardCount++;
            }
            // レアジェムが表示されていない　かつ　レアジェムが0でなければ
            else if ( !isShowGemRare && reward.gemRare > 0 )
            {
                // アイコンを表示
                SetRewardPresentIcon( rewardCount,ITEM_GEM_RARE_ID,GameConfig.PresentItemType.Gem_Rare );
                // 報酬テキストをセット
                SetRewardText( rewardCount,ed.GetItemLanguage( ITEM_GEM_RARE_ID,0 ), reward.gemRare );
                // レアジェム表示
                isShowGemRare = true;
                // 表示カウントをインクリメント
                rewardCount++;
            }
            // ノーマルジェムが表示されていない　かつ　ノーマルジェムが0でなければ
            else if ( !isShowGemNormal && reward.gemNormal > 0 )
            {
                // アイコンを表示
                SetRewardPresentIcon( rewardCount,ITEM_GEM_NORMAL_ID,GameConfig.PresentItemType.Gem );
                // 報酬テキストをセット
                SetRewardText( rewardCount,ed.GetItemLanguage( ITEM_GEM_NORMAL_ID,0 ), reward.gemNormal );
                // ノーマルジェム表示
                isShowGemNormal = true;
                // 表示カウントをインクリメント
                rewardCount++;
            }
            // コインが表示されていない　かつ　コインが0でなければ
            else if ( !isShowCoin && reward.coin > 0 )
            {
                // アイコンを表示
                SetRewardPresentIcon( rewardCount,ITEM_COIN_ID,GameConfig.PresentItemType.Coin );
                // 報酬テキストをセット
                SetRewardText( rewardCount,ed.GetItemLanguage( ITEM_COIN_ID,0 ), reward.coin );
                // コイン表示
                isShowCoin = true;
                // 表示カウントをインクリメント
                rewardCount++;
            }
            // FPが表示されていない　かつ　FPが0でなければ
            else if ( !isShowFP && reward.fp > 0 )
            {
                // アイコンを表示
                SetRewardPresentIcon( rewardCount,ITEM_FP_ID,GameConfig.PresentItemType.FriendPoint );
                // 報酬テキストをセット
                SetRewardText( rewardCount,ed.GetItemLanguage( ITEM_FP_ID,0 ), reward.fp );
                // FP表示
                isShowFP = true;
                // 表示カウントをインクリメント
                rewardCount++;
            }
            // フレームが表示されていない　かつ　フレームIDが0でなければ
            else if( !isShowPremium && reward.frame_id > 0 )
            {
                // アイコンを表示
                SetRewardPresentIcon( rewardCount,reward.frame_id );

                // 名前ID
                uint nameId = reward.frame_id;
                // nameId対応先がリストに無い場合
                if( !GameConfig.leagueRankingFrameNameList.ContainsKey(nameId) )
                {
                    // 初期化
                    nameId = 0;
                }

                // 報酬テキストをセット
                SetRewardText( rewardCount,ed.GetLanguageData( GameConfig.leagueRankingFrameNameList[nameId] ) );
                // プレミアム表示
                isShowPremium = true;
                // 表示カウントをインクリメント
                rewardCount++;
            }
        }

        {
            // 階級ポイントラベル表示flag
            bool enabledTitlePoint = false;
            // サブタイトル表示flag
            bool enabledSubTitle = false;

            // 報酬タイプ別の表示情報
            switch( rewardType )
            {
                // League rewards show neither extra section. Title rewards show the title-point
                // block and Ranking rewards show the subtitle block. No type shows both.
                case ExternalData.LeagueRewardInfo.RewardType.League:
                break;
                case ExternalData.LeagueRewardInfo.RewardType.Title:
                    // 階級ポイント情報を表示
                    enabledTitlePoint = true;
                break;
                case ExternalData.LeagueRewardInfo.RewardType.Ranking:
                    // サブタイトル情報を表示
                    enabledSubTitle = true;
                break;
            }

            // 階級ポイントの表示を変更
            titlePointAnchor.gameObject.SetActive( enabledTitlePoint );
            // サブタイトルの表示を変更
            subTitleAnchor.gameObject.SetActive( enabledSubTitle );

            // それぞれのアンカーの座標をずらす
            float rewardOffset     = enabledTitlePoint ? -TITLE_POINT_HEIGHT    : 0;
            // Showing the title point moves the icon and subtitle anchors down by 70. Showing the
            // subtitle moves the label anchor down by a further 80. For a Title reward, icons sit
            // at Y -70 and labels at Y -70. For a Ranking reward, icons sit at 0 and labels at
            // -80.
            float rewardLabelOffset= enabledSubTitle   ? -SUBTITLE_HEIGHT       : 0;

            // それぞれのアンカーY座標を設定
            rewardIconAnchor.localPosition  = rewardIconAnchor.localPosition.SetY( rewardOffset );
            // The subtitle anchor follows the icon offset, so it sits directly below the
            // title-point block whenever that block is shown.
            subTitleAnchor.localPosition    = subTitleAnchor.localPosition.SetY( rewardOffset );
            // Labels stack both offsets, so they clear whichever extra section is visible.
            rewardLabelAnchor.localPosition = rewardLabelAnchor.localPosition.SetY( rewardOffset + rewardLabelOffset );

            // ウィンドウの高さを設定
            SetWindowHeight( rewardCount,enabledTitlePoint,enabledSubTitle );

            // グリッドのスケールサイズを設定
            float gridScaleSize = 1;

            // 報酬の数の分繰り返す
            for (int i = 0 ; i < VIEW_COUNT ; i++)
            {
                // 4つ以下なら
                if( rewardCount <= MAX_DISPLAY_COUNT_NORMAL)
                {
                    // The scale depends only on rewardCount, so every pooled icon gets the same
                    // value. For example, 4 rewards give a scale of 1 and 5 rewards give 0.9, with
                    // unused icons scaled as well.
                    gridScaleSize = 1;
                }
                // 5つ以上なら
                else
                {
                    gridScaleSize = 0.9f;
                }

                // スケールサイズを変更
                unitIconBases[i].transform.localScale       = Vector3.one * gridScaleSize;
                presentIconBases[i].transform.localScale    = Vector3.one * gridScaleSize;
            }
            // 数が4つ以内ならば
            if ( rewardCount <= MAX_DISPLAY_COUNT_NORMAL )
            {
                // Up to four rewards use 150-wide cells. Five rewards shrink the cells to 120 to
                // match the 0.9 icon scale.
                grid.cellWidth = 150;
            }
            else
            {
                grid.cellWidth = 120;
            }

            // グリッドを有効にする
            grid.enabled = true;
        }
    }

    /// <summary>
    /// 報酬アイコンをリセット
    /// </summary>
    private void ResetRewardIcon()
    {
        // ユニットアイコンベースリスト繰り返し
        foreach( UnitIconBase unitIconBase in unitIconBases )
        {
            // 表示をOFF
            unitIconBase.gameObject.SetActive(false);
            // 非表示アンカーに移動
            unitIconBase.transform.parent = disabledRewardIconAnchor;
        }

        // アイテムアイコンベースリスト繰り返し
        foreach( PresentIconBase presentIconBase in presentIconBases )
        {
            // 表示をOFF
            presentIconBase.gameObject.SetActive(false);
            // 非表示アンカーに移動
            presentIconBase.transform.parent = disabledRewardIconAnchor;
        }
        // プレミアムフレーム情報表示バッジオブジェクトが存在する場合
        if( leagueRankingFrameBadge != null )
        {
            // 表示をOFF
            leagueRankingFrameBadge.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 報酬目的ユニットアイコン設定
    /// </summary>
    /// <param name="index">添え字</param>
    /// <param name="rewardUnit">ユニットデータ</param>
    private void SetRewardUnitIcon(int index, RewardCommon.Unit rewardUnit)
    {
        // The icon is activated and filled before it is moved back under the enabled anchor, where
        // it joins the grid.
        unitIconBases[index].gameObject.SetActive(true);
        unitIconBases[index].EditUnitData(rewardUnit);
        unitIconBases[index].transform.parent = enabledRewardIconAnchor;
    }

    /// <summary>
    /// 報酬アイテムアイコン設定
    /// </summary>
    /// <param name="index">添え字</param>
    /// <param name="id">id</param>
    /// <param name="type">アイテムタイプ</param>
    private void SetRewardPresentIcon( int index, uint id,GameConfig.PresentItemType type )
    {
        // The item type together with the ID builds the PresentItemData, which is how currencies
        // and tickets are told apart.
        presentIconBases[index].gameObject.SetActive(true);
        presentIconBases[index].EditItemData( new PresentItemData( type,id ) );
        presentIconBases[index].transform.parent = enabledRewardIconAnchor;
    }

    /// <summary>
    /// 報酬アイテムアイコン設定(明示的にフレームかどうかの情報をつけてやる)
    /// </summary>
    /// <param name="index">添え字</param>
    /// <param name="_frameId">フレームID</param>
    private void SetRewardPresentIcon( int index, uint _frameId)
    {
        // The frame overload passes the raw frame ID to EditItemData and also attaches a premium
        // frame badge.
        presentIconBases[index].gameObject.SetActive(true);
        presentIconBases[index].EditItemData(_frameId);
        presentIconBases[index].transform.parent = enabledRewardIconAnchor;

        // プレミアムフレーム情報表示バッジオブジェクト生成まで
        if ( leagueRankingFrameBadge == null)
        {
            // A single badge is created on the first frame reward. Later frames reuse it,
            // reactivate it and reparent it without keeping world position, and ResetRewardIcon
            // hides it between rewards.
            leagueRankingFrameBadge = ResourceManager.CreateObject<LeagueRankingFrameBadge>( leagueRankingFrameBadgePrefab, presentIconBases[index].transform );
        }
        // プレミアムフレーム情報表示バッジオブジェクト生成済み
        else
        {
            // 表示をON
            leagueRankingFrameBadge.gameObject.SetActive(true);
            // 親を変更
            leagueRankingFrameBadge.transform.SetParent( presentIconBases[index].transform,false);
        }
    }

    /// <summary>
    /// 報酬テキストを設定
    /// </summary>
    /// <param name="index">添え字</param>
    /// <param name="rewardName">報酬名前</param>
    /// <param name="rewardNum">報酬数量</param>
    private void SetRewardText( int index, string rewardName,int rewardNum )
    {
        // The row label is shown and filled as the name, a space, the "common_name_463" language
        // text and the quantity. For example, a coin reward of 500 ends with "500".
        rewardItemLabels[index].SetActive(true);
        rewardItemName[index].text = rewardName + " " + ed.GetLanguageData("common_name_463") + rewardNum;
    }

    /// <summary>
    /// 報酬テキストを設定(額が報酬nameに含まれているとき)
    /// </summary>
    /// <param name="index">添え字</param>
    /// <param name="rewardName">報酬名前</param>
    private void SetRewardText( int index,string rewardName )
    {
        // 数量は1を設定
        int defaultNum = 1;

        rewardItemLabels[index].SetActive(true);
        // This overload is used for frame rewards and fixes the quantity at 1. The frame name
        // comes from leagueRankingFrameNameList, and a frame ID missing from that list falls back
        // to key 0.
        rewardItemName[index].text = rewardName + " " + ed.GetLanguageData("common_name_463") + defaultNum;
    }

    /// <summary>
    /// ウィンドウの枠と背景の高さを設定
    /// </summary>
    /// <param name="rewardNum">報酬数</param>
    /// <param name="enabledTitlePoint">階級ポイント表示flag</param>
    /// <param name="enabledSubTitle">サブタイトル表示flag</param>
    public void SetWindowHeight( int rewardNum,bool enabledTitlePoint,bool enabledSubTitle )
    {
        // 最終的に表示される報酬の高さ
        int rewardHeight = ( REWARD_OFFSET * rewardNum )
            + ( enabledTitlePoint   ? TITLE_POINT_HEIGHT    : 0 )
            + ( enabledSubTitle     ? SUBTITLE_HEIGHT       : 0 );

        // ウィンドウの枠の高さを設定
        windowFrame.height = FRAME_BASE_HEIGHT + rewardHeight;
        // ウィンドウの背景の高さを設定
        windowBg.height = BG_BASE_HEIGHT + rewardHeight;

        // 左パーツと右パーツを移動
        leftParts.localPosition  = leftParts.localPosition.SetY( PARTS_POSITION - rewardHeight );
        // The window grows by 30 per reward plus 70 for the title point or 80 for the subtitle.
        // For example, 3 rewards with the title point give a rewardHeight of 160, a frame of 400,
        // a background of 380, and side parts at Y -168.
        rightParts.localPosition = rightParts.localPosition.SetY( PARTS_POSITION - rewardHeight );
    }
}
