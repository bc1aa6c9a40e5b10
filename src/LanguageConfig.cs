/// <summary>
/// 言語ファイルの設定
/// </summary>
public class LanguageConfig
{
	// アイテム名対応
	public const string LOCATION_JOB_FORWARD = "common_name_114";	// 攻撃
	/// <summary>
	/// LOCATION_JOB_FORWARD and LOCATION_JOB_DEFENSE are declared directly on LanguageConfig, not
	/// in a nested class, so callers reach them as LanguageConfig.LOCATION_JOB_DEFENSE. The two
	/// keys differ only in their number and must stay distinct, or both roles would show the same
	/// text.
	/// </summary>
	public const string LOCATION_JOB_DEFENSE = "common_name_115";	// 防御

	/// <summary>
	/// シーン：コネクト
	/// </summary>
	public class SceneConnectLanguage
	{
		/// <summary>
		/// Unlike almost every other member of LanguageConfig, this value is a literal name rather
		/// than a key of the prefix_number shape. SceneOtherMenuLanguage.UserDefaultName holds the
		/// same literal as a separate constant, so editing one leaves the other unchanged.
		/// </summary>
		public const string UserDefaultName = "NARUTO";
	}

	/// <summary>
	/// シーン：その他メニュー
	/// </summary>
	public class SceneOtherMenuLanguage
	{
		/// <summary>
		/// The literal here duplicates SceneConnectLanguage.UserDefaultName. Because both are
		/// const, C# copies the value into calling code at compile time, so code in another
		/// assembly keeps the old text until it is rebuilt.
		/// </summary>
		public const string UserDefaultName = "NARUTO";
	}

	/// <summary>
	/// シーンのコンテンツ部分のラベルリソース
	/// </summary>
	public class SceneLabelContents
	{
		// シーン：その他メニュー
		public const string OtherMenu_Top = "common_name_6";					// その他メニュー
		/// <summary>
		/// Keys in SceneLabelContents are reused freely. OtherMenu_Top and OtherMenu_GoToTitle both
		/// hold common_name_6. Pointing one constant at a new key changes only that page, but
		/// editing the text behind common_name_6 changes both pages.
		/// </summary>
		public const string OtherMenu_JewelConfirm = "common_name_282";			// 宝石購入確認
		/// <summary>
		/// OtherMenu_Agreement_Top, OtherMenu_AgreementConfirm and OtherMenu_BithDayConfirm all
		/// hold common_name_286, so these three pages share one label until one of them gets its
		/// own key.
		/// </summary>
		public const string OtherMenu_Agreement_Top = "common_name_286";		// 購入の同意
		public const string OtherMenu_AgreementConfirm = "common_name_286";		// 購入の同意
		public const string OtherMenu_BithDayConfirm = "common_name_286";		// 購入の同意
		/// <summary>
		/// OtherMenu_CopyRight uses common_name_285, while OtherMenu_RightsExpression further down
		/// uses system_571. The two constants carry the same Japanese comment but point to
		/// different keys, so they can show different text.
		/// </summary>
		public const string OtherMenu_CopyRight = "common_name_285";			// 権利表記
		public const string OtherMenu_GoToTitle = "common_name_6";				// その他メニュー
		/// <summary>
		/// The three help constants, HelpMain, HelpSub and HelpDescription, share common_name_281,
		/// so the three help pages cannot have different labels without new keys.
		/// </summary>
		public const string OtherMenu_HelpMain = "common_name_281";				// ヘルプ
		public const string OtherMenu_HelpSub = "common_name_281";				// ヘルプ
		public const string OtherMenu_HelpDescription = "common_name_281";		// ヘルプ
		/// <summary>
		/// Inherit_Top, LoginConfirm and Rename each have their own key: 284, 288 and 283. Keys
		/// need not be in numeric order, and nothing here depends on them being adjacent.
		/// </summary>
		public const string OtherMenu_Inherit_Top = "common_name_284";			// データの引き継ぎ
		public const string OtherMenu_LoginConfirm = "common_name_288";			// ログイン確認
		public const string OtherMenu_Rename = "common_name_283";				// 名前の変更
        /// <summary>
        /// OtherMenu_Setting points to common_name_35, a key far below its neighbours. The number
        /// is just an identifier, so a low value carries no special meaning.
        /// </summary>
        public const string OtherMenu_Setting = "common_name_35";               // ゲーム設定
        /// <summary>
        /// This class mixes the system_ and common_name_ prefixes. The prefix is part of the key
        /// string, so system_570 and common_name_570 would be different entries. Copy a key exactly
        /// as it stands.
        /// </summary>
        public const string OtherMenu_PrivacyPolicy = "system_570";             // プライバシーポリシー
        public const string OtherMenu_RightsExpression = "system_571";          // 権利表記
		
		// シーン：キャラクター合成
		public const string Mix_Top = "common_name_11";				// 合成する忍を探す
		/// <summary>
		/// Mix_RareConfirm and Mix_FavoriteConfirm reuse Mix_Top's key, common_name_11.
		/// MissionEventTab_Reinforcement also holds common_name_11, so four constants in this class
		/// resolve to the same text.
		/// </summary>
		public const string Mix_RareConfirm = "common_name_11";		// よろしいですか？
		public const string Mix_FavoriteConfirm = "common_name_11";		// よろしいですか？
		
		// シーン：キャラクター進化
		public const string Evolve_Top = "common_name_13";				// 強化に使用する忍を探す
		/// <summary>
		/// Evolve_Top and Evolve_RareConfirm hold common_name_13, the same key as
		/// MissionEventTab_Awakening.
		/// </summary>
		public const string Evolve_RareConfirm = "common_name_13";		// よろしいですか？
		
		// シーン：キャラクター限界突破
		public const string ExceedLimit_Top = "common_name_539";				// 限界突破に使用する忍を探す
		/// <summary>
		/// common_name_539 appears in six constants across LanguageConfig: ExceedLimit_Top,
		/// ExceedLimit_RareConfirm, MissionEventTab_LimitBreaking, Unit_ExceedLimitSelect,
		/// EvolveMaterialBoard.Initialize_StartExceedLimit and SortAndFilter.Sort_ExLimit. Editing
		/// that text entry affects all of them.
		/// </summary>
		public const string ExceedLimit_RareConfirm = "common_name_539";		// よろしいですか？
		
        // シーン：キャラクター進達
        public const string BlazingEvolve_Top = "common_name_752";      // 進達に使用する忍を探す
        /// <summary>
        /// Both BlazingEvolve constants hold common_name_752. The parallel pair in CommonTips holds
        /// ticker_108.
        /// </summary>
        public const string BlazingEvolve_RareConfirm = "common_name_752";        // よろしいですか？

		// シーン：コネクト
		// Menu
		public const string Friend_Top = "common_name_444";            // デフォルトフレンドページ
		/// <summary>
		/// Friend_Top_Support uses its own key, common_name_377. It differs from Friend_Top, so the
		/// support tab can be labelled separately from the default friend page.
		/// </summary>
		public const string Friend_Top_Support = "common_name_377";            // 助っ人
		/// <summary>
		/// common_name_148 is shared with PageBattleResultFirstmeeting.Friend_Request, so the
		/// friend-request tab and the friend-request label on the battle result use one text.
		/// </summary>
		public const string Friend_Top_Request = "common_name_148";             // フレンド申請
		public const string Friend_Top_Accept = "common_name_149";              // フレンド承認
		/// <summary>
		/// Friend_Top_MailBox and MailBox_Top both hold common_name_146, so the sent-mail tab and
		/// the mail scene share a label.
		/// </summary>
		public const string Friend_Top_MailBox = "common_name_146";             // 送信済みメール
		/// <summary>
		/// Friend_Top_FriendInviteMailList has its own key, common_name_508, unlike
		/// Friend_Top_MailBox, which borrows the mail scene's key.
		/// </summary>
		public const string Friend_Top_FriendInviteMailList = "common_name_508";// 送信済みフレンド招待メール
		/// <summary>
		/// Friend_Top, Friend_Top_FirstMeeting and Friend_SortPanel all hold common_name_444, so
		/// the default page, first meeting and sort panel show one label.
		/// </summary>
		public const string Friend_Top_FirstMeeting = "common_name_444";		// 出逢い

		// Menu Detail
		public const string Friend_SortPanel = "common_name_444";              // ソートパネル
		public const string Friend_SearchFriend = "common_name_277";               // フレンド検索
		/// <summary>
		/// Friend_MultiTop uses a system_ key, system_401, while its neighbours use common_name_
		/// keys. The CommonTips counterpart is ticker_48.
		/// </summary>
		public const string Friend_MultiTop = "system_401";             // 共有ルーム
		public const string Friend_UserDetail = "common_name_457";                // ユーザー詳細
        /// <summary>
        /// The member here is Friend_HelperSetting, but the CommonTips counterpart is spelled
        /// Friend_Helper_Setting. Code that swaps one class for the other must also change the
        /// member name.
        /// </summary>
        public const string Friend_HelperSetting = "system_866";                // 助っ人設定

        /// <summary>
        /// Friend_Menu_Top holds common_name_5. The same member name in CommonTips holds ticker_36.
        /// </summary>
        public const string Friend_Menu_Top = "common_name_5";            // メニュー

        // シーン：メール
		public const string MailBox_Top = "common_name_146";            // メール
        /// <summary>
        /// MailBox_Top and MailBox_MailEdit hold adjacent keys, 146 and 147. Adjacency does not tie
        /// them together; each can be repointed on its own.
        /// </summary>
        public const string MailBox_MailEdit = "common_name_147";                   // メール作成
		
		// シーン：コロシアム
		public const string Location_Top = "common_name_10";            // コロシアム
        /// <summary>
        /// Team_selection and FriendRecruitment sit under the colosseum heading and hold
        /// common_name_383 and common_name_529. Neither name has a counterpart in CommonTips.
        /// </summary>
        public const string Team_selection = "common_name_383";        // 使用チーム選択画面
        public const string FriendRecruitment = "common_name_529";     // 募集する
        
		// シーン：ミッション
		public const string Mission_Story_Stage_Normal = "common_name_48";		// パート一覧（ノーマル）
		/// <summary>
		/// All four story constants hold common_name_48, so the normal/hard and part/stage split
		/// exists only in the member names, not in the displayed label.
		/// </summary>
		public const string Mission_Story_Mission_Normal = "common_name_48";	// ステージ一覧（ノーマル）
		public const string Mission_Story_Stage_Hard = "common_name_48";		// パート一覧（ハード）
		public const string Mission_Story_Mission_Hard = "common_name_48";		// ステージ一覧（ハード）
		
		/// <summary>
		/// Mission_Event_Stage and Mission_Event_Mission share common_name_49. The two _Trial
		/// variants that follow share system_719 instead, so trial event pages get a different
		/// label from regular event pages.
		/// </summary>
		public const string Mission_Event_Stage = "common_name_49";				// ステージ一覧
		public const string Mission_Event_Mission = "common_name_49";			// ステージ詳細
		/// <summary>
		/// The _Trial names appear only in SceneLabelContents. CommonTips declares
		/// Mission_Event_Stage and Mission_Event_Mission but no _Trial variant.
		/// </summary>
		public const string Mission_Event_Stage_Trial = "system_719";			// ステージ一覧
		public const string Mission_Event_Mission_Trial = "system_719";		// ステージ詳細
		
		/// <summary>
		/// Mission_PlayMode holds common_name_458. In CommonTips the same name falls back to
		/// ticker_42, the key shared by all mission lists there.
		/// </summary>
		public const string Mission_PlayMode = "common_name_458";			// 遊び方
		
		/// <summary>
		/// The four side-story constants share common_name_799. Normal versus hard and part versus
		/// stage are again separated only by member name.
		/// </summary>
		public const string Mission_SideStory_Stage_Normal = "common_name_799";				// パート一覧（ノーマル）
		public const string Mission_SideStory_Stage_Hard = "common_name_799";				// パート一覧（ハード）
		public const string Mission_SideStory_Mission_Normal = "common_name_799";			// ステージ一覧（ノーマル）
		public const string Mission_SideStory_Mission_Hard = "common_name_799";			// ステージ一覧（ハード）
		
		// ミッションイベントタブ
		public const string MissionEventTab_Emergency = "common_name_608";		// 緊急
		public const string MissionEventTab_DecisiveBattle = "common_name_552";	// 決戦
		public const string MissionEventTab_Reinforcement = "common_name_11";	// 強化
		public const string MissionEventTab_Awakening = "common_name_13";		// 覚醒
		public const string MissionEventTab_LimitBreaking = "common_name_539";	// 突破
		/// <summary>
		/// MissionEventTab_GoldAcquisition holds common_name_609, next to the emergency tab's 608.
		/// Adjacent numbers do not imply related text.
		/// </summary>
		public const string MissionEventTab_GoldAcquisition = "common_name_609";// 金稼ぎ
		
		// シーン：バトル結果
		public const string BattleResult_MainReward = "common_name_254";    // 報酬
		/// <summary>
		/// BattleResult_MainReward and BattleResult_GuestReward both hold common_name_254, so the
		/// host and guest reward pages share one title.
		/// </summary>
		public const string BattleResult_GuestReward = "common_name_254";   // 報酬
		/// <summary>
		/// BattleResult_FirstMeeting uses common_name_256, separate from the reward key, so the
		/// scout page can be titled differently.
		/// </summary>
		public const string BattleResult_FirstMeeting = "common_name_256";   // スカウト
		
		// シーン：プレゼントボックス
		public const string PresentBox_Top = "common_name_7";             // プレゼントボックス
		/// <summary>
		/// All four PresentBox constants here hold common_name_7. The same four names in CommonTips
		/// hold common_name_8, so each class gives the box its own key.
		/// </summary>
		public const string PresentBox_AllConfirm = "common_name_7";          // 一括受け取り
		public const string PresentBox_Confirm = "common_name_7";                // 受け取り
		public const string PresentBox_Error = "common_name_7";				   // エラー
		
		// シーン：キャラクターリスト
		public const string Unit_Top = "common_name_15";                  // 忍リスト
		/// <summary>
		/// common_name_15 backs sixteen constants in this class: the unit list, its sort, type sort
		/// and type filter, and the location, PvP, tower and league select constants. Changing that
		/// text entry relabels all of those pages.
		/// </summary>
		public const string Unit_Sort = "common_name_15";                  // 並び替え
		public const string Unit_TypeSort = "common_name_15";                // タイプソート
		public const string Unit_TypeFilter = "common_name_15";                // タイプフィルター
		/// <summary>
		/// Unit_MixSelect and Unit_EvolveSelect both hold system_557. Unit_MixAddMulti uses the
		/// next key, system_558.
		/// </summary>
		public const string Unit_MixSelect = "system_557";               // 合成する忍を選択する
		public const string Unit_MixAddMulti = "system_558";             // 合成に使用する忍を選択する
		/// <summary>
		/// Unit_Album_Top holds common_name_16, one above the unit list's key.
		/// </summary>
		public const string Unit_Album_Top = "common_name_16";                  // 忍帳
		public const string Unit_EvolveSelect = "system_557";             // 強化に使用する忍を選択する
		/// <summary>
		/// Unit_ExceedLimitSelect reuses the limit-break scene key rather than a system_ key like
		/// the mix and evolve select constants.
		/// </summary>
		public const string Unit_ExceedLimitSelect = "common_name_539";      // 強化に使用する忍を選択する
		public const string Unit_LocationSelectOne = "common_name_15";     // キャラクターを選択する
		public const string Unit_LocationAddMulti = "common_name_15";      // キャラクターを選択する
		public const string Unit_PvPSelectOne = "common_name_15";     // キャラクターを選択する
		public const string Unit_PvPAddMulti = "common_name_15";      // キャラクターを選択する

		// シーン：王位争奪戦
		public const string Unit_TowerSelectOne = "common_name_15";      // キャラクターを選択する
		public const string Unit_TowerAddMulti = "common_name_15";       // キャラクターを選択する
		public const string Unit_TowerConfirmSelectOne = "common_name_15";     // キャラクターを選択する
		public const string Unit_TowerConfirmAddMulti = "common_name_15";      // キャラクターを選択する

