/*
 * Shows a one-line hint bar whose text depends on the screen being entered, given as a
 * TransitMode, and scrolls that text across the bar. Start finds or adds a UIOperator on the label
 * and hides the bar. SetTipsValue then maps the mode to a text through GetLanguageData, hides the
 * bar for unlisted modes, and calls ReStart when the text changes. ReStart sizes the label to its
 * text, works out a start point right of bgRight and an end point left of bgLeft, and times the
 * run from the speed field before SlideStart hands both points to the UIOperator. The start and
 * end fields carry those points from ReStart to SlideStart, and the static TipsStringType carries
 * a choice between SetTipsValue calls for the Friend_Detail screen.
 */
using UnityEngine;

/// <summary>
/// 共通上部ティッカー
/// </summary>
public class CommonTips : LanguageUtil
{

    /// <summary>
    /// Sub-choices for the Friend_Detail screen, compared by int value against the static
    /// TipsStringType. The members count from 0, so a TipsStringType that was never assigned
    /// (static int default 0) selects Friend_List_Detail.
    /// </summary>
    public enum TipsChange
    {
        Friend_List_Detail,
        Frind_Approval_Detail,
        Friend_Application,
        Friend_Application_Detail,
        Friend_Other_Detail,
        Friend_Ninkai_Detail,
    }

    /// <summary>
    /// Shown and hidden by SetActive together with the label's enabled flag; Start needs it set, or
    /// uiOperator is never created.
    /// </summary>
    public GameObject bg;
    /// <summary>
    /// bgLeft and bgRight bound the scroll: ReStart starts the text just past bgRight's width and
    /// ends it beyond the left side of bgLeft.
    /// </summary>
    public UISprite bgLeft;
    public UISprite bgRight;
    /// <summary>
    /// The scrolled label; the UIOperator that plays the slide lives on this label's GameObject.
    /// </summary>
    public UILabel tips;
    /// <summary>
    /// Static, so one value is shared by every CommonTips instance and kept between calls. In this
    /// class it is set only on League_RecordMatching and read only on Friend_Detail, and it is not
    /// reset after being read, so that screen's text depends on which earlier transition set it.
    /// </summary>
    public static int TipsStringType;
    /// <summary>
    /// Found or added in Start; it stays null when Start returns early, and SetTipsValue then
    /// returns before touching the label text.
    /// </summary>
    private UIOperator uiOperator;
    /// <summary>
    /// The travel distance in ReStart is divided by this to give the slide time, so doubling it
    /// halves the time a text takes to cross.
    /// </summary>
    public float speed = 96f;
    /// <summary>
    /// start and end are written by ReStart and read by SlideStart; until ReStart runs they are
    /// both zero.
    /// </summary>
    private Vector3 start = Vector3.zero;
    private Vector3 end = Vector3.zero;

    // Use this for initialization
    void Start()
    {
        // Without both the label and the background there is nothing to scroll, so setup stops
        // here and uiOperator stays null.
        if (tips == null || bg == null) return;

        // An existing UIOperator on the label's GameObject is reused; one is added only when none
        // is found.
        uiOperator = tips.GetComponent<UIOperator>();
        if (uiOperator == null)
        {
            uiOperator = tips.gameObject.AddComponent<UIOperator>();
        }
        // The bar starts hidden and is shown only when SetTipsValue is called.
        SetActive(false);
    }

    // TIPS動作
    void Update()
    {

    }

