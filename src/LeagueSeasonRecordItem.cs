/*
 * Shows one season row in a league record list, with a name, a badge and two record buttons.
 * SetData uses the league_badge value to choose both the badge texture and whether the
 * personal-record button can be pressed, and it stores the two button callbacks. IsPlayPrelim and
 * IsPlayFinal report whether the current player appears in a given ranking list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LeagueSeasonRecordItem : LanguageUtil
{
    // 名前ラベル
    public UILabel nameValueLabel = null;
    // マイ戦績ボタンの設定
    public CommonButtonSetting myRecordButtonSetting;
    // マイ戦績ボタンのコライダー
    public BoxCollider myRecordButtonCollider;
    // マイ戦績ボタンが押された際のコールバック
    public Action myRecordButtonCallback = null;
    // 総戦績ボタンが押された際のコールバック
    public Action generalRecordButtonCallback = null;

    //バッジ用split済みテキスト
    public TextureString batchTextureString;


    /// <summary>
    /// Awake
    /// </summary>
    public void Awake()
    {
    }

    /// <summary>
    /// シーズン戦績項目を設定
    /// </summary>
    /// <param name="record">シーズン戦績情報</param>
    public void SetSeasonRecordItem( InfiniteScrollLeagueSeasonRecordListItem.LeagueSeasonRecord record )
    {
        nameValueLabel.text = record.name;
    }

    public void SetData(InfiniteScrollLeagueSeasonRecordListItem.LeagueSeasonRecord _leagueSeasonRecord, Action _myRecordButtonCallback, Action _generalRecordButtonCallback)
    {
        // Both calls read the same league_badge value, so the button state and the badge always
        // reflect the same preliminary result.
        MyRecordButtonDisplay(_leagueSeasonRecord.league_badge);
        BatchDisplay(_leagueSeasonRecord.league_badge);
        myRecordButtonCallback          = _myRecordButtonCallback;
        generalRecordButtonCallback     = _generalRecordButtonCallback;
    }

    public bool IsPlayPrelim(List<ExternalData.LeagueRankingInfo> _pastPrelimRankingInfos)
    {
        if( _pastPrelimRankingInfos != null)
        {
             // This is a linear scan for the current player's ID. A null or empty list returns
             // false.
             foreach( var info in _pastPrelimRankingInfos)
             {
                if( ed.getPlayerId == info.playerId)
                {
                    return true;
                }
             }
        }
        return false;
    }
    
    public bool IsPlayFinal(List<ExternalData.LeagueRankingInfo> _pastFinalRankingInfos)
    {
        if( _pastFinalRankingInfos != null)
        {

             foreach( var info in _pastFinalRankingInfos)
             {
                if( ed.getPlayerId == info.playerId)
                {
                    return true;
                }
             }
        }
        return false;
    }
    
    //旧シーズン用のバッジ
    public void BatchDisplay(int league_badge)
    {
        //league_badge = 予選結果
        switch(league_badge)
        {
            case 1:     //予選不参加だった場合
            batchTextureString.fileName = "ninkai2_badge_five_kage_not_participated_txt";
            break;

            case 2:     //予選参加だった場合
            batchTextureString.fileName = "ninkai2_badge_five_kage_qualifier_txt";
            break;

            case 3:     //五影だった場合
            batchTextureString.fileName = "ninkai2_badge_five_kage_txt";
            break;
        }
        
        // A league_badge outside 1 to 3 matches no case, so SetTexture runs with whatever fileName
        // was already set.
        batchTextureString.SetTexture(ResourceManager.ShaderFormat.RGBA);
        batchTextureString.pivot    = UIWidget.Pivot.Center;
    }
    
    //予選不参加ならマイ戦績ボタンを無効にする
    public void MyRecordButtonDisplay(int league_badge)
    {
        //league_badge = 予選結果
        if(league_badge > 1)    //予選参加
        {
            // Values above 1 enable the button. Values of 1 or less grey it out and disable its
            // collider, so it cannot be clicked.
            myRecordButtonSetting.SetButtonType    (CommonButtonSetting.ButtonType.orange);
            myRecordButtonCollider.enabled = true;
        }
        else
        {
            myRecordButtonSetting.SetButtonType    (CommonButtonSetting.ButtonType.panelOff);
            myRecordButtonCollider.enabled = false;
        }
    }

    /// <summary>
    /// マイ戦績ボタンを押した際の処理
    /// </summary>
    public void OnClickMyRecordButton()
    {
        // Before SetData assigns a callback, clicking does nothing.
        if( myRecordButtonCallback != null )
        {
            myRecordButtonCallback();
        }
    }

    /// <summary>
    /// 総戦績ボタンを押した際の処理
    /// </summary>
    public void OnClickGeneralRecordButton()
    {
        if( generalRecordButtonCallback != null )
        {
            generalRecordButtonCallback();
        }
    }
}