		// シーン：忍連頂上決戦
		public const string Unit_LeagueSelectOne = "common_name_15";      // キャラクターを選択する
		public const string Unit_LeagueAddMulti = "common_name_15";       // キャラクターを選択する
		public const string Unit_LeagueConfirmSelectOne = "common_name_15";     // キャラクターを選択する
		public const string Unit_LeagueConfirmAddMulti = "common_name_15";      // キャラクターを選択する

		/// <summary>
		/// Unit_Material holds system_771. The CommonTips counterpart is ticker_98.
		/// </summary>
		public const string Unit_Material = "system_771";               // 素材にする忍を選択する
		/// <summary>
		/// Unit_SellAddMulti and Unit_SellRareConfirm share common_name_14. CommonTips names its
		/// sell entry Unit_Sell, a different member name.
		/// </summary>
		public const string Unit_SellAddMulti = "common_name_14";        // 売却に使用する忍を選択する
		public const string Unit_SellRareConfirm = "common_name_14";        // よろしいですか？
		
        // シーン：キャラクターMenu
		public const string UnitMenu_Top = "common_name_2";            // キャラクターMenu
		
        // シーン：ショップ
		public const string Shop_MenuTop = "common_name_4";       // ショップ
		/// <summary>
		/// Shop_AgeConfirm and Shop_JewellPurchase both hold common_name_40.
		/// CommonTips.Shop_AgeConfirm also holds common_name_40, one of the few non-ticker keys in
		/// that class.
		/// </summary>
		public const string Shop_AgeConfirm = "common_name_40";           // 年齢確認
		public const string Shop_JewellPurchase = "common_name_40";           // 忍宝石購入
		/// <summary>
		/// common_name_41 is also CommonManager.Stamina_Recovery, so the shop page title and the
		/// recovery label share text.
		/// </summary>
		public const string Shop_StaminaRecovery = "common_name_41";     // 体力全回復
		/// <summary>
		/// Shop_Nekobaa shares common_name_540 with NekobaShop.Title.
		/// </summary>
		public const string Shop_Nekobaa = "common_name_540";            // ネコバア-
		/// <summary>
		/// Shop_Trial shares common_name_617 with NekobaShop.TrialShopTitle.
		/// </summary>
		public const string Shop_Trial = "common_name_617";            // 初心者忍トライアル
		/// <summary>
		/// Shop_League and Shop_NekobaaLimited have their own keys, 751 and 624. In CommonTips,
		/// Shop_League shares ticker_86 with Shop_Trial.
		/// </summary>
		public const string Shop_League = "common_name_751";            // 忍連頂上決戦
		public const string Shop_NekobaaLimited = "common_name_624";            // 限定ネコ専門店-
        
        // シーン：忍選抜ガシャ
		public const string Gasha_Top = "common_name_3";              // 忍派遣所
		/// <summary>
		/// Each gasha confirm type has its own key except RareGasha and EventGasha, which share
		/// common_name_36.
		/// </summary>
		public const string Gasha_FriendGashaConfirm = "common_name_37";        // フレンドガシャ確認
		/// <summary>
		/// common_name_542 is also PageTicketGashaCobfirm.TicketGasha.
		/// </summary>
		public const string Gasha_TicketGashaConfirm = "common_name_542";        // チケットガシャ確認
		public const string Gasha_RareGashaConfirm = "common_name_36";          // よろしいですか？
        /// <summary>
        /// Gasha_EventGashaConfirm repeats common_name_36 from the rare confirm above.
        /// </summary>
        public const string Gasha_EventGashaConfirm = "common_name_36";         // よろしいですか？
		
        // シーン：ガシャ結果
		public const string GashaResult_Result = "system_426";             // ガシャ結果
		
        // シーン：アリーナ
		public const string Arena_Top = "common_name_55";               // 忍闘
		/// <summary>
		/// Eleven arena constants, from Arena_Top through Arena_GetReward, share common_name_55, so
		/// every arena subpage except Arena_Location shows one title.
		/// </summary>
		public const string Arena_RewardFloor = "common_name_55";         // 報酬
		public const string Arena_RewardRanking = "common_name_55";       // 報酬
		public const string Arena_RankingGeneral = "common_name_55";         // ランキング
		public const string Arena_RankingFriend = "common_name_55";      // フレンドランキング
		public const string Arena_RankingAround = "common_name_55";       // 周辺ランキング
		public const string Arena_RankingRecordList = "common_name_55";          // 対戦履歴リスト
		public const string Arena_RankingRecord = "common_name_55";          // 対戦履歴
		public const string Arena_Confirm = "common_name_55";                 // 無幻城チーム確認
		public const string Arena_Result = "common_name_55";               // バトル結果
		public const string Arena_GetReward = "common_name_55";           // 報酬受け取り
		/// <summary>
		/// Arena_Location breaks the shared arena key with common_name_496, so the location page is
		/// the one arena page titled separately.
		/// </summary>
		public const string Arena_Location = "common_name_496";             // ロケーション
		
		// シーン：レジェンド
		public const string Tower_Top = "common_name_561";                 // レジェンドTop
		/// <summary>
		/// Most tower pages share common_name_561 with Tower_Top, and so do four Achievements
		/// constants below. Editing that entry affects both scenes.
		/// </summary>
		public const string Tower_Mission = "common_name_561";                // レジェンドミッション
		public const string Tower_SelectStamina = "common_name_561";          // スタミナ選択
		public const string Tower_RewardComplete = "common_name_561";     // 報酬報告
		public const string Tower_RewardMap = "common_name_561";      // 報酬マップ
        public const string Tower_RewardFirstClear = "common_name_561";     // 初クリア報酬
		/// <summary>
		/// Tower_BrigadeTeamTop and Tower_ChangeTeamPosition share common_name_563, which
		/// Achievements_PageLockRewardConfirm also uses.
		/// </summary>
		public const string Tower_BrigadeTeamTop = "common_name_563";        // 討伐隊編成 Top
		public const string Tower_ChangeTeamPosition = "common_name_563";    // 討伐隊編成 編成変更
		public const string Tower_ConfirmTeam = "common_name_561";           // ユニット編成確認
		public const string Tower_SelectTeam = "common_name_561";           // チーム編成選択

		// シーン：忍の業
		public const string Achievements_PageTopMenu = "common_name_615";	// 忍の業Top
		public const string Achievements_PageListNotAchieved = "common_name_561";	// 未達成忍の業リスト
		public const string Achievements_PageListAchieved = "common_name_561";	// 報酬獲得忍の業リスト
		public const string Achievements_PageApplyRewardConfirm = "common_name_561";	// 報酬受取確認画面
		public const string Achievements_PageRewardConfirm = "common_name_561";	// 報酬受取完了画面
		/// <summary>
		/// Achievements_PageLockRewardConfirm points to common_name_563, not the 561 used by the
		/// other completion page, although both carry the same Japanese comment.
		/// </summary>
		public const string Achievements_PageLockRewardConfirm = "common_name_563";	// 報酬受取完了画面
		
		//シーン：忍連頂上決戦
		public const string League_Top = "common_name_633";	// 忍連頂上決戦
		/// <summary>
		/// League_BrigadeTeam and League_ChangeTeamPosition share common_name_741.
		/// </summary>
		public const string League_BrigadeTeam = "common_name_741";   // 討伐隊編成
		public const string League_ChangeTeamPosition = "common_name_741";   // 並び変え指示
		/// <summary>
		/// League_SelectReward, League_RewardTitle and League_RewardRanking each have their own
		/// key: 646, 651 and 652.
		/// </summary>
		public const string League_SelectReward = "common_name_646";	// ランクを選択
		/// <summary>
		/// common_name_633 backs eight league constants: League_Top, RewardLeague, the three
		/// RankingWorldRecord variants, TeamDetail, FriendDetail and FriendRequestConfirm.
		/// </summary>
		public const string League_RewardLeague = "common_name_633";	// 昇格リーグ報酬
		public const string League_RewardTitle = "common_name_651";	// 称号達成報酬
		public const string League_RewardRanking = "common_name_652";		// ランキング報酬
		/// <summary>
		/// common_name_645 is shared by League_RecordMatching, League_RecordSeason and
		/// League_FriendBattleRecordMatching.
		/// </summary>
		public const string League_RecordMatching = "common_name_645";	// 対戦相手
		public const string League_RecordSeason = "common_name_645";	//	戦歴一覧
		/// <summary>
		/// League_SelectRanking uses system_848, a system_ key inside a league group that otherwise
		/// uses common_name_ keys.
		/// </summary>
		public const string League_SelectRanking = "system_848";	//	ランキング切替え
		/// <summary>
		/// The four title-ranking constants share common_name_672. CommonTips gives each of them
		/// its own system_ key, 810 to 813.
		/// </summary>
		public const string League_RankingTitleSelectLeague = "common_name_672";	//称号別ランキング
		public const string League_RankingTitleSelectTitle = "common_name_672";	//称号別ランキング
		public const string League_RankingTitleTotal = "common_name_672";	//称号別ランキング
		public const string League_RankingTitleMy = "common_name_672";	//称号別ランキング
		/// <summary>
		/// common_name_671 is shared by the three world-ranking constants and
		/// League_RankingWorldRecord.
		/// </summary>
		public const string League_RankingWorldTotal = "common_name_671";	//全国ランキング
		public const string League_RankingWorldFriend = "common_name_671";	//全国ランキング
		public const string League_RankingWorldMy = "common_name_671";		//全国ランキング
		public const string League_RankingWorldRecordTotal = "common_name_633";	//世界対戦履歴		
		public const string League_RankingWorldRecordFriend = "common_name_633";	//世界対戦履歴		
		public const string League_RankingWorldRecordMy = "common_name_633";	//世界対戦履歴		
		public const string League_RankingWorldRecord = "common_name_671";	//対戦履歴
		public const string League_TeamDetail = "common_name_633";	//忍連頂上決戦一覧
		public const string League_FriendDetail = "common_name_633";	//忍連頂上決戦一覧
		public const string League_FriendRequestConfirm = "common_name_633";	//忍連頂上決戦一覧
		/// <summary>
		/// The friend-battle constants use system_905 and system_895, and their numbers run
		/// opposite to the order of declaration.
		/// </summary>
		public const string League_SelectFriendBattle = "system_905";	//フレンド対戦
		public const string League_MatchingFriendBattle = "system_895";	//忍戦対戦
		public const string League_FriendBattleRecordMatching = "common_name_645";	//フレンド対戦結果
		/// <summary>
		/// League_GeneralPastRecord and League_MyPastRecord carry the same Japanese comment but
		/// different keys, 826 and 822.
		/// </summary>
		public const string League_GeneralPastRecord = "common_name_826";	//戦歴一覧
		public const string League_MyPastRecord = "common_name_822";	//戦歴一覧

		//シーン：忍連頂上決戦結果
		public const string LeagueResult_Reward = "common_name_686";		// 報酬受け取り
		
		//==============================================================================
		// デバッグページ関連
		//==============================================================================
        //	デバッグ：APIトップ
		public const string Debug_APITop = "デバックトップページ";
		
		// デバッグ：フレンド関連API
		public const string Debug_FriendAPI = "フレンド関連API";
		// デバッグ：プレイヤー関連API
		public const string Debug_PlayerAPI = "プレイヤー関連API";
		// デバッグ：キャラクター関連API
		public const string Debug_CharaAPI = "キャラクター関連API";
		// デバッグ：ミッション関連API
		public const string Debug_MissionAPI = "ミッション関連API";
		// デバッグ：無幻城関連API
		public const string Debug_PvPAPI = "無幻城関連API";
        // デバッグ：忍界武闘場関連API
        public const string Debug_NinkaiAPI = "忍界武闘場関連API";
		// デバッグ：忍界頂上決戦関連API
		public const string Debug_RTPvP2API = "忍界頂上決戦関連API";
		// デバッグ：バナー関連API
		public const string Debug_BannerAPI = "バナー関連API";
		// デバッグ：システム関連API
		public const string Debug_SystemAPI = "システム関連API";
		
		// デバッグ：スタミナ入力
		public const string Debug_StaminaInput = "スタミナ入力";
		// デバッグ：アイテム数変更アイテム選択
		public const string Debug_ModItemSelect = "所持数変更するアイテム選択";
		// デバッグ：アイテム数入力
		public const string Debug_ModItemInput = "アイテム所持数入力";
		// デバッグ：無幻城行動力入力
		public const string Debug_PvPEnergyInput = "無幻城用行動力入力";
        // デバッグ：無幻城ポイント入力
        public const string Debug_ModPvPPointInput = "無幻城ポイント入力";		
        // デバッグ：無幻城勝敗数入力
        public const string Debug_ModPvPWinLoseInput = "無幻城勝敗数入力";
		// デバッグ：忍ランク入力
		public const string Debug_PlayerRankInput = "忍ランク入力";
		// デバッグ：プレイヤー追加経験値入力
		public const string Debug_AddExpInput = "プレイヤー追加経験値入力";
		// デバッグ：チュートリアル進行入力
		public const string Debug_TutorialInput = "チュートリアル進行入力";
		// デバッグ：ログイン回数入力
		public const string Debug_ModLoginInput = "ログイン回数入力";
		// ストーリーデモ確認
        public const string Debug_StoryDemo = "ストーリーデモ確認";
		// ミッション更新選択
		public const string Debug_ModMissionSelect = "ミッション更新選択";
		// ミッション助っ人情報追加
		public const string Debug_MissionSupport = "ミッション助っ人情報追加";
		// ミッション個別更新
		public const string Debug_ModMissionIndividual = "ミッション個別更新";
		// キャラクター追加
		public const string Debug_AddChara = "キャラクター追加";
		// プレゼント追加
		public const string Debug_AddPresentBox = "プレゼント追加";
		// キャラクター更新
		public const string Debug_ModChara = "キャラクター更新";
		// 図鑑更新
		public const string Debug_ModBook = "図鑑更新";
		// 拡張
		public const string Debug_ListExtending = "リスト拡張";
		// 勝敗数
		public const string Debug_WinLoseInputWindow = "勝敗数更新";
		// 称号ポイント数
		public const string Debug_TitlePointInputWindow = "称号ポイント数更新";
		// ランクポイント数
		public const string Debug_RankPointInputWindow = "ランクポイント数更新";
		// ネコバアコイン数
		public const string Debug_NekoBaaCoinInputWindow = "ネコバアコイン数更新";
		// ガシャ
		public const string Debug_GashaMenu = "ガシャ関連";
		
		// ガシャした回数
		public const string Debug_GashaCountResetWindow = "ガシャを引いた回数更新";
		// ステップガシャ残りスタンプ変更
		public const string Debug_ModStepGashaWindow = "ステップガシャ回数更新";
		// 忍界武闘場開放変更
		public const string Debug_NinkaiLockStateWindow = "忍界武闘場開放状態変更";
		// 各種ダイアログ
		public const string Debug_DialogWindow = "各種ダイアログ表示確認";
		/// <summary>
		/// Like every debug constant in this class, Debug_FrameDialogSelect holds literal Japanese
		/// text rather than a key string.
		/// </summary>
		public const string Debug_FrameDialogSelect = "フレームダイアログ表示確認";
		
		// 忍界頂上決戦の各数値
		public const string Debug_RTPvP2InputWindow = "忍界頂上決戦各数値入力";
		// 忍界頂上決戦マッチング
		public const string Debug_RTPvP2MatchingWindow = "忍界頂上決戦マッチング更新";
		// 忍界頂上決戦開放変更
		public const string Debug_RTPvP2LockStateWindow = "忍界頂上決戦開放状態変更";
		// 忍界頂上決戦開放変更
		public const string Debug_RTPvP2DebugSpecialRule = "特殊ルール任意設定";
		// 初心者忍トライアル進捗更新
		public const string Debug_BeginnerArchivement = "初心者忍トライアル進捗更新";
		// ユーザー詳細
		public const string Debug_UserDetailView = "ユーザー詳細表示確認";
		// 忍宝石無料ガシャ回数変更
		public const string Debug_ModFreeGashaWindow = "忍宝石0個ガシャ回数更新";
		// お知らせURLチェック
		public const string Debug_CheckBannerURL = "お知らせURLチェック";
		// 共鳴スキル
		public const string Debug_CheckConnectSkill = "共鳴スキル確認";
	}