    /// <summary>
    /// Called with the screen being entered; each case leaves its text in str, and a mode with no
    /// case hides the bar instead. _restartFlag decides whether a changed text also restarts the
    /// slide from the right edge; with false the new text is put into the label, but the slide's
    /// points and timing are not recomputed for it.
    /// </summary>
    public void SetTipsValue(TransitMode _mode, bool _restartFlag = true)
    {
        // The bar is made visible before the mode is examined, so the default branch has to hide
        // it again.
        SetActive(true);
        // Cases that assign nothing, such as League_SelectReward, keep this empty text and still
        // take the show path below rather than the hiding default.
        string str = string.Empty;

        switch (_mode)
        {
            // リーグ
            case TransitMode.League_Top:                    //リーグTOP
            case TransitMode.League_TopUnlock:              //開放演出→リーグTOP
                // League_Top and League_TopUnlock share one text; stacked case labels fall through
                // to a single assignment.
                str = ed.GetLanguageData("system_800");
                break;
            case TransitMode.League_TopNotAchieved:
            case TransitMode.League_TopNotAchievedDescription:
                str = ed.GetLanguageData("ticker_117");
                break;
            case TransitMode.League_TopAchievementBeginner:
            case TransitMode.League_TopLocked:
                str = ed.GetLanguageData("ticker_118");
                break;
            case TransitMode.League_BrigadeTeam:            //リーグチーム.ブリゲードチームへ
            case TransitMode.League_BrigadeTeamLocked:            //リーグチーム.ブリゲードチームへ
                // The brigade-team and team-position modes both resolve to ticker_104, whether
                // locked or not.
                str = ed.GetLanguageData("ticker_104");
                break;
            case TransitMode.League_ChangeTeamPosition:     //リーグチーム.編成位置へ
            case TransitMode.League_ChangeTeamPositionLocked:     //リーグチーム.編成位置へ
                str = ed.GetLanguageData("ticker_104");
                break;
            // Both reward-choice modes set no text, so a label that held text is emptied, and the
            // slide restarts when _restartFlag is true.
            case TransitMode.League_SelectReward:           //リーグ.報酬選択
                break;
            case TransitMode.League_RewardLeague:
                break;
            case TransitMode.League_RewardTitle:
                str = ed.GetLanguageData("system_801");
                break;
            case TransitMode.League_RewardRanking:
                str = ed.GetLanguageData("system_802");
                break;
            case TransitMode.League_RecordMatching:
                str = ed.GetLanguageData("system_803");
                // Besides its own text, this mode stores Friend_Ninkai_Detail in the static
                // TipsStringType, so a later Friend_Detail call shows system_805.
                TipsStringType = (int)TipsChange.Friend_Ninkai_Detail;
                break;
            case TransitMode.League_RecordSeason:
                str = ed.GetLanguageData("ticker_134");
                break;
            case TransitMode.League_RankingTitleSelectLeague:       //ランキング.項目選択（リーグ）
                str = ed.GetLanguageData("system_810");
                break;
            case TransitMode.League_RankingTitleSelectTitle:
                str = ed.GetLanguageData("system_811");
                break;
            case TransitMode.League_RankingTitleTotal:      //ランキング.項目選択（リーグ.称号ランキング.総合）
            case TransitMode.League_RankingWorldTotal:      //ランキング.項目選択（リーグ.世界ランキング.総合）
                // The two ranking totals share one case group and are split again here by _mode:
                // RankingTitleTotal gives system_812 and RankingWorldTotal gives system_806.
                if (_mode == TransitMode.League_RankingTitleTotal)
                {
                    str = ed.GetLanguageData("system_812");
                }
                else
                {
                    str = ed.GetLanguageData("system_806");
                }
                break;
            case TransitMode.League_RankingTitleMy:     //ランキング.項目選択（リーグ.称号ランキング.自分の順位付近）
                str = ed.GetLanguageData("system_813");
                break;
            case TransitMode.League_RankingWorldFriend:     //ランキング.項目選択（リーグ.世界ランキング.フレンド）
                str = ed.GetLanguageData("system_808");
                break;
            case TransitMode.League_RankingWorldMy:     //ランキング.項目選択（リーグ.世界ランキング.自分の順位付近）
                str = ed.GetLanguageData("system_807");
                break;
            case TransitMode.League_RankingWorldRecordTotal:
            case TransitMode.League_RankingWorldRecordFriend:
            case TransitMode.League_RankingWorldRecordMy:
            case TransitMode.League_RankingWorldRecord:
            case TransitMode.League_TeamDetailRankingWorldRecordTotal:
            case TransitMode.League_TeamDetailRankingWorldRecordFriend:
            case TransitMode.League_TeamDetailRankingWorldRecordMy:
                // All seven world-record ranking modes, the team-detail ones included, show the
                // same system_814 text.
                str = ed.GetLanguageData("system_814");
                break;
            case TransitMode.League_MyPastRecord:
                str = ed.GetLanguageData("ticker_135");
                break;
            case TransitMode.League_GeneralPastRecord:
                str = ed.GetLanguageData("ticker_136");
                break;
            case TransitMode.League_FriendBattleRecordMatching:  // リーグ.フレンド対戦レコード.マッチング
                str = ed.GetLanguageData("ticker_113");
                break;

            case TransitMode.League_MatchingFriendBattle:       // リーグ.フレンド対戦リクエスト
                // The key depends on mm.IsHost at the moment of the call: true gives ticker_111,
                // false gives ticker_112. A later change of IsHost is not picked up until
                // SetTipsValue runs again.
                str = ed.GetLanguageData(mm.IsHost ? "ticker_111" : "ticker_112");
                break;

            // ブリゲード
            case TransitMode.League_TeamDetailFriendList: // リーグ.ブリゲード.フレンドリスト
            case TransitMode.League_TeamDetailRankingTitleTotal:
            case TransitMode.League_TeamDetailRankingTitleMy:
            case TransitMode.League_TeamDetailRankingWorldTotal:
            case TransitMode.League_TeamDetailRankingWorldFriend:
            case TransitMode.League_TeamDetailRankingWorldMy:
            case TransitMode.League_TeamDetailFriendBattle:
            case TransitMode.League_TeamDetailPastRankingWorldTotal:
            case TransitMode.League_TeamDetailMyPastRankingTotal:
            case TransitMode.League_FriendDetail:
            case TransitMode.League_SelectRanking:
            case TransitMode.League_FriendRequestConfirm:  // リーグ.フレンドリスト申請待ち
            case TransitMode.League_SelectFriendBattle:               // リーグ.フレンド対戦
                // These team-detail and friend-battle modes are listed so that they set an empty
                // text and keep the bar shown, instead of reaching the default that hides it.
                str = string.Empty;
                break;
            case TransitMode.Unit_Top:                                  //ユニット.TOP
            case TransitMode.Unit_TypeSort:                             //ユニット.属性ソート
            case TransitMode.Unit_TypeFilter:                           //ユニット.属性フィルタ
            case TransitMode.Unit_Sort:                                 //ユニット.ソート
            case TransitMode.Unit_Album_Top:                            //ユニット.図鑑.TOP
                // The sort, filter and album screens of the unit list reuse the unit top text.
                str = ed.GetLanguageData("ticker_3");
                break;
            case TransitMode.Unit_Material:
                str = ed.GetLanguageData("ticker_98");
                break;
            case TransitMode.Unit_MixSelect:                            //ユニット.強化.カード選択中
                str = ed.GetLanguageData("ticker_5");
                break;
            case TransitMode.Unit_MixAddMulti:                                  //ユニット.素材選択中
                str = ed.GetLanguageData("ticker_101");
                break;
            case TransitMode.Unit_EvolveSelect:                         //ユニット.進化中.カード選択中
                str = ed.GetLanguageData("ticker_99");
                break;
            case TransitMode.Unit_ExceedLimitSelect:                         //ユニット.限界突破中.カード選択中
                str = ed.GetLanguageData("ticker_66");
                break;
            case TransitMode.Unit_SellAddMulti:
            case TransitMode.Unit_SellRareConfirm:
            case TransitMode.Unit_SellConfirm:                          //ユニット.売却.カードを売却しますか？
                str = ed.GetLanguageData("ticker_10");
                break;
            case TransitMode.Unit_LocationSelectOne:
            case TransitMode.Unit_LocationSelectOne_Mission_Solo:
            case TransitMode.Unit_LocationSelectOne_Mission_Host:
            case TransitMode.Unit_LocationSelectOne_Mission_Guest:
            case TransitMode.Unit_LocationSelectOne_Mission_Guest_mode:
            case TransitMode.Unit_TowerSelectOne:
            case TransitMode.Unit_TowerConfirmSelectOne:
            case TransitMode.Unit_LeagueSelectOne:
            case TransitMode.Unit_LeagueConfirmSelectOne:       //ユニット.1人選択中
            case TransitMode.Unit_PvPSelectOne:
                // Every single-select unit screen, across location, mission, tower, league and
                // PvP, gets ticker_2; the multi-select group below gets ticker_62.
                str = ed.GetLanguageData("ticker_2");
                break;
            case TransitMode.Unit_LocationAddMulti:
            case TransitMode.Unit_LocationAddMulti_Mission_Solo:
            case TransitMode.Unit_LocationAddMulti_Mission_Host:
            case TransitMode.Unit_LocationAddMulti_Mission_Guest:
            case TransitMode.Unit_LocationAddMulti_Mission_Guest_mode:
            case TransitMode.Unit_TowerAddMulti:
            case TransitMode.Unit_TowerConfirmAddMulti:
            case TransitMode.Unit_LeagueAddMulti:
            case TransitMode.Unit_LeagueConfirmAddMulti:        //ユニット.複数人選択中
            case TransitMode.Unit_PvPAddMulti:
                str = ed.GetLanguageData("ticker_62");
                break;
            case TransitMode.Unit_HelperSelect:
            case TransitMode.Unit_HelperSelect_Location:
                str = ed.GetLanguageData("ticker_107");
                break;
            case TransitMode.UnitMenu_Top:                              //ユニット.TOP (温泉宿仕様)
                str = ed.GetLanguageData("ticker_1");
                break;
            //ショップ
            case TransitMode.Shop_MenuTop:                              //ショップ.TOP
                str = ed.GetLanguageData("ticker_30");
                break;
            case TransitMode.Shop_StaminaRecovery:                              //ショップ.スタミナ回復
            case TransitMode.Shop_StaminaRecoveryJewelError:                    //ショップ.スタミナ回復 ジュエル不足
                // string.Format fills the template from GetLanguageData with the literal 1 as
                // argument {0}. A template without a {0} placeholder comes back unchanged, and one
                // that refers to {1} or higher throws a FormatException.
                str = string.Format(ed.GetLanguageData("ticker_32"), 1);
                break;
            case TransitMode.Shop_UnitListExtend:                               //ショップ.カード拡張
            case TransitMode.Shop_UnitListExtendJewelError:                     //ショップ.カード拡張 ジュエル不足
            case TransitMode.Shop_UnitListExtendConfirm:                        //ショップ.カード拡張確認
                // Two arguments are passed here, 1 as {0} and 5 as {1}; the friend-list extension
                // below formats its own template with the same pair.
                str = string.Format(ed.GetLanguageData("ticker_33"), 1, 5);
                break;
            case TransitMode.Shop_FriendListExtend:                             //ショップ.隊員拡張
            case TransitMode.Shop_FriendListExtendJewelError:                   //ショップ.隊員拡張 ジュエル不足
            case TransitMode.Shop_FriendListExtendConfirm:                      //ショップ.隊員拡張確認
                str = string.Format(ed.GetLanguageData("ticker_34"), 1, 5);
                break;
            case TransitMode.Shop_RecoverArenaPoint:                            //ショップ.アリーナPt回復
            case TransitMode.Shop_RecoverArenaPointJewelError:                  //ショップ.アリーナPt回復 ジュエル不足
                str = string.Format(ed.GetLanguageData("ticker_35"), 1);
                break;
            case TransitMode.Shop_JewellPurchase:                               //ショップ.ジュエル購入
                str = ed.GetLanguageData("ticker_31");
                break;
            case TransitMode.Shop_AgeRegistryComplete:                          //ショップ.年齢登録完了
                // The age and parental-confirmation modes all show common_name_40 rather than a
                // ticker key.
                str = ed.GetLanguageData("common_name_40");
                break;
            case TransitMode.Shop_ParentAgreePaymentConfirm:                    //ショップ.保護者確認で課金完了
                str = ed.GetLanguageData("common_name_40");
                break;
            case TransitMode.Shop_AgeConfirm:                                   //ショップ.年齢入力画面
            case TransitMode.Shop_AgeReconfirm:
                str = ed.GetLanguageData("common_name_40");
                break;
            case TransitMode.Shop_NekobaaTop:                                           // ショップ ねこばー商会Top
            case TransitMode.Shop_NekobaaBuyConfirm:                                    // ショップ ねこばー商会Top
                str = ed.GetLanguageData("ticker_73");
                break;
            case TransitMode.Shop_TrialCoinTop:                                           // ショップ コイン箱
            case TransitMode.Shop_TrialCoinBuyConfirm:                                    // ショップ コイン箱
                // The trial-coin and league-coin shops share ticker_86; the limited-coin screens
                // below use ticker_97.
                str = ed.GetLanguageData("ticker_86");
                break;
            case TransitMode.Shop_LeagueCoinTop:                                           // ショップ コイン箱
            case TransitMode.Shop_LeagueCoinBuyConfirm:                                    // ショップ コイン箱
                str = ed.GetLanguageData("ticker_86");
                break;
            case TransitMode.Shop_LimitedCoinFirst:                                           // ショップ コイン箱
            case TransitMode.Shop_LimitedCoinSecond:                                           // ショップ コイン箱
            case TransitMode.Shop_LimitedCoinThird:                                           // ショップ コイン箱
            case TransitMode.Shop_LimitedCoinFourth:                                           // ショップ コイン箱
            case TransitMode.Shop_LimitedCoinFifth:                                           // ショップ コイン箱
            case TransitMode.Shop_LimitedCoinConfirm:                                    // ショップ コイン箱
                str = ed.GetLanguageData("ticker_97");
                break;

            //Debug
            case TransitMode.Debug_APITop:
                // The debug screens all set an empty text but stay on the show path, so the bar
                // remains visible with no text.
                str = "";
                break;
            case TransitMode.Debug_FriendAPI:
                str = "";
                break;
            case TransitMode.Debug_PlayerAPI:
                str = "";
                break;
            case TransitMode.Debug_CharaAPI:
                str = "";
                break;
            case TransitMode.Debug_MissionAPI:
                str = "";
                break;
            case TransitMode.Debug_PvPAPI:
                str = "";
                break;
            case TransitMode.Debug_RTPvP2API:
                str = "";
                break;
            case TransitMode.Debug_SystemAPI:
                str = "";
                break;
			case TransitMode.Debug_StaminaInput:
				str = "";
				break;
            case TransitMode.Debug_ModItemSelect:
            case TransitMode.Debug_ModItemInput:
                str = "";
                break;
            case TransitMode.Debug_PvPEnergyInput:
                str = "";
                break;
            case TransitMode.Debug_PlayerRankInput:
                str = "";
                break;
            case TransitMode.Debug_AddExpInput:
                str = "";
                break;
			case TransitMode.Debug_TutorialInput:
				str = "";
				break;
            case TransitMode.Debug_ModLoginInput:
                str = "";
                break;
            case TransitMode.Debug_StoryDemoStageSelect:
            case TransitMode.Debug_StoryDemoMissionSelect:
            case TransitMode.Debug_StoryDemoStorySelect:
                str = "";
                break;
            case TransitMode.Debug_ModMissionSelect:
                str = "";
                break;
            case TransitMode.Debug_MissionSupport:
                str = "";
                break;
			case TransitMode.Debug_ModMissionIndividual:
				str = "";
				break;
            case TransitMode.Debug_DialogWindow:
            case TransitMode.Debug_FrameDialogSelect:
            case TransitMode.Debug_RTPvP2RankTitleWinInputWindow:
            case TransitMode.Debug_RTPvP2MatchingGroupWindow:
            case TransitMode.Debug_RTPvP2LockStateWindow:
                str = "";
                break;
            case TransitMode.Debug_UserDetailView:
                str = "";
                break;
            //フレンド一覧
            case TransitMode.Friend_Top:                            //フレンド.トップ　マルチ基本共通ティッカー
                str = ed.GetLanguageData("ticker_37");
                break;
            case TransitMode.Friend_Top_Support:                    //フレンド.トップ　サポートフレンド一覧
                str = ed.GetLanguageData("ticker_43");
                break;
            case TransitMode.Friend_Top_Request:                    //フレンド.トップ　フレンド申請済みユーザー一覧
                str = ed.GetLanguageData("ticker_59");
                break;
            case TransitMode.Friend_Top_Accept:                     //フレンド.トップ　フレンド申請承認待ちユーザー一覧
                str = ed.GetLanguageData("ticker_61");
                break;
            case TransitMode.Friend_Top_MailBox:                    //フレンド.トップ　仲間招待一覧
                str = ed.GetLanguageData("ticker_57");
                break;
            case TransitMode.Friend_Top_FriendInviteMailList:       // フレンド.トップ　マイフレンド招待リスト
                str = ed.GetLanguageData("ticker_47");
                break;
            case TransitMode.Friend_Top_FirstMeeting:
                str = ed.GetLanguageData("ticker_47");
                break;
            case TransitMode.Friend_AcceptConfirm:            //フレンド.トップ　申請承認　カード選択確認
                str = ed.GetLanguageData("ticker_39");
                break;
            case TransitMode.Friend_RequestConfirm:           //フレンド.トップ　申請解除　カード選択確認
                str = ed.GetLanguageData("ticker_38");
                break;
            case TransitMode.Friend_SortPanel:                      //フレンド.トップ　ソートパネル表示
                str = ed.GetLanguageData("ticker_37");
                break;
            case TransitMode.Friend_SearchFriend:           //フレンド.トップ　検索開始
                str = ed.GetLanguageData("ticker_41");
                break;
            case TransitMode.Friend_AcceptDeleteConfirm:    //フレンド.トップ　申請承認解除の確認
                str = ed.GetLanguageData("ticker_39");
                break;
            case TransitMode.Friend_RequestDeleteConfirm:   //フレンド.トップ　申請解除の確認
                str = ed.GetLanguageData("ticker_38");
                break;
            case TransitMode.Friend_Detail:                   // カード詳細からカード関連アクション
                // Here the text is chosen by the static TipsStringType left by earlier calls, not
                // by the mode alone. A value outside the six TipsChange members matches no case
                // and leaves str empty.
                switch (TipsStringType)
                {
                    case (int)TipsChange.Friend_List_Detail:
                        str = ed.GetLanguageData("ticker_37");
                        break;
                    case (int)TipsChange.Frind_Approval_Detail:
                        str = ed.GetLanguageData("ticker_39");
                        break;
                    case (int)TipsChange.Friend_Application:
                        str = ed.GetLanguageData("ticker_59");
                        break;
                    case (int)TipsChange.Friend_Application_Detail:
                        str = ed.GetLanguageData("ticker_38");
                        break;
                    case (int)TipsChange.Friend_Other_Detail:
                        str = ed.GetLanguageData("ticker_40");
                        break;
                    case (int)TipsChange.Friend_Ninkai_Detail:
                        // This branch is reached after League_RecordMatching has set
                        // TipsStringType.
                        str = ed.GetLanguageData("system_805");
                        break;
                }
                break;
            //マルチ基本共通ティッカー
            case TransitMode.Friend_MultiTop:
            case TransitMode.Friend_MultiTop_mode:
                // Both multi-top modes share ticker_48.
                str = ed.GetLanguageData("ticker_48");
                break;
            case TransitMode.Friend_HelperSetting:                //フレンド.フレンド設定
            case TransitMode.Friend_HelperSetting_Location:                //フレンド.フレンド設定
                str = ed.GetLanguageData("ticker_107");
                break;
            //メールボックス
            case TransitMode.MailBox_Top:
            case TransitMode.MailBox_MailDetail:              //MailBox.MailDetail
            // Friend_MailDeleteConfirm is grouped with the mailbox screens and shares their
            // ticker_57 text.
            case TransitMode.Friend_MailDeleteConfirm:
                str = ed.GetLanguageData("ticker_57");
                break;
            case TransitMode.MailBox_MailEdit:                //MailBox.MailEdit
            case TransitMode.MailBox_MailEdit_Mission_Host:
                str = ed.GetLanguageData("ticker_69");
                break;

            //PresentBox
            case TransitMode.PresentBox_Top:                  //ゲーム内お知らせTOPシーンへ
            case TransitMode.PresentBox_AllConfirm:           //ゲーム内お知らせ 賞品全取得
            case TransitMode.PresentBox_Confirm:              //ゲーム内お知らせ 個別賞品取得
            case TransitMode.PresentBox_Error:                //ゲーム内お知らせ エラー表示
                str = ed.GetLanguageData("ticker_63");
                break;

            //その他.メニュー
            case TransitMode.OtherMenu_Top:
                str = ed.GetLanguageData("ticker_12");
                break;
            case TransitMode.OtherMenu_JewelConfirm:
                str = ed.GetLanguageData("ticker_14");
                break;
            case TransitMode.OtherMenu_BithDayConfirm:
            case TransitMode.OtherMenu_Agreement_Top:                       //各種規約画面
            case TransitMode.OtherMenu_AgreementConfirm:                    //各種規約確認画面
                str = ed.GetLanguageData("ticker_18");
                break;
            case TransitMode.OtherMenu_CopyRight:
                str = ed.GetLanguageData("ticker_13");
                break;
            case TransitMode.OtherMenu_GoToTitle:
                str = ed.GetLanguageData("ticker_11");
                break;
            case TransitMode.OtherMenu_HelpMain:
            case TransitMode.OtherMenu_HelpSub:
            case TransitMode.OtherMenu_HelpDescription:
                str = ed.GetLanguageData("ticker_13");
                break;
            case TransitMode.OtherMenu_Inherit_Top:                             //引き継ぎから開くとき
            case TransitMode.OtherMenu_InheritData:
                str = ed.GetLanguageData("ticker_17");
                break;
            case TransitMode.OtherMenu_LoginConfirm:
                str = ed.GetLanguageData("ticker_15");
                break;
            case TransitMode.OtherMenu_Rename:
            case TransitMode.OtherMenu_RenameConfirm:
                str = ed.GetLanguageData("ticker_16");
                break;
            case TransitMode.OtherMenu_Setting:
                str = ed.GetLanguageData("ticker_12");
                break;
            case TransitMode.OtherMenu_RightsExpression:
                str = ed.GetLanguageData("ticker_12");
                break;
            //編成
            case TransitMode.Location_Top:                  //編成.TOP
            case TransitMode.Location_Top_mission_Host_Setting:
            case TransitMode.Location_Top_mission_Guest_Setting:
            case TransitMode.Location_Top_mission_Guest_mode_Setting:
            case TransitMode.Location_Top_mission_Solo_Setting:
            case TransitMode.Location_Top_ChangePosition:  //編成.ユニット位置変更
            case TransitMode.Location_Top_ChangePosition_mission_Host_Setting:
            case TransitMode.Location_Top_ChangePosition_mission_Guest_Setting:
            case TransitMode.Location_Top_ChangePosition_mission_Guest_mode_Setting:
            case TransitMode.Location_Top_ChangePosition_mission_Solo_Setting:
                // Every location-top and change-position variant shares ticker_60 with the
                // sub-mission screens below; only the standby variants use ticker_64.
                str = ed.GetLanguageData("ticker_60");
                break;
            case TransitMode.Location_Top_mission_Host_standby:
            case TransitMode.Location_Top_mission_Guest_standby:
            case TransitMode.Location_Top_mission_Guest_mode_standby:
                str = ed.GetLanguageData("ticker_64");
                break;
            case TransitMode.Location_SubMission:           //編成.副長設定
            case TransitMode.Location_SubMission_Mission_Host:
            case TransitMode.Location_SubMission_Mission_Guest:
            case TransitMode.Location_SubMission_Mission_Guest_mode:
            case TransitMode.Location_SubMission_Mission_Solo:
                str = ed.GetLanguageData("ticker_60");
                break;

            //アリーナ
            case TransitMode.Arena_Top:                     //アリーナ.TOP
                str = ed.GetLanguageData("ticker_21");
                break;
            case TransitMode.Arena_RewardFloor:             //アリーナ.報酬フロア受け取り
                str = ed.GetLanguageData("ticker_26");
                break;
            case TransitMode.Arena_RewardRanking:           //アリーナ.ランキング報酬受け取り
                str = ed.GetLanguageData("ticker_27");
                break;
            //ランキング
            case TransitMode.Arena_RankingGeneral:          //ランキング.項目選択（アリーナ.総合ランキング）
            case TransitMode.Arena_RankingFriend:           //ランキング.項目選択（アリーナ.フレンドランキング）
            case TransitMode.Arena_RankingAround:           //ランキング.周辺（アリーナ.一覧画面）
            case TransitMode.Arena_OpponentTeamConfirm:     //ランキング.対戦相手の詳細確認
                // The ranking lists and opponent confirmation reuse the reward-floor text
                // ticker_26, and the record lists reuse ticker_27.
                str = ed.GetLanguageData("ticker_26");
                break;
            case TransitMode.Arena_RankingRecordList:
            case TransitMode.Arena_RankingRecord:
                str = ed.GetLanguageData("ticker_27");
                break;

            case TransitMode.Arena_Confirm:                 //アリーナ.選択肢の表示（バトル/カード補充）
                str = ed.GetLanguageData("ticker_22");
                break;
            case TransitMode.Arena_ConfirmRecoverArenaPoint:
            case TransitMode.Arena_ConfirmRecoverArenaPointJewelError:
                // This uses the same template and argument as the shop's arena-point recovery, so
                // both screens show the same text.
                str = string.Format(ed.GetLanguageData("ticker_35"), 1);
                break;
            case TransitMode.Arena_ResultPrepare:           //アリーナ.結果.調整画面
            case TransitMode.Arena_Result:                  //アリーナ.結果.TOP
                str = ed.GetLanguageData("ticker_25");
                break;
            case TransitMode.Arena_Location:                //アリーナ.編成.TOP
            case TransitMode.Arena_Location_Top_ChangePosition:
                str = ed.GetLanguageData("ticker_28");
                break;

            //攻城戦
            case TransitMode.Tower_Top:
            case TransitMode.Tower_FirstTimeWarning:
            case TransitMode.Tower_ChangeBrigadeWarning:
            case TransitMode.Tower_EmptyBrigadeWarning:
            case TransitMode.Tower_SubMission:
            case TransitMode.Tower_Help:
                str = ed.GetLanguageData("ticker_79");
                break;
            case TransitMode.Tower_ConfirmTeam:
            case TransitMode.Tower_StaminaRecovery:
            case TransitMode.Tower_StaminaRecoveryJewelError:
                str = ed.GetLanguageData("ticker_80");
                break;
            case TransitMode.Tower_RewardComplete:
                str = ed.GetLanguageData("ticker_82");
                break;
            case TransitMode.Tower_RewardMap:
                str = ed.GetLanguageData("ticker_81");
                break;
            case TransitMode.Tower_RewardFirstClear:
                str = ed.GetLanguageData("ticker_87");
                break;
            case TransitMode.Tower_BrigadeTeamTop:
            case TransitMode.Tower_BrigadeTeamExit:
            case TransitMode.Tower_ChangeTeamPosition:
            case TransitMode.Tower_AutoBrigadeConfirm:
                str = ed.GetLanguageData("ticker_83");
                break;
            //進化
            case TransitMode.Evolve_Top:
            case TransitMode.Evolve_RareConfirm:
                str = ed.GetLanguageData("ticker_100");
                break;
            //限界突破
            case TransitMode.ExceedLimit_Top:
            case TransitMode.ExceedLimit_RareConfirm:
                str = ed.GetLanguageData("ticker_67");
                break;

            //超絶進化
            case TransitMode.BlazingEvolve_Top:
            // No statement sits under the BlazingEvolve labels, so they fall through to the
            // RevertEvolve assignment and show ticker_108; the comment lines between them do not
            // break the label group.
            case TransitMode.BlazingEvolve_RareConfirm:

            //超絶退化
            case TransitMode.RevertEvolve_Top:
            case TransitMode.RevertEvolve_RareConfirm:
                str = ed.GetLanguageData("ticker_108");
                break;

            //強化
            case TransitMode.Mix_Top:
            case TransitMode.Mix_RareConfirm:
            case TransitMode.Mix_FavoriteConfirm:
                str = ed.GetLanguageData("ticker_101");
                break;
            //ミッション
            case TransitMode.Mission_Story_Stage_Normal:    // ミッション.ストーリー.通常
            case TransitMode.Mission_Story_Mission_Normal:
            case TransitMode.Mission_Story_Stage_Hard:
            case TransitMode.Mission_Story_Mission_Hard:
            case TransitMode.Mission_Event_Stage:           // ミッション.イベント.通常
            case TransitMode.Mission_Event_Mission:
            case TransitMode.Mission_Event_Stage_Trial:
            case TransitMode.Mission_Event_Mission_Trial:
            case TransitMode.Mission_PlayMode:              // ミッション.プレイモード選択
            case TransitMode.Mission_Story_Stage_SideStoryNormal:
            case TransitMode.Mission_Story_Mission_SideStoryNormal:
            case TransitMode.Mission_Story_Stage_SideStoryHard:
            case TransitMode.Mission_Story_Mission_SideStoryHard:
                // All story, side-story, event and trial stage and mission lists, plus play-mode
                // selection, share ticker_42.
                str = ed.GetLanguageData("ticker_42");
                break;

            //Friend Invite
            case TransitMode.Friend_Menu_Top:
                str = ed.GetLanguageData("ticker_36");
                break;

            //Gasha
            case TransitMode.Gasha_Top:
            case TransitMode.Gasha_RareGashaConfirm:
            case TransitMode.Gasha_FriendGashaConfirm:
                str = ed.GetLanguageData("ticker_4");
                break;
            case TransitMode.TicketGasha_Top:
            case TransitMode.Gasha_TicketGashaConfirm:
                str = ed.GetLanguageData("ticker_72");
                break;

            //Achievements
            case TransitMode.Achievements_PageTopMenu:
                str = ed.GetLanguageData("ticker_90");
                break;
            case TransitMode.Achievements_PageListNotAchieved:      // 未達成ページ
            case TransitMode.Achievements_PageListAchieved:         // 達成済みページ
            case TransitMode.Achievements_PageApplyRewardConfirm:   // 達成報酬応募確認
            case TransitMode.Achievements_PageRewardConfirm:        // 達成報酬受け取り確認
            case TransitMode.Achievements_PageLockRewardConfirm:    // 達成報酬受け取らない確認
                // Unlike the other cases, the achievement list and confirm screens take their text
                // from getAchievementsCategoryTips, which reads the current category at call time.
                str = getAchievementsCategoryTips;
                break;

            default:
                // Any mode without a case lands here. The slide is rebuilt by ReStart, then Stop
                // is assigned, so it is the last state written whatever the Open call inside
                // ReStart set, and the bar is hidden. The label keeps its previous text, so if the
                // next call maps to that same text, the text comparison below skips ReStart and
                // only the switch to Enable resumes the operator.
                if (uiOperator == null) return;
                ReStart();
                uiOperator.operation = UIOperator.eOperation.Stop;
                SetActive(false);
                return;
        }

        if (uiOperator != null)
        {
            // An Idle operator, or one that a screen with no hint stopped, is woken up here. An
            // operator that is already Enable keeps its state.
            if (uiOperator.operation != UIOperator.eOperation.Enable)
            {
                uiOperator.operation = UIOperator.eOperation.Enable;
            }
        }

        // The bool check on tips uses Unity's object test, so it also catches a label that has
        // been destroyed but is not yet null. Before Start has set uiOperator the text is left
        // unset, so a later call sets it and starts the slide.
        if (!tips || uiOperator == null) return;

        // A restart happens only when the text actually changes. A second call with the same mode,
        // or a move to another mode that shares the key, leaves the slide where it is even with
        // _restartFlag true. With _restartFlag false the label shows the new text, but start, end
        // and animeTimeIn still describe the width of the previous text.
        if (str != tips.text)
        {
            tips.text = str;
            if (_restartFlag == true)
            {
                ReStart();
            }
        }
    }