    /// <summary>
    /// チップス-3rd Anniversary
    /// </summary>
    public class CommonTips
    {
        /// <summary>
        /// Home_MissionStoryCommonTop exists only in CommonTips, so
        /// LanguageConfig.SceneLabelContents.Home_MissionStoryCommonTop would not compile.
        /// </summary>
        public const string Home_MissionStoryCommonTop = "common_name_798";   // 討伐ミッショントップ

		// シーン：その他設定
        public const string OtherMenu_Top = "ticker_12";        // その他メニューTop
        /// <summary>
        /// CommonTips repeats many member names from SceneLabelContents but maps them to ticker_
        /// keys. The same name can therefore give a page label from one class and a tip from the
        /// other.
        /// </summary>
        public const string OtherMenu_JewelConfirm = "ticker_14";        // 宝石購入確認
        /// <summary>
        /// The three agreement constants share ticker_18, matching their shared common_name_286 in
        /// SceneLabelContents.
        /// </summary>
        public const string OtherMenu_Agreement_Top = "ticker_18";        // 購入の同意
        public const string OtherMenu_AgreementConfirm = "ticker_18";        // 購入の同意
        public const string OtherMenu_BithDayConfirm = "ticker_18";        // 購入の同意
        /// <summary>
        /// ticker_13 backs OtherMenu_CopyRight and all three help constants, so those four pages
        /// show one tip.
        /// </summary>
        public const string OtherMenu_CopyRight = "ticker_13";        // 権利表記
        /// <summary>
        /// OtherMenu_GoToTitle and OtherMenu_RightsExpression share ticker_11, while OtherMenu_Top
        /// and OtherMenu_Setting share ticker_12.
        /// </summary>
        public const string OtherMenu_GoToTitle = "ticker_11";        // その他メニュー
        public const string OtherMenu_HelpMain = "ticker_13";        // ヘルプ
        public const string OtherMenu_HelpSub = "ticker_13";        // ヘルプ
        public const string OtherMenu_HelpDescription = "ticker_13";        // ヘルプ
        /// <summary>
        /// Inherit_Top, LoginConfirm and Rename map to ticker_17, ticker_15 and ticker_16. These
        /// numbers are not in declaration order.
        /// </summary>
        public const string OtherMenu_Inherit_Top = "ticker_17";        // データの引き継ぎ
        public const string OtherMenu_LoginConfirm = "ticker_15";        // ログイン確認
        public const string OtherMenu_Rename = "ticker_16";        // 名前の変更
        public const string OtherMenu_Setting = "ticker_12";        // ゲーム設定
        /// <summary>
        /// CommonTips has no OtherMenu_PrivacyPolicy, so that name compiles only against
        /// SceneLabelContents.
        /// </summary>
        public const string OtherMenu_RightsExpression = "ticker_11";        // 権利表記
		
		// シーン：キャラクター合成
		public const string Mix_Top = "ticker_101";				// 合成する忍を探す
		
		// シーン：コネクト
		public const string Friend_Top = "ticker_37";               // フレンドページ一覧
		/// <summary>
		/// ticker_37 is shared by Friend_Top, Friend_SortPanel, Friend_Detail and
		/// Friend_List_Detail.
		/// </summary>
		public const string Friend_SortPanel = "ticker_37";              // ソートパネル
		public const string Friend_Detail = "ticker_37";             // フレンド・申請・承認詳細
		/// <summary>
		/// Friend_SearchFriend and Friend_MultiTop use ticker_41 and ticker_48, separate from the
		/// friend list tip.
		/// </summary>
		public const string Friend_SearchFriend = "ticker_41";              // フレンド検索
		public const string Friend_MultiTop = "ticker_48";             // 共有ルーム
        /// <summary>
        /// Friend_Menu_Top holds ticker_36, one below the friend list's ticker_37.
        /// </summary>
        public const string Friend_Menu_Top = "ticker_36";            // メニュー
		
		// シーン：メール
		public const string MailBox_Top = "ticker_57";                  // メールボックス
		/// <summary>
		/// MailBox_MailEdit has its own tip, ticker_69. MailBox_Top, MailBox_MailDetail,
		/// FriendListType_MailBox and FriendListType_FriendInviteMailList share ticker_57.
		/// </summary>
		public const string MailBox_MailEdit = "ticker_69";                  // メール作成
		public const string MailBox_MailDetail = "ticker_57";                  // メール詳細
		
		/// <summary>
		/// The FriendListType_ names appear only in CommonTips; SceneLabelContents names the
		/// matching pages Friend_Top_Request and similar.
		/// </summary>
		public const string FriendListType_FriendSelect = "ticker_43";              // フレンド選択
		/// <summary>
		/// FriendListType_Request and Friend_Application both hold ticker_59.
		/// </summary>
		public const string FriendListType_Request = "ticker_59";                   // リクエスト一覧
		public const string FriendListType_Accept = "ticker_61";                    // 承認待ち一覧
		public const string FriendListType_MailBox = "ticker_57";                  // 送信済みメール一覧
		public const string FriendListType_FriendInviteMailList = "ticker_57";// 招待メール一覧
		
		public const string Friend_List_Detail = "ticker_37";           // フレンド詳細
		/// <summary>
		/// The member name is spelled Frind_Approval_Detail and callers must use that exact
		/// spelling. Its ticker_39 differs from Friend_Application_Detail's ticker_38.
		/// </summary>
		public const string Frind_Approval_Detail = "ticker_39";        // 申請詳細
		public const string Friend_Application = "ticker_59";          // フレンド申請
		public const string Friend_Application_Detail = "ticker_38"; // 申請詳細
		public const string Friend_Other_Detail = "ticker_40";          // 他人の詳細
		/// <summary>
		/// Friend_Ninkai_Detail uses system_805, the one system_ key among the friend tips.
		/// </summary>
		public const string Friend_Ninkai_Detail = "system_805";          // ユーザー詳細（忍界武闘場）
		/// <summary>
		/// Friend_Helper_Setting holds ticker_107. See the naming difference from
		/// SceneLabelContents.Friend_HelperSetting.
		/// </summary>
		public const string Friend_Helper_Setting = "ticker_107";          //　協力者設定
		
		// シーン：ロケーション
		public const string Location_Top = "ticker_60";         // ロケーションTop
		
		// シーン：ミッション
		public const string Mission_Story_Stage_Normal = "ticker_42";	// パート一覧（ノーマル）
		/// <summary>
		/// Eleven mission constants share ticker_42: four story, four side-story, two event and
		/// Mission_PlayMode. All mission lists therefore show one tip.
		/// </summary>
		public const string Mission_Story_Mission_Normal = "ticker_42";	// ステージ一覧（ノーマル）
		public const string Mission_Story_Stage_Hard = "ticker_42";		// パート一覧（ハード）
		public const string Mission_Story_Mission_Hard = "ticker_42";	// ステージ一覧（ハード）
		public const string Mission_SideStory_Stage_Normal = "ticker_42";	// パート一覧（ノーマル）
		public const string Mission_SideStory_Mission_Normal = "ticker_42";	// ステージ一覧（ノーマル）
		public const string Mission_SideStory_Stage_Hard = "ticker_42";		// パート一覧（ハード）
		public const string Mission_SideStory_Mission_Hard = "ticker_42";	// ステージ一覧（ハード）
		public const string Mission_Event_Stage = "ticker_42";				// ステージ一覧
		public const string Mission_Event_Mission = "ticker_42";			// ステージ詳細
        public const string Mission_PlayMode = "ticker_42";				// 遊び方
		/// <summary>
		/// FriendListType_List sits under the mission heading but belongs to the friend list names.
		/// Its key is ticker_47.
		/// </summary>
		public const string FriendListType_List = "ticker_47";              // ノーマル一覧
		
		// シーン：プレゼントボックス
		public const string PresentBox_Top = "common_name_8";             // プレゼントボックス
		/// <summary>
		/// The CommonTips PresentBox constants use common_name_8 rather than a ticker_ key, like
		/// Shop_AgeConfirm.
		/// </summary>
		public const string PresentBox_AllConfirm = "common_name_8";          // 一括受け取り
		public const string PresentBox_Confirm = "common_name_8";                // 受け取り
		public const string PresentBox_Error = "common_name_8";				   // エラー
		
		// シーン：キャラクターリスト
		public const string Unit_Top = "ticker_3";                  // 忍リスト
		/// <summary>
		/// The unit list, sort, type sort and type filter share ticker_3 here, just as they share
		/// common_name_15 in SceneLabelContents.
		/// </summary>
		public const string Unit_Sort = "ticker_3";                  // 並び替え
		public const string Unit_TypeSort = "ticker_3";                // タイプソート
		public const string Unit_TypeFilter = "ticker_3";                // タイプフィルター
		public const string Unit_MixSelect = "ticker_5";               // 合成する忍を選択する
		/// <summary>
		/// ticker_101 backs Mix_Top, Unit_MixAddMulti and Unit_LocationAddMulti, so mixing and
		/// adding location members show the same tip.
		/// </summary>
		public const string Unit_MixAddMulti = "ticker_101";             // 合成に使用する忍を選択する
		/// <summary>
		/// Unit_Album_Top holds ticker_19.
		/// </summary>
		public const string Unit_Album_Top = "ticker_19";                  // 図鑑
		public const string Unit_EvolveSelect = "ticker_99";             // 強化に使用する忍を選択する
		public const string Unit_ExceedLimitSelect = "ticker_66";             // 限界突破に使用する忍を選択する
		/// <summary>
		/// Unit_Sell is declared only in CommonTips. SceneLabelContents has Unit_SellAddMulti and
		/// Unit_SellRareConfirm instead.
		/// </summary>
		public const string Unit_Sell = "ticker_10";               // 忍を売却する
		/// <summary>
		/// ticker_2 is shared by Unit_LocationSelectOne, Unit_PvPSelectOne and Unit_PvPAddMulti.
		/// </summary>
		public const string Unit_LocationSelectOne = "ticker_2";     // キャラクターを選択する
		public const string Unit_LocationAddMulti = "ticker_101";      // キャラクターを選択する
		/// <summary>
		/// CommonTips has no tower or league SelectOne constants except Unit_LeagueAddMulti further
		/// down, so most of those SceneLabelContents names have no tip counterpart here.
		/// </summary>
		public const string Unit_Material = "ticker_98";             // 素材にする忍を選択する
		
		// シーン：忍の業
		public const string Achievements_PageTopMenu = "ticker_90";	// 忍の業Top
		/// <summary>
		/// ticker_96 backs six Achievements constants, including Achievements_Default. The pages
		/// without a specific tip therefore share the default.
		/// </summary>
		public const string Achievements_PageListNotAchieved = "ticker_96";	// 未達成忍の業リスト
		public const string Achievements_PageListAchieved = "ticker_96";	// 報酬獲得忍の業リスト
		public const string Achievements_PageApplyRewardConfirm = "ticker_96";	// 報酬受取確認画面
		public const string Achievements_PageRewardConfirm = "ticker_96";	// 報酬受取完了画面
		public const string Achievements_PageLockRewardConfirm = "ticker_96";	// 報酬受取完了画面
		/// <summary>
		/// The rank, limited and daily tips use ticker_91 through ticker_95, all distinct from the
		/// default ticker_96.
		/// </summary>
		public const string Achievements_RankC = "ticker_92";	// ランクC
		public const string Achievements_RankB = "ticker_93";	// ランクB
		public const string Achievements_RankA = "ticker_94";	// ランクA
		public const string Achievements_Limited = "ticker_95";	// 期間限定
		public const string Achievements_Daily = "ticker_91";	// デイリー
		public const string Achievements_Default = "ticker_96";	// デフォルト
		
		// シーン：キャラクター進化
		public const string Evolve_Top = "ticker_100";				// 進化に使用する忍を探す
		/// <summary>
		/// Evolve_Top and Evolve_RareConfirm share ticker_100.
		/// </summary>
		public const string Evolve_RareConfirm = "ticker_100";		// よろしいですか？
		
		// シーン：キャラクター限界突破
		public const string ExceedLimit_Top = "ticker_67";				// 限界突破に使用する忍を探す
		/// <summary>
		/// ExceedLimit_Top uses ticker_67, while Unit_ExceedLimitSelect uses ticker_66, so the
		/// limit-break scene and its selection list can show different tips.
		/// </summary>
		public const string ExceedLimit_RareConfirm = "ticker_67";		// よろしいですか？
		
        // シーン：キャラクター進達
        public const string BlazingEvolve_Top = "ticker_108";      // 進達に使用する忍を探す
        /// <summary>
        /// The BlazingEvolve pair shares ticker_108.
        /// </summary>
        public const string BlazingEvolve_RareConfirm = "ticker_108";      // よろしいですか？
		
        // シーン：ミッション
		public const string Unit_PvPSelectOne = "ticker_2";     // キャラクターを選択する
		/// <summary>
		/// The PvP select constants reuse ticker_2 from Unit_LocationSelectOne.
		/// </summary>
		public const string Unit_PvPAddMulti = "ticker_2";      // キャラクターを選択する
		
        // シーン：忍闘
		public const string Arena_Top = "ticker_21";               // 無幻城Top
		/// <summary>
		/// ticker_26 is shared by Arena_RewardFloor, Arena_RankingGeneral, Arena_RankingFriend and
		/// Arena_OpponentTeamConfirm. ticker_27 is shared by Arena_RewardRanking and both record
		/// constants.
		/// </summary>
		public const string Arena_RewardFloor = "ticker_26";         // 無幻城到達報酬ページ
		public const string Arena_RewardRanking = "ticker_27";       // 無幻城ランキング報酬ページ
		public const string Arena_RankingGeneral = "ticker_26";         // 無幻城ランキング
		public const string Arena_RankingFriend = "ticker_26";      // 無幻城フレンドランキング
		/// <summary>
		/// Arena_OpponentTeamConfirm and Arena_ResultPrepare exist only in CommonTips.
		/// Arena_RankingAround and Arena_GetReward exist only in SceneLabelContents.
		/// </summary>
		public const string Arena_OpponentTeamConfirm = "ticker_26";     // 無幻城対戦チーム確認
		public const string Arena_RankingRecordList = "ticker_27";          // 無幻城対戦履歴リスト
		public const string Arena_RankingRecord = "ticker_27";          // 無幻城対戦履歴
		public const string Arena_Confirm = "ticker_22";                 // 無幻城チーム確認
		public const string Arena_ResultPrepare = "ticker_25";               // 無幻城ガシャ準備
		/// <summary>
		/// Arena_ResultPrepare and Arena_Result share ticker_25.
		/// </summary>
		public const string Arena_Result = "ticker_25";               // 無幻城ガシャ結果
		/// <summary>
		/// Arena_Location holds ticker_28.
		/// </summary>
		public const string Arena_Location = "ticker_28";             // 無幻城ロケーション
		
		// シーン：キャラクター(忍)メニュー
		public const string UnitMenu_Top = "ticker_1";         // キャラクターMenu
		
		// シーン：ショップ
		public const string Shop_MenuTop = "ticker_30";         // ショップ
		/// <summary>
		/// Shop_AgeConfirm uses the same common_name_40 as the SceneLabelContents page label, so
		/// the tip and the page label resolve to one text entry.
		/// </summary>
		public const string Shop_AgeConfirm = "common_name_40";           // 年齢確認
		public const string Shop_StaminaRecovery = "ticker_32";     // 体力全回復
        /// <summary>
        /// Shop_UnitListExtend, Shop_FriendListExtend and Shop_RecoverArenaPoint are tips with no
        /// SceneLabelContents counterpart.
        /// </summary>
        public const string Shop_UnitListExtend = "ticker_33";       // 忍リスト拡張
        public const string Shop_FriendListExtend = "ticker_34";      // フレンドリスト拡張
		public const string Shop_RecoverArenaPoint = "ticker_35";     // 無幻城アクション力回復
		public const string Shop_JewellPurchase = "ticker_31";        // 忍宝石購入
		public const string Shop_Nekobaa = "ticker_73";               // ネコバア-
		/// <summary>
		/// Shop_Trial and Shop_League share ticker_86. In SceneLabelContents they point to
		/// different keys.
		/// </summary>
		public const string Shop_Trial = "ticker_86";               // 初心者忍トライアル

		public const string Shop_League = "ticker_86";               // 忍連頂上決戦
		/// <summary>
		/// Shop_NekobaaLimited holds ticker_97.
		/// </summary>
		public const string Shop_NekobaaLimited = "ticker_97";               // 限定ネコ専門店-
		
		// シーン: 忍連頂上決戦
		public const string League_Top = "system_800";              // 忍連頂上決戦TOP
		/// <summary>
		/// The league tips use system_800 to system_814. Each ranking view has a distinct key,
		/// unlike the shared keys in SceneLabelContents.
		/// </summary>
		public const string League_RewardTitle = "system_801";     // 称号達成報酬画面
		public const string League_RewardRanking = "system_802";   // ランキング報酬画面
		/// <summary>
		/// League_BrigadeTeam holds ticker_104.
		/// </summary>
		public const string League_BrigadeTeam = "ticker_104";          // 討伐隊編成画面
		/// <summary>
		/// Unit_LeagueAddMulti is the one league select name that has a tip, ticker_62.
		/// </summary>
		public const string Unit_LeagueAddMulti = "ticker_62";      // メンバー追加
		/// <summary>
		/// League_RecordMatching uses system_803, while League_RecordSeason uses ticker_134.
		/// </summary>
		public const string League_RecordMatching = "system_803";   // 忍連頂上決戦マッチング対戦結果画面
		public const string League_RecordSeason = "ticker_134";     // シーズン別一覧
		public const string League_RankingTitleSelectLeague = "system_810";     // 称号別ランキング(リーグ別)
		public const string League_RankingTitleSelectTitle = "system_811";     // 称号別ランキング(称号別)
		public const string League_RankingTitleTotal = "system_812";     // 称号別ランキング(通算)
		public const string League_RankingTitleMy = "system_813";     // 称号別ランキング(自分順位)
		public const string League_RankingWorldTotal = "system_806";   // 全国ランキング(全員)
		public const string League_RankingWorldFriend = "system_808";     // 全国ランキング(フレンド)
		public const string League_RankingWorldMy = "system_807";         // 全国ランキング(自分順位)
		public const string League_RankingWorldRecord = "system_814";     // 忍連頂上決戦　全国ランキング　対戦履歴
		/// <summary>
		/// League_TopNotAchieved and League_TopLocked have no SceneLabelContents counterpart.
		/// </summary>
		public const string League_TopNotAchieved = "ticker_117";     //	忍連頂上決戦TOP　開催期間外　小文字.
		public const string League_TopLocked = "ticker_118";     //	忍連頂上決戦TOP　開催期間中　開放条件未達成　小文字.
		/// <summary>
		/// League_MyPastRecord and League_GeneralPastRecord use ticker_135 and ticker_136.
		/// </summary>
		public const string League_MyPastRecord = "ticker_135";     //	戦歴一覧　自分　小文字.
		public const string League_GeneralPastRecord = "ticker_136";     //	戦歴一覧　一般　小文字.
		
		// シーン: フレンド招待
		public const string League_MatchingFriendBattleHost = "ticker_111";     // 忍戦対戦選択-ホスト用
		public const string League_MatchingFriendBattleGuest = "ticker_112";     // 忍戦対戦選択-ゲスト用
		/// <summary>
		/// League_FriendBattleRecordMatching holds ticker_113.
		/// </summary>
		public const string League_FriendBattleRecordMatching = "ticker_113";     // 忍戦対戦結果対戦履歴
        
		//==============================================================================
		// デバッグページ関連
		//==============================================================================
        //	デバッグ：APIトップ
        public const string Debug_APITop = "";
		// デバッグ：フレンド関連API
		public const string Debug_FriendAPI = "";
		/// <summary>
		/// CommonTips declares fewer debug names than SceneLabelContents. Names such as
		/// Debug_BannerAPI or Debug_NinkaiAPI do not exist here, so CommonTips.Debug_BannerAPI
		/// would not compile.
		/// </summary>
		public const string Debug_PlayerAPI = "";
		public const string Debug_CharaAPI = "";
		public const string Debug_MissionAPI = "";
		public const string Debug_PvPAPI = "";
		public const string Debug_RTPvP2API = "";
		public const string Debug_SystemAPI = "";
		// デバッグ：スタミナ入力
		public const string Debug_StaminaInput = "";
		// デバッグ：アイテム数変更アイテム選択
		public const string Debug_ModItemSelect = "";
		// デバッグ：アイテム数入力
		public const string Debug_ModItemInput = "";
		// デバッグ：無幻城行動力入力
		public const string Debug_PvPEnergyInput = "";
		// デバッグ：忍ランク入力
		public const string Debug_PlayerRankInput = "";
		// デバッグ：プレイヤー追加経験値入力
		public const string Debug_AddExpInput = "";
		// デバッグ：チュートリアル進行入力
		public const string Debug_TutorialInput = "";
		// デバッグ：ログイン回数入力
		public const string Debug_ModLoginInput = "";
		// ストーリーデモ確認
		public const string Debug_StoryDemo = "";
		// ミッション更新選択
		public const string Debug_ModMissionSelect = "";
		// ミッション助っ人情報追加
		public const string Debug_MissionSupport = "";
		// ミッション個別更新
		public const string Debug_ModMissionIndividual = "";
	}
	
	/// <summary>
	/// ローカル通知の表示テキスト
	/// </summary>
	public class LocalNotiFication 
	{
		/// <summary>
		/// The three notification keys are consecutive, 839 to 841. The title and the two messages
		/// are separate constants and can be repointed independently.
		/// </summary>
		public const string BeginnerSetTitle = "common_name_839";	// 初心者忍トライアルへの挑戦を促す
		public const string BeginnerSetMessage = "common_name_840";	// 初心者忍トライアルへの挑戦を促す
		public const string BeginnerSetNearEndMessage = "common_name_841";	// 初心者忍トライアルへの挑戦を促す
	}

	/// <summary>
	/// 共通ボタンラベル
	/// </summary>
	public class CommonButton
	{
		/// <summary>
		/// CommonButtonOK uses a common_name_ key. Yes and No use ui_other_ keys, and Return uses a
		/// ui_title_ key. The prefix must be kept exactly.
		/// </summary>
		public const string CommonButtonOK = "common_name_372";					// OK
		/// <summary>
		/// Battle_GiveUp_Yes and Battle_GiveUp_No in Battle use other keys, common_name_133 and
		/// system_248, so the give-up dialog does not follow these button labels.
		/// </summary>
		public const string CommonButtonYes = "ui_other_0053";						// はい
		public const string CommonButtonNo = "ui_other_0052";					// いいえ
		public const string CommonButtonDecision = "common_name_240";			// 決定
		/// <summary>
		/// ui_title_0018 is also CommonManager.Return.
		/// </summary>
		public const string CommonButtonReturn = "ui_title_0018";					// 戻る
		public const string CommonButtonClose = "common_name_449";				// 閉じる
        /// <summary>
        /// CommonButtonNotification uses system_1073 and CommonButtonDecisionNext uses
        /// common_name_395.
        /// </summary>
        public const string CommonButtonNotification = "system_1073";           // 通知
        public const string CommonButtonDecisionNext = "common_name_395";		// 先へ進む
	}

	/// <summary>
	/// フレンド選択
	/// </summary>
	public class FriendList
	{
		/// <summary>
		/// These keys use the comnon_name_ prefix, and it must be copied exactly, since it differs
		/// from common_name_. The existing comments show a %s slot in the displayed text.
		/// </summary>
		public const string FriendList_AcceptCount = "comnon_name_487";			// 残り数 ： %s
		public const string FriendList_RequestCount = "comnon_name_489";			// 申請残り数 ： %s
		public const string FriendList_MailListCount = "comnon_name_488";			// 送信済みメール数 ： %s
		
		/// <summary>
		/// FriendList_LastAccessDay uses the common_name_ prefix, unlike its comnon_name_
		/// neighbours.
		/// </summary>
		public const string FriendList_LastAccessDay = "common_name_274";			// 最終アクセス□日
		/// <summary>
		/// comnon_name_480 is also StageEventListItem.Time.
		/// </summary>
		public const string FriendList_LastAccessTime = "comnon_name_480";			// 最終アクセス時間
	}

	/// <summary>
	/// ダイアログタイトル
	/// </summary>
	public class DialogTitle
	{
		/// <summary>
		/// Common_Network_Conflict and Common_Network_Mainte are declared in both DialogTitle and
		/// DialogText. The two classes give each name different keys for the title and the body.
		/// </summary>
		public const string Common_Network_Conflict = "system_99";		// 通信エラー
		public const string Common_Network_Mainte = "common_name_366";		// 緊急メンテナンス
		/// <summary>
		/// common_name_248 is also CommonManager.Caution.
		/// </summary>
		public const string Common_Mix_RareConfirm = "common_name_248";		// 赤（Attention_Please_01）
		
		/// <summary>
		/// DialogTitle.FriendList_NoFriend is system_124, while DialogText.FriendList_NoFriend is
		/// system_116. The title and body are reached through the same member name in different
		/// classes.
		/// </summary>
		public const string FriendList_NoFriend = "system_124";				// フレンド【 】人
		/// <summary>
		/// FriendList_NoRequest here uses the comnon_name_ prefix. Its DialogText twin uses
		/// system_116.
		/// </summary>
		public const string FriendList_NoRequest = "comnon_name_490";				// フレンド申請をしていません
		public const string FriendList_NoAccept = "system_216";				// フレンド申請をしていません
	}
	
	/// <summary>
	/// ダイアログテキスト
	/// </summary>
	public class DialogText
	{
		/// <summary>
		/// The dialog body keys here are system_491 and system_493, separate from the DialogTitle
		/// keys for the same names.
		/// </summary>
		public const string Common_Network_Conflict = "system_491";						// はい
		public const string Common_Network_Mainte = "system_493";						// いいえ
		/// <summary>
		/// Common_Network_NoCoin exists only in DialogText.
		/// </summary>
		public const string Common_Network_NoCoin = "comnon_name_491";					// 忍宝石が足りません
		
		/// <summary>
		/// Each rare-confirm body has its own system key: mix 791, evolve 482, sell 790, limit 792,
		/// blazing 868. Changing one operation's warning does not touch the others.
		/// </summary>
		public const string Common_RareConfirm = "system_638";						// よろしいですか？
		public const string Common_Mix_RareConfirm = "system_791";						// よろしいですか？
		/// <summary>
		/// Common_Mix_FavoriteConfirm uses system_560, distinct from the mix rare confirm.
		/// </summary>
		public const string Common_Mix_FavoriteConfirm = "system_560";						// よろしいですか？
		public const string Common_Evolve_RareConfirm = "system_482";						// よろしいですか？
		public const string Common_Sell_RareConfirm = "system_790";						// よろしいですか？		
		public const string Common_Limit_RareConfirm = "system_792";						// よろしいですか？
        public const string Common_Blazing_RareConfirm = "system_868";						// よろしいですか？
		
		public const string MailBox_NoMail = "comnon_name_492";						// 未送信のメールはありません。
		public const string PresentBox_NoList = "system_484";						// 贈り物がありません。
		/// <summary>
		/// FriendList_NoFriend and FriendList_NoRequest share system_116, while FriendList_NoAccept
		/// uses system_217.
		/// </summary>
		public const string FriendList_NoFriend = "system_116";						// 現在のフレンドはいません。
		public const string FriendList_NoRequest = "system_116";						// 現在のフレンドはいません。
		public const string FriendList_NoAccept = "system_217";						// 現在のフレンドはいません。
		
		/// <summary>
		/// GashaNoOpen_Text holds system_496, the same key as Title.Title_NotCreateNewUser_Text, so
		/// the two messages read from one text entry.
		/// </summary>
		public const string GashaNoOpen_Text = "system_496";    // 忍派遣開始前メッセージ
		public const string GashaClose_Text = "system_497";     // 忍派遣終了メッセージ
		/// <summary>
		/// TicketMove and TicketCloseMessage carry the same Japanese comment but different keys,
		/// 660 and 659.
		/// </summary>
		public const string TicketMove = "system_660";     // 忍派遣ガチャキーの期限が近い使用者に対する通知言語の追加
		public const string TicketCloseMessage = "system_659";     // 忍派遣ガチャキーの期限が近い使用者に対する通知言語の追加
		/// <summary>
		/// LimitedDialogSubject and LimitedGemMove use system_1199 and system_1201.
		/// </summary>
		public const string LimitedDialogSubject = "system_1199";     // 期間限定の説明
		public const string AbilityMaxCharaMixConfirmation = "system_726";		// 能力上限N確認文言変更　解放レベルの表記追加(忍-合成)
		public const string GemLimitedCloseMessage = "system_822";			// 忍宝石（期間限定）確認用文言追加
		/// <summary>
		/// The two mission caution keys are adjacent, 1025 and 1026: one for main story and one for
		/// side story.
		/// </summary>
		public const string HomeMissionStoryCommonCaution = "system_1025"; // 討伐ミッション共通確認文言
		public const string HomeMissionSideStoryCommonCaution = "system_1026"; // 忍伝ミッション共通確認文言
		/// <summary>
		/// Confirm_Mix uses a ui_title_ key inside a class of mostly system_ keys.
		/// </summary>
		public const string Confirm_Mix = "ui_title_0080"; //確認ダイアログタイトル : 合成確認
		public const string LimitedGemMove = "system_1201"; // 忍宝石 (期間限定) の案内文を固有の物に
	}
		
	/// <summary>
	/// ミッション
	/// </summary>
	public class Mission
	{
		/// <summary>
		/// MissionStaminaLow_Text and MissionNoList_Text use system_552 and system_498.
		/// </summary>
		public const string MissionStaminaLow_Text = "system_552";			// スタミナ不足表示
		public const string MissionNoList_Text = "system_498";			// 挑戦可能なミッションがありません。
		/// <summary>
		/// MissionList_RewardJewellabel has a key, system_725, while the stage-list label below is
		/// declared empty.
		/// </summary>
		public const string MissionList_RewardJewellabel = "system_725";	// 忍宝石ドロップ可能ラベル
		public const string MissionStageList_RewardJewellabel = "";	// 忍宝石ドロップ可能ラベル
		/// <summary>
		/// ChallengeCountString and ResetChallengeCountTimes are system_ keys, while
		/// NumberOfChallenge and LimitedTimes use common_name_ keys.
		/// </summary>
		public const string ChallengeCountString = "system_940";	// 挑戦回数表記
		public const string NumberOfChallenge = "common_name_775";	// ▼挑戦回数：
		public const string LimitedTimes = "common_name_774";	// 限界　：
		public const string ResetChallengeCountTimes = "system_935";	// 挑戦回数を0回にリセットする回数を表記
		/// <summary>
		/// EventOpen holds common_name_842, next to the LocalNotiFication keys 839 to 841.
		/// </summary>
		public const string EventOpen = "common_name_842";				// オープン　：
	}
	
	/// <summary>
	/// メール
	/// </summary>
	public class Mail
	{
		/// <summary>
		/// Mail_Cancel_Title and Mail_Cancel_Text use different prefixes, common_name_259 and
		/// system_148.
		/// </summary>
		public const string Mail_Cancel_Title = "common_name_259";
		public const string Mail_Cancel_Text = "system_148";
	}
		