    /// <summary>
    /// Casts ed.achieveCategory to AchievementsCategory and maps the result to a key. Each of the
    /// five listed categories has its own text. The cast does not validate, so any other value,
    /// including an int outside the enum, reaches default and gives ticker_96 rather than throwing.
    /// </summary>
    string getAchievementsCategoryTips
    {
        get
        {
            switch ((ShinobiAchievementsAsset.AchievementsCategory)ed.achieveCategory)
            {
                case ShinobiAchievementsAsset.AchievementsCategory.RankC:
                    return ed.GetLanguageData("ticker_92");
                case ShinobiAchievementsAsset.AchievementsCategory.RankB:
                    return ed.GetLanguageData("ticker_93");
                case ShinobiAchievementsAsset.AchievementsCategory.RankA:
                    return ed.GetLanguageData("ticker_94");
                case ShinobiAchievementsAsset.AchievementsCategory.Limited:
                    return ed.GetLanguageData("ticker_95");
                case ShinobiAchievementsAsset.AchievementsCategory.Daily:
                    return ed.GetLanguageData("ticker_91");
                default:
                    return ed.GetLanguageData("ticker_96");
            }
        }
    }


    // tips再スタート
    public void ReStart()
    {
        // Unity's bool test on tips and bg skips the whole setup when either is missing or
        // destroyed.
        if (!tips || !bg) return;

        // Widening the label to 5000 first means the text is measured against a generous width
        // rather than the label's previous one; the label is then set to the measured width plus a
        // 50 margin.
        tips.width = 5000;
        float w = tips.printedSize.x;
        // The cast truncates: a printed width of 812.7 gives 812 + 50 = 862.
        tips.width = (int)w + 50;

        Vector2 lp = bgLeft.transform.localPosition;

        // Worked numbers: with bgRight.width 600 the text starts at x = 650. With bgLeft at x =
        // -300, 40 wide, and a printed width w of 800, it ends at x = -300 - 40 - 800 = -1140.
        // Both points keep the label's current y and a z of 0.
        start = new Vector3(bgRight.width + 50, tips.transform.localPosition.y, 0f);
        end = new Vector3(lp.x - bgLeft.width - w, tips.transform.localPosition.y, 0f);
        // Since y and z match, the distance is just the x gap, 650 - (-1140) = 1790 in the example
        // above, and at the default speed of 96 animeTimeIn becomes about 18.6. Longer texts
        // therefore take longer to cross but move at the same rate.
        uiOperator.animeTimeIn = Vector3.Distance(start, end) / speed;
        SlideStart();
    }

    //動き始める
    public void SlideStart()
    {
        // SlideStart passes itself as the last argument to Initialize; whenever UIOperator invokes
        // that delegate, the slide is set up again with the same start and end and reopened.
        // ReStart must already have filled start, end and animeTimeIn, and uiOperator must be set.
        uiOperator.Initialize(UIOperator.eAnime.Slide, start, end, SlideStart);
        uiOperator.Open();
    }

    //SetActive
    public void SetActive(bool _active)
    {
        // Hiding only disables the label component and deactivates the bg GameObject; the label's
        // GameObject, and the UIOperator on it, stay active. Each target is checked with Unity's
        // bool test, so a missing or destroyed one is skipped.
        if (tips) tips.enabled = _active;
        if (bg) bg.SetActive(_active);
    }
}