	/// <summary>
	/// 
	/// </summary>
	public class Title
	{
		/// <summary>
		/// Title holds name-entry, inherit and cache dialog keys. The titles and texts are separate
		/// constants and are not derived from each other.
		/// </summary>
		public const string Title_NameInputComplete_Text = "ui_other_0054";					// 名前を 「 DEFAULT 」 に決定します。よろしいですか？
		public const string Title_NameInputError_Title = "ui_other_0055";					// 確認タイトル
		public const string Title_NameInputError_Text = "ui_other_0056";					// 入力が空欄です。忍の名前を入力してください。
		/// <summary>
		/// Title_NotCreateNewUser_Title and _Text use adjacent keys, 495 and 496. The _Text key is
		/// shared with DialogText.GashaNoOpen_Text.
		/// </summary>
		public const string Title_NotCreateNewUser_Title = "system_495";					// はじめて始める方はユーザー名を入力してください。
		public const string Title_NotCreateNewUser_Text = "system_496";					// はじめて始める方はユーザー名を入力してください。
        /// <summary>
        /// InheritSuccess has a title, ui_title_0029, and a text, ui_title_0030, while
        /// InheritConfirm has only a text constant.
        /// </summary>
        public const string Title_InheritSuccess_Title = "ui_title_0029";					// データの引き継ぎに成功しました。
        public const string Title_InheritConfirm_Text = "ui_title_0020";					// データの引き継ぎを開始してよろしいですか？
        public const string Title_InheritSuccess_Text = "ui_title_0030";					// データの引き継ぎに成功しました。
        /// <summary>
        /// The inherit failure cases have separate text keys: empty input system_104, mismatch
        /// system_105 and denied account system_1077. All share the failure title ui_title_0023.
        /// </summary>
        public const string Title_InheritFailure_Title = "ui_title_0023";					// データの引き継ぎ情報が正しくないようです。
        public const string Title_InheritFailureInput_Text = "system_104";					// データの引き継ぎ情報の入力が行われていないようです。
        public const string Title_InheritFailureSame_Text = "system_105";					// データの引き継ぎ情報が正しくないようです。
        public const string Title_InheritFailureDeniedAccount_Text = "system_1077";	// 別機種で使用されているIDの為引き継ぎ機種が利用していません
        public const string Title_ClearCache_Title = "ui_title_0009";					// 題目
		/// <summary>
		/// This key starts with an upper-case U, unlike the ui_title_ keys around it. Keep the
		/// exact spelling when comparing keys.
		/// </summary>
		public const string Title_ClearCacheConfirm_Text = "Ui_title_0010";			// 以外文本
		/// <summary>
		/// Title_ClearCaching_Text and Title_ClearCacheComplete_Text are separate keys, 295 and
		/// ui_title_0084.
		/// </summary>
		public const string Title_ClearCaching_Text = "system_295";					// 処理中文本
		public const string Title_ClearCacheComplete_Text = "ui_title_0084";			// 処理完了文本
		/// <summary>
		/// The download-all keys are system_685, 687 and 686, and they are not in declaration
		/// order.
		/// </summary>
		public const string Title_DownloadAllCacheConfirm_Text = "system_685";			// 処理完了文本
		public const string Title_DownloadedAllCache_Text = "system_687";				// 処理完了文本
		public const string Title_DownloadCompleted_Text = "system_686";				// データのダウンロードが完了しました
	}
		
	/// <summary>
	/// 
	/// </summary>
	public class Friend
	{
		/// <summary>
		/// Each friend action pairs a _Title key with a _Text key, but the numbers need not be
		/// adjacent. Request uses 134 and 458.
		/// </summary>
		public const string Friend_Request_Title = "system_134";				// 確認題目
		/// <summary>
		/// system_458 is also League.RequestFriend.
		/// </summary>
		public const string Friend_Request_Text = "system_458";				// プレイヤーIDを【 HOGE 】をフレンド申請してよろしいですか？
		public const string Friend_RequestOK_Title = "system_135";				// 確認題目
		/// <summary>
		/// Friend_RequestOK_Text holds system_4.
		/// </summary>
		public const string Friend_RequestOK_Text = "system_4";				// フレンド申請が完了しました。
		public const string Friend_RequestError_Title = "system_77";			// フレンド申請エラー題目
		/// <summary>
		/// Friend_FriendAlready_Text and Friend_RequestedAlready_Text use system_83 and system_54.
		/// </summary>
		public const string Friend_FriendAlready_Text = "system_83";			// ご指定のプレイヤーは既にフレンドです。
		public const string Friend_RequestedAlready_Text = "system_54";			// ご指定のプレイヤーは既に申請済みです。（対象１件辺り）
		
		public const string Friend_Irreversible_Title = "system_112";				// 確認題目
		
		/// <summary>
		/// Friend_RequestRemoveConfirm_Title uses ui_friend_0014, and its text uses system_56.
		/// </summary>
		public const string Friend_RequestRemoveConfirm_Title = "ui_friend_0014";				// 確認題目
		public const string Friend_RequestRemoveConfirm_Text = "system_56";				// 【名前】に対する護衛の申請の取消を行います、よろしいですか？
		public const string Friend_AcceptConfirm_Title = "system_449";				// 確認題目
		public const string Friend_AcceptConfirm_Text = "system_450";	// 【名前】のフレンド申請を許可してよろしいですか？
		/// <summary>
		/// Friend_AcceptRemoveConfirm uses system_455 for the title and system_499 for the text.
		/// </summary>
		public const string Friend_AcceptRemoveConfirm_Title = "system_455";				// 確認題目
		public const string Friend_AcceptRemoveConfirm_Text = "system_499";				// 【名前】に対するフレンド許可をなしにしますか？
		/// <summary>
		/// The two remove-all pairs use consecutive keys, 214/215 and 218/219.
		/// </summary>
		public const string Friend_RequestAllRemoveConfirm_Title = "system_214";				// 確認題目
		public const string Friend_RequestAllRemoveConfirm_Text = "system_215";				// あなたが送ったフレンドの申請を全て取り消します。よろしいですか？
		public const string Friend_AcceptAllRemoveConfirm_Title = "system_218";				// 確認題目
		public const string Friend_AcceptAllRemoveConfirm_Text = "system_219";				// あなたが送ったフレンド全員を解除しますか？
		
		/// <summary>
		/// Nothing_Search_Friend and Search_MySelf are system_537 and system_539.
		/// </summary>
		public const string Nothing_Search_Friend = "system_537";			// 該当するプレイヤーIDが存在しません
		public const string Search_MySelf = "system_539";			// 自分のプレイヤーIDは指定できません
		
		/// <summary>
		/// Friend_Accept_Confirm_Title is system_71. The completion messages use ui_friend_ keys
		/// 0017, 0019 and 0015.
		/// </summary>
		public const string Friend_Accept_Confirm_Title = "system_71";				// フレンド承認確認
		public const string Friend_Accept_Confirm = "ui_friend_0017";				// 【名前】と友達になりました
		public const string Friend_Accept_RemoveComplete = "ui_friend_0019";				// 【名前】さんのフレンド申請を拒否しました
		public const string Friend_Request_CancelComplete = "ui_friend_0015";
	}
	
	/// <summary>
	/// バトル
	/// </summary>
	public class Battle
	{
		/// <summary>
		/// Battle_GiveUp_Title, Text1 and Text2 hold the same keys as
		/// CommonManager.GiveUp_Decision, GiveUp_ItemMessage and GiveUp_Confirmation (404, 405 and
		/// 406).
		/// </summary>
		public const string Battle_GiveUp_Title = "system_404";				// 確認題目
		/// <summary>
		/// Battle_Lose_Rookie holds system_1206.
		/// </summary>
		public const string Battle_Lose_Rookie = "system_1206";				// 確認題目

		public const string Battle_GiveUp_Text1 = "system_405";				// 確認文章
		/// <summary>
		/// Battle_GiveUp_Text1_Tower uses system_1197, separate from the general system_405.
		/// </summary>
		public const string Battle_GiveUp_Text1_Tower = "system_1197";		// 確認文章
		public const string Battle_GiveUp_Text2 = "system_406";				// 確認文章
		/// <summary>
		/// Battle_GiveUp_Yes and Battle_GiveUp_No match CommonManager.Give_Up and
		/// CommonManager.Cancel.
		/// </summary>
		public const string Battle_GiveUp_Yes = "common_name_133";		// はい
		public const string Battle_GiveUp_No = "system_248";		// いいえ
		/// <summary>
		/// Battle_Withdrawal holds system_1196.
		/// </summary>
		public const string Battle_Withdrawal = "system_1196";		// レジェンドバトルの撤退確認
		
		/// <summary>
		/// The enemy-loss messages are system_796 and 794, and the self-loss messages are 797 and
		/// 795.
		/// </summary>
		public const string Battle_Enemy_Disconnected = "system_796";	// 相手が切断により敗北した
		public const string Battle_Enemy_GiveUp = "system_794";	// 相手のダウンにより勝利
		
		public const string Battle_Myself_Disconnected = "system_797";	// 通信エラーにより敗北した
		public const string Battle_Myself_GiveUp = "system_795";	// 自分のダウンにより敗北
	}
	
	/// <summary>
	/// 
	/// </summary>
	public class ArenaPageManager
	{
		/// <summary>
		/// HomeButton_Limit holds system_1200.
		/// </summary>
		public const string HomeButton_Limit = "system_1200";		// 制限時間内バトルの入り口
		/// <summary>
		/// Two keys stand for not yet open: system_550 for the home and ranking buttons, and
		/// system_492 for the confirm, general, friend and record-list buttons. Out of period uses
		/// system_500 in four constants.
		/// </summary>
		public const string HomeButton_NoMugen = "system_550";		// 未開放
		public const string RankingButton_NoMugen = "system_550";		// 未開放
		public const string RankingButton_EndMugen = "system_500";		// 期間外
		public const string ConfirmButton_NoMugen = "system_492";		// 未開放
		public const string GeneralButton_NoMugen = "system_492";		// 未開放
		public const string GeneralButton_EndMugen = "system_500";	// 期間外
		public const string FriendButton_NoMugen = "system_492";		// 未開放
		public const string FriendButton_EndMugen = "system_500";	// 期間外
		public const string RecordListButton_NoMugen = "system_492";		// 未開放
		public const string RecordListButton_EndMugen = "system_500";	// 期間外
	}
    
	/// <summary>
	/// レジェンドページ管理ラベル
	/// </summary>
	public class TowerPageManager
	{
		/// <summary>
		/// The value is a .NET composite format pattern, not a key.
		/// string.Format(TowerPeriodFormat, "A") returns "A" unchanged.
		/// </summary>
		public const string TowerPeriodFormat = "{0}"; // レジェンド・期間ラベルフォーマット
		/// <summary>
		/// TowerComingSoonText and TowerNonperiodicShortText use common_name_610 and 562, and
		/// TowerNonperiodicLongText uses system_742.
		/// </summary>
		public const string TowerComingSoonText = "common_name_610";	   // テロップ表示
		public const string TowerNonperiodicShortText = "common_name_562";	   // 非開催
		public const string TowerNonperiodicLongText = "system_742";	   // 次のレジェンドは近日公開予定です。
		/// <summary>
		/// system_627 is also League.StaminaRecoveryTimeFormat.
		/// </summary>
		public const string TowerEnergyRecoveryTimeFormat = "system_627";  // スタミナ回復期間ラベルフォーマット
		/// <summary>
		/// TowerCompleteReward uses system_731 and TowerMapReward uses common_name_568.
		/// </summary>
		public const string TowerCompleteReward = "system_731";		 // レジェンドステージ完遂報酬
		public const string TowerMapReward = "common_name_568";  // レジェンド踏破報酬
		public const string TowerMapRewardName = "system_738";  
		/// <summary>
		/// comnon_name_464 is also League.Slash.
		/// </summary>
		public const string TowerSlash = "comnon_name_464";
		/// <summary>
		/// The three warnings use system_734, 735 and 743.
		/// </summary>
		public const string TowerFirstTimeWarning = "system_734";	// 初めて行くときの警告メッセージ
		public const string TowerChangeBrigadeWarning = "system_735";	// ステージ開始時、討伐隊が変更されていることを警告するメッセージ
		public const string TowerEmptyBrigadeWarning = "system_743";	// ステージ開始時、討伐隊が2人以下の時に警告
        /// <summary>
        /// TowerToBrigadeTeam holds system_728.
        /// </summary>
        public const string TowerToBrigadeTeam = "system_728";	// レジェンド：討伐隊編成へページ遷移確認
		/// <summary>
		/// TowerInfinity and TowerTeamNo share the same Japanese comment but use keys 553 and 564.
		/// </summary>
		public const string TowerInfinity = "common_name_553";		// 　-　表記
		public const string TowerTeamNo = "common_name_564"; // 　-　表記
		/// <summary>
		/// With string.Format(TowerBossBoostWindow_Format, "T", "D") the result is "T", a line
		/// break, then "D", so the title and the description appear on two lines.
		/// </summary>
		public const string TowerBossBoostWindow_Format = "{0}\n{1}"; // ボブ部ブーストの情報ウィンドウフォーマット（タイトル\n説明）
		/// <summary>
		/// TowerBossBoostWindow_Title holds system_751.
		/// </summary>
		public const string TowerBossBoostWindow_Title = "system_751"; // ボブ部ブーストの情報ウィンドウタイトル部分
		/// <summary>
		/// Each boss-boost effect has a window key and a telop key that differ by 15. NoUseChakra
		/// pairs 579 with 594, and FullChakra pairs 586 with 601, for all eight effects.
		/// </summary>
		public const string TowerBossBoostWindow_NoUseChakra = "common_name_579"; // 消費する忍術なし
		public const string TowerBossBoostWindow_HealHp = "common_name_580"; // HP自動回復
		public const string TowerBossBoostWindow_ImmuneDebuff = "common_name_581"; // ボス部状態異常無効
		public const string TowerBossBoostWindow_DoubleHealChakra = "common_name_582"; // 忍術回復量アップ
		public const string TowerBossBoostWindow_MultiplyDamage = "common_name_583"; // 与ダメージup
		public const string TowerBossBoostWindow_Barrier = "common_name_584"; // バリア付与
		public const string TowerBossBoostWindow_FullHeal = "common_name_585"; // HP全回復
		public const string TowerBossBoostWindow_FullChakra = "common_name_586"; // 忍術全回復
		/// <summary>
		/// The telop keys run from common_name_594 to 601, in the same effect order as the window
		/// keys.
		/// </summary>
		public const string TowerBossBoostTelop_NoUseChakra = "common_name_594"; // 消費する忍術なし遷移テロップ（\n コード有り）
		public const string TowerBossBoostTelop_HealHp = "common_name_595"; // HP自動回復遷移テロップ（\n コード有り）
		public const string TowerBossBoostTelop_ImmuneDebuff = "common_name_596"; // ボス部状態異常無効遷移テロップ（\n コード有り）
		public const string TowerBossBoostTelop_DoubleHealChakra = "common_name_597"; // 忍術回復量アップ遷移テロップ（\n コード有り）
		public const string TowerBossBoostTelop_MultiplyDamage = "common_name_598"; // 与ダメージup遷移テロップ（\n コード有り）
		public const string TowerBossBoostTelop_Barrier = "common_name_599"; // バリア付与遷移テロップ（\n コード有り）
		public const string TowerBossBoostTelop_FullHeal = "common_name_600"; // HP全回復遷移テロップ（\n コード有り）
		public const string TowerBossBoostTelop_FullChakra = "common_name_601"; // 忍術全回復遷移テロップ（\n コード有り）
	}
	
	/// <summary>
	/// 忍連頂上決戦ページ管理ラベル
	/// </summary>
	public class League
	{
		// 共通
		public const string PeriodFormat = "{0}"; // 忍連頂上決戦・期間ラベルフォーマット
		/// <summary>
		/// League_CloseLeagueText uses system_1074, and NonperiodicShortText uses common_name_640.
		/// </summary>
		public const string CloseLeagueText = "system_1074";	   		// 開催期間外
		public const string NonperiodicShortText = "common_name_640";	// 非開催
		
		/// <summary>
		/// NonperiodicLongText and ClosedSeasonText use keys 732 and 733.
		/// </summary>
		public const string NonperiodicLongText = "common_name_732";	// 次の魔住の撃破は近日公開予定です。
		public const string ClosedSeasonText = "common_name_733";	   // 残念ながら忍里の襲来は終了しました。
		public const string StaminaRecoveryTimeFormat = "system_627";  // スタミナ回復期間ラベルフォーマット
		/// <summary>
		/// Slash, WinningStreak and Ranking use comnon_name_464, common_name_734 and ui_arena_0026.
		/// </summary>
		public const string Slash = "comnon_name_464";					// 30/時間表記
        public const string WinningStreak = "common_name_734"; 		// 連勝表記
		public const string Ranking = "ui_arena_0026"; 	// ランキング文字列
		/// <summary>
		/// common_name_423 is also the Place key in RankingFriendItem and RankingGeneralItem.
		/// </summary>
		public const string RankingValue = "common_name_423";	// ランキング順位の"位"の表記
		/// <summary>
		/// RankingSingleTitle is the composite format "{0}", not a key. Formatting with "X" returns
		/// "X".
		/// </summary>
		public const string RankingSingleTitle = "{0}";	// 称号達成文字列：リーグ
		/// <summary>
		/// RankingMultiTitle and RequiredTitlePoints use system_842 and common_name_642.
		/// </summary>
		public const string RankingMultiTitle = "system_842"; // 称号達成文字列：称号リーグ
		public const string RequiredTitlePoints = "common_name_642";	// 称号達成条件(0/600)のフォーマット
		/// <summary>
		/// system_664 is also NekobaShop.PointCount.
		/// </summary>
		public const string Point = "system_664";  	// 表記例：1,000,000pt
		/// <summary>
		/// NonperiodicRanking holds common_name_688.
		/// </summary>
		public const string NonperiodicRanking = "common_name_688";	// 表記例：---
		/// <summary>
		/// RequestFriend holds system_458, the same key as Friend.Friend_Request_Text.
		/// </summary>
		public const string RequestFriend = "system_458";  	// プレイヤーIDを「<AAAAA111>」をフレンドリクエストしますか？
		public const string WorldRankingOn = "system_844"; 	// 情報が入る可能性があるので消さない
		/// <summary>
		/// WorldRankingOff and WorldRewardOff share system_845, while WorldRankingOn and
		/// WorldRewardOn use 844 and 847.
		/// </summary>
		public const string WorldRankingOff = "system_845"; 	// 忍戦データ移行前で、順位がなくランキング外が表示される
		public const string WorldRewardOn = "system_847"; 	// 忍戦データ移行前で、ランキング報酬授受しなのに左側が「---」で右側が「忍連頂上決戦報酬が受けられます
		public const string WorldRewardOff = "system_845"; 	// 忍戦データ移行前で、ランキング報酬授受しなのに左側が「---」で右側が「忍戦シーズンでは受け取れず
		/// <summary>
		/// RankingPoint and RankingPointColon use keys 678 and 679.
		/// </summary>
		public const string RankingPoint = "common_name_678"; 	// 偶数：×+3pt\n奇数：×+1pt
		public const string RankingPointColon = "common_name_679"; 	// 偶数：×+3pt・奇数：×+1pt
		/// <summary>
		/// ConnectOut and ConnectOutBack both hold system_815.
		/// </summary>
		public const string ConnectOut = "system_815"; 	// 現在のシーズンが終了したため、タイトル画面に戻ります。
		public const string ConnectOutBack = "system_815"; 	// 現在のシーズンが終了したため、タイトル画面に戻ります。
		/// <summary>
		/// RankingRemainTime holds common_name_690, and BenefitBonus uses the campaign_ prefix.
		/// </summary>
		public const string RankingRemainTime = "common_name_690";   // シーズン終了まで残り％s＋{1}
		public const string BenefitBonus = "campaign_39";   // 忍連キャンペーン
		/// <summary>
		/// The benefit keys run from system_885 to 892, but not in declaration order: Achieved is
		/// 889 and NowDetail is 891.
		/// </summary>
		public const string BenefitRemainCount = "system_885";  // 勝利数が X / Y になったらXが赤になるようにタグつけします。▼トレーニング可能回数：2/X
		public const string BenefitReset = "system_886"; // 忍戦終了状態では勝利数が表示されない
		public const string BenefitBonusTitle = "system_887"; // リーグボーナス
		public const string BenefitBonusNextDetail = "system_888"; // 次のレベルボーナス
		public const string BenefitBonusNowDetail = "system_891"; // 現在のレベルボーナス
		public const string BenefitBonusAchieved = "system_889"; // レベルアップ達成！　%s　0080-
		public const string BenefitBonusActivated = "system_890"; // 忍戦限定ボーナスでトレーニング有効
		public const string BenefitBonusWarning = "system_892"; // 忍戦限定ボーナスでトレーニング無効
		/// <summary>
		/// NotExistTargetRoom, SearchTargetRoom, RoomIsFull, ShortPassword, OverReceptionTime,
		/// Delete and ResultOpponentLeftFromRoom share one Japanese comment but each has its own
		/// key.
		/// </summary>
		public const string NotExistTargetRoom = "system_902"; // 忍戦選択　招待ルーム不在ルーム・招待受諾
		public const string DisconnectedFromOpponent = "system_901"; // 空室で切断・招待受諾終了
		public const string OpponentLeftFromRoom = "system_904"; // 空室で切断 忍戦選択編の人が切断
		public const string SearchTargetRoom = "system_932"; // 忍戦選択　招待ルーム不在ルーム・招待受諾
		/// <summary>
		/// The host-room keys are system_916, 917 and 918.
		/// </summary>
		public const string DeletedHostRoom = "system_916"; // ルームが破棄
		public const string WillEnterHostRoom = "system_917"; // ルームに入る
		public const string WillDeleteHostRoom = "system_918"; // ルームを破棄する
		public const string RoomIsFull = "system_910"; // 忍戦選択　招待ルーム不在ルーム・招待受諾
		public const string ShortPassword = "system_920"; // 忍戦選択　招待ルーム不在ルーム・招待受諾
		public const string OverReceptionTime = "system_921"; // 忍戦選択　招待ルーム不在ルーム・招待受諾
		public const string Delete = "system_919"; // 忍戦選択　招待ルーム不在ルーム・招待受諾
		public const string ResultOpponentLeftFromRoom = "system_922"; // 忍戦選択　招待ルーム不在ルーム・招待受諾
		/// <summary>
		/// Research and CannotRematch are system_936 and system_937.
		/// </summary>
		public const string Research = "system_936"; // 忍戦対戦　もう一度対戦
		public const string CannotRematch = "system_937"; // 忍戦対戦　もう一度対戦
		/// <summary>
		/// WaitFinishPrelim, ReturnHomeForChangeSeason, UpdateSeason and UpdateSeason_AppStart use
		/// system_1085, 1087, 1095 and 1096.
		/// </summary>
		public const string WaitFinishPrelim = "system_1085"; // 忍界頂上決戦予選終了待機画面「<i><color=red>選抜</color></i>」
		public const string ReturnHomeForChangeSeason = "system_1087"; // シーズン変更アラートを表示 ・以下の文言を挿入します。
		public const string UpdateSeason = "system_1095"; // アプリ起動時のPAGE_BACK不正行動アラートテキスト
		public const string UpdateSeason_AppStart = "system_1096"; // アプリ起動時のPAGE_BACK不正行動アラートテキスト
		/// <summary>
		/// ViolateSpecialRules holds system_1149.
		/// </summary>
		public const string ViolateSpecialRules = "system_1149"; // 忍界頂上決戦の特別ルールに違反した時のアラート文言 〇忍戦選択画面で上記キーに表示
		/// <summary>
		/// LeaguNotOpenFinal and LeaguNotCompleteJoinFinal use that exact spelling and hold keys
		/// 1164 and 1165.
		/// </summary>
		public const string LeaguNotOpenFinal = "system_1164"; // パネルに表示
		public const string LeaguNotCompleteJoinFinal = "system_1165"; // パネルに表示
		/// <summary>
		/// InvalidTokkouBeginnerAchievement holds system_1188.
		/// </summary>
		public const string InvalidTokkouBeginnerAchievement = "system_1188"; // 開放条件テキスト
		/// <summary>
		/// The three remaining-time keys are consecutive, system_1078 to 1080.
		/// </summary>
		public const string RemainingTimePrelimEnd = "system_1078"; // 忍界頂上決戦予選が終了する直前
		public const string RemainingTimeFinalOpen = "system_1079"; // 忍界頂上決戦本戦が開催してから72時間
		public const string RemainingTimeFinalEnd = "system_1080"; // 忍界頂上決戦本戦が終了する直前
		/// <summary>
		/// AdviceTelopAcademy and AdviceTelopExhibition use system_1119 and 1122.
		/// </summary>
		public const string AdviceTelopAcademy = "system_1119"; // 特殊ルールの効果をtooltipに追加
		public const string AdviceTelopExhibition = "system_1122"; // 特殊ルールの効果をtooltipに追加
		/// <summary>
		/// PeopleUnit holds system_1135.
		/// </summary>
		public const string PeopleUnit = "system_1135"; // 忍界頂上決戦結果の討伐隊  
		/// <summary>
		/// OpenMissionCondition and OpenMissionDialog use adjacent keys, 1204 and 1205.
		/// </summary>
		public const string OpenMissionCondition = "system_1204"; // 忍界頂上決戦本戦に参加できる条件が揃った
		public const string OpenMissionDialog = "system_1205"; // 忍界頂上決戦本戦に参加できる条件が揃った

		/// <summary>
		/// シーズン「四カ国ノ卓越者決定戦」
		/// </summary>
		public class S10LimitedBattle
		{
			/// <summary>
			/// S10LimitedBattle is nested inside League, so its members are reached as
			/// LanguageConfig.League.S10LimitedBattle.S10LimitedBattleName.
			/// </summary>
			public const string S10LimitedBattleName = "system_1166"; // シーズン: "四カ国ノ卓越者決定戦"
			public const string AdviceTelopS10LimitedBattle = "system_1167"; // 特殊ルールの効果をtooltipに追加
			public const string AdviceTelopNotJoinFinal = "system_1172"; // 項目 8-16の文言を120pxに変更
			/// <summary>
			/// The AdviceLabel keys are system_1168, 1169 and 1124, not a contiguous run.
			/// </summary>
			public const string AdviceLabelAchieveJoinFinal = "system_1168"; // 予選期間中 &本戦参加条件1~9を達成時、表示名変更
			public const string AdviceLabelNotJoinFinal = "system_1169"; // 予選期間中 &本戦参加条件10以上を達成時、表示名変更
			public const string AdviceLabelNotAchieveS10 = "system_1124"; // 予選期間中、特製報酬ボタンのアラートの文言
			/// <summary>
			/// AchieveJoinFinal and NotJoinFinal use system_1170 and 1171.
			/// </summary>
			public const string AchieveJoinFinal = "system_1170"; // 本戦参加条件1~9を達成時、参加前の討伐隊
			public const string NotJoinFinal = "system_1171"; // 本戦参加条件10以上を達成時、参加前の討伐隊
			/// <summary>
			/// The three ReelButton keys are 1173, 1174 and 1083.
			/// </summary>
			public const string ReelButtonForNotJoinFinal = "system_1173"; // 項目 8-16 特製報酬ボタンのアラートの文言変更
			public const string ReelButtonForAchieveJoinFinal = "system_1174"; // 項目 1 - 9 特製報酬ボタンのアラートの文言変更
			public const string ReelButtonForNotAchieveS10 = "system_1083"; // 項目 1 - 9 特製報酬ボタンのアラートの文言変更
		}
	}
		
	/// <summary>
	/// バトル結果ページ
	/// </summary>
	public class BattleResult
	{
		/// <summary>
		/// BattleResult holds a single constant, a system_ key.
		/// </summary>
		public const string BattleResult_Campaign = "system_535";		// キャンペーン号表示部
		
	}
		
	/// <summary>
	/// 進化・限界突破素材ボード
	/// </summary>
	public class EvolveMaterialBoard
	{
		/// <summary>
		/// Initialize_Levelshortage, Initialize_Moneyshortage and Initialize_LackMaterial use
		/// consecutive comnon_name_ keys, 493 to 495.
		/// </summary>
		public const string Initialize_Levelshortage = "comnon_name_493";		// お金が足りません。 LV不足
		public const string Initialize_Moneyshortage = "comnon_name_494";		// お金が足りません。 銭不足
		public const string Initialize_LackMaterial = "comnon_name_495";		// 素材が足りません。
		/// <summary>
		/// Initialize_StartAwakening holds common_name_369.
		/// </summary>
		public const string Initialize_StartAwakening = "common_name_369";		// 覚醒開始文言
		/// <summary>
		/// Number_of_possession holds common_name_437.
		/// </summary>
		public const string Number_of_possession = "common_name_437";			// 所持数： | 所持数
		public const string Initialize_StartExceedLimit = "common_name_539";		// 突破開始文言
	}
		
	/// <summary>
	/// 共通管理ラベル
	/// </summary>
	public class CommonManager
	{
		/// <summary>
		/// Stamina_Recovery holds common_name_41, the same as
		/// SceneLabelContents.Shop_StaminaRecovery.
		/// </summary>
		public const string Stamina_Recovery = "common_name_41";	// 体力全回復
		public const string Or_Stamina_Recovery = "system_501";		//「体力不足・回復確認
		public const string Shop_Stamina_Recovery = "system_255";	// 体力全回復
		public const string ArenaAction_ForceRecovery = "common_name_272";	// 行動力回復
		public const string Or_Arena_ActionForce_Recovery = "system_265";	// 行動力回復
		/// <summary>
		/// Stone_Shortage and Or_Stone_Purchase use system_489 and 256.
		/// </summary>
		public const string Stone_Shortage = "system_489";	// 宝石が足りません
		public const string Or_Stone_Purchase = "system_256";	// 忍宝石購入
		public const string NotApproved = "system_72";	// 条件が達成されていません
		public const string Or_Extension_FriendList_WithShops = "system_133";	// フレンド最大時の忍宝石購入
		public const string ToShop = "system_433";	// ショップへ
		/// <summary>
		/// Return holds ui_title_0018, the same key as CommonButton.CommonButtonReturn.
		/// </summary>
		public const string Return = "ui_title_0018";	// 戻る
		/// <summary>
		/// Caution holds common_name_248, the same key as DialogTitle.Common_Mix_RareConfirm.
		/// </summary>
		public const string Caution = "common_name_248";	// ご注意ください
		/// <summary>
		/// The extension keys are spread across system_133, 259, 262, 502, 503 and 505. Related
		/// names do not share a numeric range.
		/// </summary>
		public const string Or_Extension_CharacterList_WithShops = "system_502";	// フレンド最大時の忍宝石購入
		public const string Extension_CharacterList = "system_503";	// 忍一覧を拡張する
		public const string Or_Extension_FriendList = "system_262";	// フレンド最大時の忍宝石購入
		public const string Lack_Of_Stamina = "common_name_497";	//体力が足りません。
		public const string Or_Extension_CharacterList = "system_259";	// 忍一覧を拡張する
		public const string Extension_Friend = "system_505";	// フレンド拡張
		public const string Update_DataNews = "system_506";	// データ更新あり
		/// <summary>
		/// TransferDenyInTutorial holds system_632.
		/// </summary>
		public const string TransferDenyInTutorial = "system_632";	// チュートリアル中の引き継ぎを認める？
		/// <summary>
		/// BackTo_Achievements_PageTopMenu holds system_1150.
		/// </summary>
		public const string BackTo_Achievements_PageTopMenu = "system_1150"; // 忍の業/忍連に戻る
		public const string BackTo_Title = "system_507";	// タイトルに戻る
		/// <summary>
		/// The max and recovery message keys are system_254, 508, 509 and 266.
		/// </summary>
		public const string Stamina_MaxMessage = "system_254";	// スタミナ上限メッセージ
		public const string Arena_ActionForce_MaxMessage = "system_508";	// 行動力上限メッセージ
		public const string Stamina_Recovery_Message = "system_509";	// スタミナ回復
		public const string ArenaAction_ForceRecovery_Message = "system_266";	// 行動力回復
		/// <summary>
		/// VersionUP holds common_name_370.
		/// </summary>
		public const string VersionUP = "common_name_370";	// バージョンアップ
		public const string New_Version_DownloadMessage = "system_510";	// 新バージョンがダウンロードされているため、UPDATEを推奨します。
		public const string Arena_PastComparison_Message = "system_511";	// 無幻城前期間の実績は引き継がれません。
		/// <summary>
		/// The friend-limit messages use system_512, 513, 200, 514 and 199.
		/// </summary>
		public const string MyFriendList_MaxMessage = "system_512";	// 相手のフレンドリスト上限
		public const string MyFriend_ApplicationMax = "system_513";	// 自分のフレンド申請上限
		public const string Opponent_FriendListMax = "system_200";	// 相手のフレンドリストが一杯です
		public const string Opponent_FriendApplicationMax = "system_514";	// 相手のフレンドリスト上限
		public const string Opponent_RequestcationMax = "system_199";	// 相手の申請数が上限です
		/// <summary>
		/// SendMail_Title and SendMail_Cannot_Title use system_153 and 187. The three failure texts
		/// use 173, 194 and 553.
		/// </summary>
		public const string SendMail_Title = "system_153";	// 確認
		public const string SendMail_Message = "system_515";	// メール送信時の確認メッセージ
		public const string SendMail_Cannot_Title = "system_187";	// 確認
		public const string SendMail_NGWord_Message = "system_173";	// 送信できないテキスト入力時のメッセージ
		public const string SendMail_OverText_Message = "system_194";	// 送信できないテキスト入力？
		public const string SendMail_NoText_Message = "system_553";	// テキスト未入力
		public const string Not_ApplicationList = "system_516";	// 申請していません。
		public const string Not_ApprovalWaitingList = "system_517";	// 承認待ちはありません。
		/// <summary>
		/// Connect_Failure and FailedConnectServer use system_301 and 64.
		/// </summary>
		public const string Connect_Failure = "system_301";	// 協力者を設定できませんでした。
		public const string FailedConnectServer = "system_64";  // サーバー接続で通信エラーが発生しました
		/// <summary>
		/// Room_CreationFailure holds system_519.
		/// </summary>
		public const string Room_CreationFailure = "system_519";	// ルーム作成ができませんでした。
		public const string No_Currently_RecruitingMission = "system_400";	// 現在募集しているミッションはありません
		public const string Undelivered_MissionSelection = "system_521";	// 遂行できないミッションを選択しています。
		public const string Delivery_End_MissionSelection = "system_522";	// 全てのミッションが終了しているため、協力できません。
		/// <summary>
		/// Not_Enough_TeamMembers holds system_523, the same key as MultiMemberLost below.
		/// </summary>
		public const string Not_Enough_TeamMembers = "system_523";	// 仲間が足りないため、遂行できません。
		public const string CharacterList_Extension = "system_260";	// フレンド拡張
		public const string CharacterList_Max = "system_258";	// 忍最大数
		public const string FriendList_Extension = "system_263";	// フレンド拡張
		public const string FriendList_Max = "system_261";	// フレンド最大数
		/// <summary>
		/// RedCaution holds system_524.
		/// </summary>
		public const string RedCaution = "system_524";	// 赤文字チェック（キャラクター限界突破個別 メイン素材文言の新規作成）
		public const string TeamCostOver = "system_462";	// 討伐隊コストオーバー時
		/// <summary>
		/// The shop purchase keys run in title/message pairs from system_528 to 533.
		/// </summary>
		public const string ShopPurchaseErrorTitle = "system_528";			// 購入エラー
		public const string ShopPurchaseErrorMessage = "system_529";		// 購入に失敗しました
		public const string ShopPurchaseCancelTitle = "system_530";			// 購入キャンセル
		public const string ShopPurchaseCancelMessage = "system_531";		// キャンセルしました
		public const string ShopPurchaseSuccessTitle = "system_532";		// 購入成功
		public const string ShopPurchaseSuccessMessage = "system_533";		// 購入に成功しました
		/// <summary>
		/// MultiDisconnectError, MultiRoomIdGuidance and MultiPasswordGuidance share a Japanese
		/// comment but use keys 534, 78 and 33.
		/// </summary>
		public const string MultiDisconnectError = "system_534";		// 切断による終了文
		public const string MultiRoomIdGuidance = "system_78";		// 切断による終了文
		public const string MultiPasswordGuidance = "system_33";		// 切断による終了文
		public const string MultiCommenrGuidance = "system_61";		// コメント
		/// <summary>
		/// The MultiWrong keys are 554 to 556. The MultiShort, MultiNothing and MultiLongComment
		/// keys run from 597 to 601.
		/// </summary>
		public const string MultiWrongRoomId = "system_554";		// ID文字気おかし
		public const string MultiWrongPassword = "system_555";		// Password記号おかし
		public const string MultiWrongComment = "system_556";		// コメント記号おかし
		public const string MultiShortRoomId = "system_597";
		public const string MultiShortPassword = "system_598";
		public const string MultiNothingRoomId = "system_599";
		public const string MultiNothingPassword = "system_600";
		public const string MultiLongComment = "system_601";
		/// <summary>
		/// MultiRoomNotExist, MultiRoomFull and MultiNotMatchPassword use system_87, 88 and 119.
		/// </summary>
		public const string MultiRoomNotExist = "system_87";
		public const string MultiRoomFull = "system_88";
		public const string MultiNotMatchPassword = "system_119";
		public const string GiveUp_Decision = "system_404";		// ギブアップ有無
		public const string GiveUp_ItemMessage = "system_405";		// ギブアップした場合に失うもの
		public const string GiveUp_Confirmation = "system_406";		// ギブアップした場合に失うもの（２つ目）
		public const string Give_Up = "common_name_133";				// はい
		public const string Cancel = "system_248";					// いいえ
		public const string Confirmation = "common_name_257";				// 確認
		/// <summary>
		/// Multiply holds common_name_463, the same key as RewardFloorItem.Multiply.
		/// </summary>
		public const string Multiply = "common_name_463";				// ×
		
		/// <summary>
		/// Location_No_Leader holds system_536.
		/// </summary>
		public const string Location_No_Leader = "system_536";	// リーダーが未選出のままなら360分でルーム自動閉鎖します
		/// <summary>
		/// The four location keys count down from ui_location_0003 to 0000 in declaration order.
		/// </summary>
		public const string Location_KickOut = "ui_location_0003";	// 切断通知
		public const string Location_ConnectOut = "ui_location_0002";			// 退室通知
		public const string Location_HostRoomBreakUp = "ui_location_0001";		// ロケーション破壊：ルーム管理者
		public const string Location_GuestRoomBreakUp = "ui_location_0000";		// ロケーション破壊：ゲスト
		
		/// <summary>
		/// The copy success pair is system_202/203, and the copy error pair is 541/542.
		/// </summary>
		public const string Copy_Success_Title = "system_202";
		public const string Copy_Success_Message = "system_203";
		
		public const string Copy_Error_Title = "system_541";
		public const string Copy_Error_Message = "system_542";
		
		/// <summary>
		/// NextDayConfirmMessage holds system_225.
		/// </summary>
		public const string NextDayConfirmMessage = "system_225";		// 確認メッセージ
		
		/// <summary>
		/// MultiMemberLost holds system_523, shared with Not_Enough_TeamMembers.
		/// </summary>
		public const string MultiMemberLost = "system_523";		// コラボルームの出発時、人数が足りない時の警告
		
		/// <summary>
		/// TitleMoveTitle and TitleMoveMessage use common_name_287 and system_568.
		/// </summary>
		public const string TitleMoveTitle = "common_name_287";			// 忍の業同意達成関連遷移確認文言Title
		public const string TitleMoveMessage = "system_568";			// 忍の業同意達成関連遷移確認文言
		
		/// <summary>
		/// Setting_ChangeLanguage holds system_603.
		/// </summary>
		public const string Setting_ChangeLanguage = "system_603";		// 言語設定による再起動するまでと説明
		
		/// <summary>
		/// LeaveMultiPlayRoomConfirmationMessage holds system_586.
		/// </summary>
		public const string LeaveMultiPlayRoomConfirmationMessage = "system_586";		// ルーム作成後のルーム退出時の確認文言
		
		/// <summary>
		/// The three Nekobaa result keys are consecutive, system_672 to 674.
		/// </summary>
		public const string NekobaaBuySuccess = "system_672";		// ネコバア購入完了
		public const string NekobaaCloseItem = "system_673";		// ネコバア商品終了
		public const string NekobaaPointShortage = "system_674";		// ポイント不足

		/// <summary>
		/// Setting_ChangeVoice holds system_680.
		/// </summary>
		public const string Setting_ChangeVoice = "system_680";		// ボイス設定変更時

		/// <summary>
		/// The tower keys are 736, 733, 744 and 1198. TowerRejoin and TowerRejoinConfirm are
		/// separate entries.
		/// </summary>
		public const string TowerAutoBrigadeConfirm = "system_736"; // 自動編成確認
		public const string TowerChangeCharacterConfirm = "system_733"; // 交代時のアラート
		public const string TowerRejoin = "system_744"; // レジェンド再挑戦における討伐隊再編成時のアラート
		public const string TowerRejoinConfirm = "system_1198"; // レジェンド害対戦における討伐隊再編成時のアラート

		// 忍術共鳴リストウィンドウ
		public const string NestedWindowTitleUnitConnectSkillDetail = "system_850";		// メッセージ　共鳴詳細
		public const string NestedWindowTitleTeamConnectSkillDetail = "system_850";		// メッセージ　共鳴詳細
		public const string NestedWindowTitleConnectSkillUnitList = "common_name_727";	// メッセージ　忍リスト
		public const string NestedWindowNotHaveConnectSkill = "common_name_728";		// メッセージ　共鳴効果なし
		public const string NestedWindowNotHaveConnectSkillUnit = "common_name_729";		// メッセージ　共鳴効果を持つ忍なし

		// 回数制限のされているミッション
		public const string ExceedLimitedTimesMission = "system_934"; // 挑戦回数限定のミッション
		
		// 忍伝ミッション各ミッション
		public const string SideStoryMissionStage = "common_name_797"; // 忍伝ミッション

		// ルーム：アイテム紹介ウィンドウ
		public const string RoomItemWindowTitle = "system_983"; // 共鳴種別を表示
		/// <summary>
		/// RoomFieldItemWindowTitle holds common_name_565.
		/// </summary>
		public const string RoomFieldItemWindowTitle = "common_name_565"; // 共鳴フィールド紹介タイトル

		// ルーム：共鳴フィールドコスト面
		public const string RoomFieldDescriptionArena = "system_1061"; // 共鳴フィールドの説明（バトル面）
		public const string RoomFieldDescriptionTower = "system_1061"; // 共鳴フィールドの説明（バトル面）

		// 忍の付け替えまでの流れ
		public const string PresentMessage = "system_564"; // ファイルを任意のデバイスへ持ってって使用する旨の解説
		/// <summary>
		/// EvolveButton, ExceedButton and NotMoveButton use system_1067, 1068 and 1071.
		/// </summary>
		public const string EvolveButton = "system_1067";
		public const string ExceedButton = "system_1068";
		public const string NotMoveButton = "system_1071";

		// レベルマックス忍合成時の確認文修正
		public const string LuckOverCharaMixConfirmation = "system_1163"; // 開放段階Nが増えたというメッセージに修正 0077-dev

		// 忍戦_防衛リーグ
		public const string LeagueCPUBattleConfirm = "system_1184"; // 忍戦防衛対戦確認文言

		// 特攻解除
		public const string EndTokkouTerm = "system_1187"; // 忍術開放済み
		public const string NotExistEmittionTokkou = "system_1186"; // 忍術未到達
		public const string EndTokkouNotice = "system_1203"; // 特攻終了の予告

		// 忍・フレンド拡張
		public const string Extension_CharacterListBody1st = "system_1190"; // 忍拡張-本文-1
		public const string Extension_FriendListBody1st = "system_1191"; // フレンド拡張-本文-1
		public const string Extension_CharacterListBody2st = "system_1192"; // 忍拡張-本文-2
		public const string Extension_FriendListBody2st = "system_1193"; // フレンド拡張-本文-2
		public const string CharaExtendConfirm = "system_1194"; // 忍拡張-確認文言
		public const string FriendExtendConfirm = "system_1195"; // フレンド拡張-確認文言

        // 新手忍の服を販売する表記
        public const string CloseRookieProductTitle = "system_1207"; // 販売期間が来ていないセールのタイトル
        public const string CloseRookieProductText = "system_1208"; // 販売を開始していないセール商品の文言
	}
	
	
	/// <summary>
	/// ネコバアショップ
	/// </summary>
	public class NekobaShop
	{
		/// <summary>
		/// Title shares common_name_540 with SceneLabelContents.Shop_Nekobaa.
		/// </summary>
		public const string Title = "common_name_540";		// ネコバア-
		/// <summary>
		/// Trade, UsePoint and NowPoint use system_666, 667 and 668.
		/// </summary>
		public const string Trade = "system_666";		// 交換する
		public const string NowPoint = "system_668";		// 現在ポイント
		public const string UsePoint = "system_667";		// 使用ポイント
		/// <summary>
		/// GetPoint and HaveItem are system_671 and 670.
		/// </summary>
		public const string GetPoint = "system_671";		// 獲得ポイント
		/// <summary>
		/// PointCount holds system_664, the same key as League.Point.
		/// </summary>
		public const string PointCount = "system_664";		// %sポイント
		public const string HaveItem = "system_670";		// 保有アイテム
		/// <summary>
		/// ItemCount and LeftItemCount use common_name_269 and system_663.
		/// </summary>
		public const string ItemCount = "common_name_269";		// %s個
		public const string LeftItemCount = "system_663";			// 残り％ｓ個
		/// <summary>
		/// EndTime holds system_425.
		/// </summary>
		public const string EndTime = "system_425";		// 終了
		/// <summary>
		/// TrialShopTitle shares common_name_617 with SceneLabelContents.Shop_Trial.
		/// </summary>
		public const string TrialShopTitle = "common_name_617";		// 初心者忍トライアル
	}
		
	/// <summary>
	/// コネクト
	/// </summary>
	public class FriendPageManager
	{
		/// <summary>
		/// Friends_Release and FriendRelese_Confirmation use system_123 and 59. Callers must keep
		/// the member spellings as they are.
		/// </summary>
		public const string Friends_Release = "system_123";   // フレンドの解除
		public const string FriendRelese_Confirmation = "system_59"; // 確認
	}
	
	/// <summary>
	/// フレンドガチャ：確認
	/// </summary>
	public class PageFriendGashaConfirm
	{
		/// <summary>
		/// FP holds common_name_80, the same key as RewardFloorItem.FP.
		/// </summary>
		public const string FP = "common_name_80";
		/// <summary>
		/// Individual uses the comnon_name_ prefix.
		/// </summary>
		public const string Individual = "comnon_name_469";
		/// <summary>
		/// Gasha_NumberOfTimes holds system_615.
		/// </summary>
		public const string Gasha_NumberOfTimes = "system_615";
		/// <summary>
		/// Days_Left holds system_463, shared with PageTicketGashaCobfirm.Days_Left and
		/// RemainTime.Day.
		/// </summary>
		public const string Days_Left = "system_463";
		/// <summary>
		/// The friend and rare gacha descriptions are system_268 and 267, and FriendPoint_Shortage
		/// is 270.
		/// </summary>
		public const string Friend_Gacha_Description = "system_268";
		public const string FriendPoint_Shortage = "system_270";
		public const string Rea_Gacha_Description = "system_267";
	}
	/// PageTicketGashaCobfirm
	public class PageTicketGashaCobfirm
	{
		/// <summary>
		/// FP and Individual both hold system_653, so the two labels show the same text on the
		/// ticket gasha page.
		/// </summary>
		public const string FP = "system_653";
		public const string Individual = "system_653";
		/// <summary>
		/// Gasha_NumberOfTimes here uses comnon_name_473, while the friend gasha class uses
		/// system_615.
		/// </summary>
		public const string Gasha_NumberOfTimes = "comnon_name_473";
		public const string Days_Left = "system_463";
		/// <summary>
		/// The gold and silver descriptions share system_655.
		/// </summary>
		public const string TicketGacha_Gold_Description = "system_655";
		public const string TicketGacha_Silver_Description = "system_655";
		/// <summary>
		/// FriendPoint_Shortage holds system_654.
		/// </summary>
		public const string FriendPoint_Shortage = "system_654";
		/// <summary>
		/// Gold and Silver use common_name_543 and 544. GoldTicket and SilverTicket use 547 and
		/// 548.
		/// </summary>
		public const string Gold = "common_name_543"; //金のチケット
		public const string Silver = "common_name_544"; //銀のチケット
		public const string SilverTicket = "common_name_548";
		public const string GoldTicket = "common_name_547";
		public const string TicketGasha = "common_name_542";
		/// <summary>
		/// TicketUse and AddTicketUse both hold system_656.
		/// </summary>
		public const string TicketUse = "system_656";						// チケット使用
		/// <summary>
		/// Change holds system_657.
		/// </summary>
		public const string Change = "system_657"; //交換
		public const string AddTicketUse = "system_656"; //チケット使用
		/// <summary>
		/// ExpirationTicketMessage holds system_661, the same key as
		/// PagePresentBoxError.Gift_Expire.
		/// </summary>
		public const string ExpirationTicketMessage = "system_661";
		/// <summary>
		/// GashaTicket holds common_name_545, the same key as ExternalDataLanguage.Gasha_Ticket.
		/// </summary>
		public const string GashaTicket = "common_name_545";
				
	}
	
	/// <summary>
	/// 期間限定クエスト：リスト
	/// </summary>
	public class StageEventListItem
	{
		/// <summary>
		/// Day, Minute and Second use common_name_ keys 498, 511 and 531, while Time uses
		/// comnon_name_480.
		/// </summary>
		public const string Day = "common_name_498";
		public const string Time = "comnon_name_480";
		public const string Minute = "common_name_511";
		public const string Second = "common_name_531";
	}
	
	/// <summary>
	/// その他メニュー
	/// </summary>
	public class OtherMenuPageManager
	{
		/// <summary>
		/// Subject and TextCode use adjacent keys, system_480 and 481.
		/// </summary>
		public const string Subject = "system_480";
		public const string TextCode = "system_481";
	}
		
	/// <summary>
	/// プレゼントボックス
	/// </summary>
	public class PresentItem
	{
		/// <summary>
		/// Past_Day and Day_More_Before use common_name_500 and 510, and Past_Time uses
		/// comnon_name_483.
		/// </summary>
		public const string Past_Day = "common_name_500";
		public const string Past_Time = "comnon_name_483";
		
		/// <summary>
		/// Minute here is common_name_512, one above StageEventListItem.Minute's 511.
		/// </summary>
		public const string Minute = "common_name_512";		// % s分
		
		public const string Day_More_Before = "common_name_510";
	}
	
	/// <summary>
	/// UIマネージャー
	/// </summary>
	public class UIManager
	{
		/// <summary>
		/// Character_Dismissal and Character_Dismissal_Confirmation use adjacent keys, 817 and 818.
		/// </summary>
		public const string Character_Dismissal = "system_817"; 	// 忍を解雇し
		public const string Character_Dismissal_Confirmation = "system_818"; 	// 確認文言
	}
		
	
	/// <summary>
	/// 残り時間 比較用日
	/// </summary>
	public class RemainTime
	{
		/// <summary>
		/// Day, Hour and Minites are consecutive system_ keys, 463 to 465. Second uses
		/// common_name_532.
		/// </summary>
		public const string Day = "system_463";
		public const string Hour = "system_464";
		public const string Minites = "system_465";
		public const string Second = "common_name_532";
		
		/// <summary>
		/// The grayout keys run from system_721 to 724 in the same unit order as the normal keys
		/// above.
		/// </summary>
		public const string GrayoutDay = "system_721";	// グレーアウト「日」
		public const string GrayoutHour = "system_722";	// グレーアウト「時間」
		public const string GrayoutMinites = "system_723";	// グレーアウト「分」
		public const string GrayoutSecond = "system_724";	// グレーアウト「秒」
	}
	
	/// <summary>
	/// フレンド：処理
	/// </summary>
	public class PageArenaResult
	{
		/// <summary>
		/// Stone holds common_name_73, matching RewardFloorItem.Stone and
		/// ExternalDataLanguage.Stone.
		/// </summary>
		public const string Stone = "common_name_73"; // 忍宝石
		/// <summary>
		/// Friend_Point holds common_name_79, the same key as ExternalDataLanguage.Friend_Point.
		/// </summary>
		public const string Friend_Point = "common_name_79";
	}
	
	/// <summary>
	/// ランキングフレンド
	/// </summary>
	public class RankingFriendItem
	{
		/// <summary>
		/// Place holds common_name_423, shared with RankingGeneralItem.Place and
		/// League.RankingValue.
		/// </summary>
		public const string Place = "common_name_423";
	}
	
	/// <summary>
	/// ランキング総合
	/// </summary>
	public class RankingGeneralItem
	{
		/// <summary>
		/// The same key is used as RankingFriendItem.Place, so the two rankings share one label.
		/// </summary>
		public const string Place = "common_name_423";
	}
	
	/// <summary>
	/// フロア報酬
	/// </summary>
	public class RewardFloorItem
	{
		/// <summary>
		/// RewardFloorItem repeats keys from elsewhere: Multiply matches CommonManager, and Money,
		/// Stone and FP match ExternalDataLanguage and PageFriendGashaConfirm.
		/// </summary>
		public const string Multiply = "common_name_463";
		public const string Money = "common_name_72";
		public const string Stone = "common_name_73"; // 忍宝石
		public const string FP = "common_name_80"; // フレンドポイント
		/// <summary>
		/// PT holds common_name_379.
		/// </summary>
		public const string PT = "common_name_379";
	}
	
	/// <summary>
	/// 救援バトル
	/// </summary>
	public class PageBattleResultGuestReward
	{
		/// <summary>
		/// STAGE holds comnon_name_481, shared with PageBattleResultMainReward.STAGE and
		/// PageLocationTop.STAGE.
		/// </summary>
		public const string STAGE = "comnon_name_481";
	}
	
	/// <summary>
	/// バトルリワード
	/// </summary>
	public class PageBattleResultMainReward
	{
		/// <summary>
		/// The key is the same as PageBattleResultGuestReward.STAGE.
		/// </summary>
		public const string STAGE = "comnon_name_481";
	}
		
	/// <summary>
	/// ミッションスライダーボタン
	/// </summary>
	public class MissonModeSliderButton
	{
		/// <summary>
		/// Normal and hard use adjacent keys, 375 and 376. The member hard is lower-case and must
		/// be written that way.
		/// </summary>
		public const string Normal = "common_name_375";
		public const string hard = "common_name_376";
	}
		
	/// <summary>
	/// レアガチャ：確認
	/// </summary>
	public class PageRareGashaConfirm
	{
		/// <summary>
		/// Stone_Shortage_Purchase holds system_269.
		/// </summary>
		public const string Stone_Shortage_Purchase = "system_269"; // 忍宝石が足りません。購入しますか？
	}
	/// <summary>
	/// ロケーションTop
	/// </summary>
	public class PageLocationTop
	{
		/// <summary>
		/// PageLocationTop.STAGE repeats the battle-result STAGE key.
		/// </summary>
		public const string STAGE = "comnon_name_481";
	}
	
	/// <summary>
	/// 贈り物を受け取れませんでした。
	/// </summary>
	public class PagePresentBoxError
	{
		/// <summary>
		/// Gift_Receipt_No holds system_272, shared with ExternalDataPlayer.Not_Receive_present.
		/// Gift_Expire shares system_661 with the ticket expiration message.
		/// </summary>
		public const string Gift_Receipt_No = "system_272";
		public const string Gift_Expire = "system_661";
	}
	
	/// <summary>
	/// 金銭・各種ポイント・アイテム名
	/// </summary>
	public class ExternalDataLanguage
	{
		/// <summary>
		/// The currency keys are common_name_72, 79 and 73, and the gem variants are 555, 616, 750
		/// and 625.
		/// </summary>
		public const string Money = "common_name_72"; // : 忍札
		public const string Friend_Point = "common_name_79"; // : フレンドポイント
		public const string Stone = "common_name_73"; // : 忍宝石
		/// <summary>
		/// Gasha_Ticket holds common_name_545.
		/// </summary>
		public const string Gasha_Ticket = "common_name_545"; // : 忍派遣ガチャキー
		public const string Gem_Normal = "common_name_555"; // : 忍宝石（無償）"
		public const string Gem_Rare = "common_name_616"; // : 忍宝石（有償）"
		public const string Gem_Special = "common_name_750"; // : 忍宝石（特別）"
        public const string Gem_Limited = "common_name_625"; // : 忍宝石（期間限定）"
		/// <summary>
		/// Lottery_Ticket holds common_name_802.
		/// </summary>
		public const string Lottery_Ticket = "common_name_802";	// : 抽選券
	}
	
	
	/// <summary>
	/// 救援バトル：報酬
	/// </summary>
	public class PageBattleResultFirstmeeting
	{
		/// <summary>
		/// Friend holds common_name_58. Friend_Request holds common_name_148, the same key as
		/// SceneLabelContents.Friend_Top_Request.
		/// </summary>
		public const string Friend = "common_name_58";
		public const string Friend_Request = "common_name_148";
	}
	
	/// <summary>
	/// ナビメッセージウィンドウ
	/// </summary>
	public class NaviMessageWindow
	{
		// キャラクターID指定
		public const string Navi_Chara = ""; // 一番左のキャラ
	}
	
	/// <summary>
	/// 挨拶をらくがー定数
	/// </summary>
	public class ExternalDataPlayer
	{
		/// <summary>
		/// The present-limit keys run from system_272 to 277, skipping 273. Not_Receive_present
		/// reuses the PagePresentBoxError key.
		/// </summary>
		public const string Not_Receive_present = "system_272"; // 贈り物をけとれませんでした。
		public const string Present_Limit = "system_274"; // 贈り物数が上限に達しています。
		public const string Present_NotEnough = "system_275"; // 貰うと上限に達する
		public const string Present_NotReceive = "system_276"; // 受け取り
		public const string Present_Limited = "system_277"; // プレゼントが上限
	}
	
	/// <summary>
	/// フレンド拡張・忍の拡張項目
	/// </summary>
	public class PurchaseManager
	{
		/// <summary>
		/// The birthday year and month keys are comnon_name_470 and 471, and the completion
		/// messages are system_239 and 240.
		/// </summary>
		public const string Birthday_Year = "comnon_name_470";
		public const string Birthday_Month = "comnon_name_471";
		
		public const string Birthday_CompleteMessage1 = "system_239";
		public const string Birthday_CompleteMessage2 = "system_240";
	}
	
	
	/// <summary>
	/// フレンド検索画面
	/// </summary>
	public class PageSerchFriend
	{
		/// <summary>
		/// InputDescription holds system_575.
		/// </summary>
		public const string InputDescription = "system_575";
	}
	

	/// <summary>
	/// 通信エラー
	/// </summary>
	public class NetworkConflict
	{
		/// <summary>
		/// The member names follow HTTP status names: BadRequest, Unauthorized and Forbidden, plus
		/// SuspendedAccount. The keys run in order from system_609 to 612.
		/// </summary>
		public const string BadRequest = "system_609";
		public const string Unauthorized = "system_610";
		public const string Forbidden = "system_611";
		public const string SuspendedAccount = "system_612";
	}

	/// <summary>
	/// バトルリザルト
	/// </summary>
	public class CampaignResult
	{
		/// <summary>
		/// CampaignBonus uses the campaign_ prefix, as League.BenefitBonus does.
		/// </summary>
		public const string CampaignBonus = "campaign_30";		// 忍連キャンペーン忍の福袋
	}

	/// <summary>
	/// Holds the labels for sort direction and for every sort key. The keys are common_name_ values
	/// apart from Sort_TokkouCharacter, and each member has its own key except where one is shared
	/// with another class.
	/// </summary>
	public class SortAndFilter
	{
		/// <summary>
		/// SortOrder_Up and SortOrder_Down use adjacent keys, 381 and 382.
		/// </summary>
		public const string SortOrder_Up = "common_name_381";
		public const string SortOrder_Down = "common_name_382";
		/// <summary>
		/// The stat sort keys do not follow declaration order: Attribute is 95, Level 84, Hp 92,
		/// Attack 93 and Reach 94.
		/// </summary>
		public const string Sort_Attribute = "common_name_95";
		public const string Sort_Level = "common_name_84";
		public const string Sort_Hp = "common_name_92";
		public const string Sort_Attack = "common_name_93";
		public const string Sort_Reach = "common_name_94";
		/// <summary>
		/// Sort_Rare, Sort_GetTime, Sort_MixCount, Sort_Favorite and Sort_SubAttribute use keys 242
		/// to 246, and Sort_SubType uses 247.
		/// </summary>
		public const string Sort_Rare = "common_name_242";
		public const string Sort_Cost = "common_name_89";
		public const string Sort_GetTime = "common_name_243";
		public const string Sort_MixCount = "common_name_244";
		public const string Sort_Luck = "common_name_431"; //Luck=開放段階
		public const string Sort_Plus = "common_name_501"; //限界突破情報の閾値
		public const string Sort_Favorite = "common_name_245";
		public const string Sort_SubAttribute = "common_name_246";
		public const string Sort_Type = "common_name_104";
		public const string Sort_SubType = "common_name_247";
		public const string Sort_RegNo = "common_name_258";
		public const string Sort_LastPlay = "common_name_396";
		/// <summary>
		/// Sort_ExLimit shares common_name_539 with the limit-break scene labels.
		/// </summary>
		public const string Sort_ExLimit = "common_name_539";
        public const string Sort_Affiliation = "common_name_631";
		public const string Sort_Speed = "common_name_635";
		/// <summary>
		/// Sort_CharNo and Sort_ListNo use common_name_453 and 452.
		/// </summary>
		public const string Sort_CharNo = "common_name_453";
		public const string Sort_ListNo = "common_name_452";
		/// <summary>
		/// Sort_TokkouCharacter uses a system_ key, system_1044, while Sort_Tokkou uses
		/// common_name_783.
		/// </summary>
		public const string Sort_TokkouCharacter = "system_1044";	// 特攻忍
		public const string Sort_Tokkou = "common_name_783";	// 解放条件M

	}

	/// <summary>
	/// 本戦対象外特攻忍
	/// </summary>
	public class Tokkou
	{
		/// <summary>
		/// The Tokkou keys are system_976, 977, 972, 973 and 975 for the five states.
		/// TokkouTermLabel is 978.
		/// </summary>
		public const string NotExistTokkouChara = "system_976";	// 本戦開催中+特攻ミッション未到達
		public const string ExpiredTokkou = "system_977";	// 本戦開催中+該当特攻ミッション終了済み
		public const string NotReleaseThisMission = "system_972";	// 本戦開催中+現在時間が開放期間外
		public const string NotOpenMission = "system_973";	// 本戦開催中
		public const string ExpiredTokkouAndEnter = "system_975";	// 本戦開催中+特攻ミッション終了後+特攻忍参加可能な編成
		/// <summary>
		/// TokkouTermLabel holds system_978, the highest key in its class.
		/// </summary>
		public const string TokkouTermLabel = "system_978"; // 特攻忍本戦開催までの残り時間
	}
}
