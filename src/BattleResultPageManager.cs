/*
 * Runs the battle result scene through a set of page objects. Each page turns on for the transit
 * modes its isOnTransitMode accepts. The public OnClick handlers move between pages with TransitTo
 * inside the scene, or reload the scene in a new transit mode with LoadScene. A main reward press
 * loads every map and enemy set of the mission in coroutines, filling totalCharaExp and
 * rareMapRewardInfo, which the experience and rare boss pages read later. From there the flow
 * passes through the experience, drop reward and first meeting friend pages, and ends in
 * SetMoveNextScecen, the tower or home scene, or a next mission or rematch. The nested Data
 * classes hold inspector references that the pages reach through brpm.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AssetBundleResource;
using Net;

/// <summary>
/// PageBattleResult 管理者
/// バトル終了シーン
/// </summary>
public class BattleResultPageManager : ManagerPageBase
{
    #region  RootPageState

    /// <summary>
    /// Scene roots for the result pages. Start passes each one to its page's constructor, so each
    /// root belongs to exactly one page.
    /// </summary>
    public Transform rootPageBattleResultTitle;
    public Transform rootPageBattleResultMainReward;
    public Transform rootPageBattleResultGuestReward;
    public Transform rootPageBattleResultFirstMeeting;
    public Transform rootPageBattleResultMainRewardPrepare;
    public Transform rootPageBattleResultGetCharaExp;
    public Transform rootPageBattleResultFriendRequestConfirm;
    public Transform rootPageBattleResultTowerFirstClearReward;
    public Transform rootPageBattleResultTowerMapReward;
    public Transform rootPageBattleResultTowerRareBossReward;
    public Transform rootPageBattleResultTowerGetCharaExp;
    public Transform rootPageBattleResultStaminaRecovery;
    public Transform rootPageBattleResultStaminaRecoveryJewelError;

    /// <summary>
    /// Only the pages that other members of this class call into are kept in fields: for
    /// skipEffects, Open and limitedMission. The remaining pages are registered in Start without a
    /// field.
    /// </summary>
    private PageBattleResultMainReward pageBattleResultMainReward = null;
    private PageBattleResultGuestReward pageBattleResultGuestReward = null;
    private PageBattleResultGetCharaExp pageBattleResultGetCharaExp = null;
    private PageBattleResultFriendRequestConfirm pageBattleResultFriendRequestConfirm = null;
    private PageBattleResultTowerRareBossReward pageBattleResultTowerRareBossReward = null;
    private PageBattleResultTowerGetCharaExp pageBattleResultTowerGetCharaExp = null;

    #endregion RootPageState

    /// <summary>
    /// Experience total shown by the experience pages. LoadMapData resets it to 0, LoadEnemySetData
    /// adds tower experience from interrupted enemy sets, and for story, event and trial stages the
    /// main reward handler then adds the mission's charaExp.
    /// </summary>
    [HideInInspector] public int totalCharaExp = 0;
    /// <summary>
    /// Keyed by map number counted from 1. LoadMapData replaces it with an empty dictionary, and
    /// LoadEnemySetData adds at most one entry per map. The rare boss page sizes its item array by
    /// its Count.
    /// </summary>
    [HideInInspector] public Dictionary<int, RareMapRewardInfo> rareMapRewardInfo;
    /// <summary>
    /// Seconds an unskipped count-up takes in countUpRewardLabel, because each frame advances by
    /// the whole distance times Time.deltaTime divided by this value.
    /// </summary>
    const int EffectWaitTime = 1;

    /// <summary>
    /// Inspector data shared with the nested pages. First clear and map reward use the same class
    /// in separate instances: the first clear page's base Start fills the map reward list, and its
    /// own Start fills the first clear list.
    /// </summary>
    public DataPageBattleResultFirstMeeting dataPageBattleResultFirstMeeting;
    public DataPageBattleResultGetCharaExp dataPageBattleResultGetCharaExp;
    public DataPageBattleResultGuestReward dataPageBattleResultGuestReward;
    public DataPageBattleResultMainReward dataPageBattleResultMainReward;
    public DataPageBattleResultTitle dataPageBattleResultTitle;
    public DataPageBattleResultTowerMapReward dataPageBattleResultTowerFirstClearReward;
    public DataPageBattleResultTowerGetCharaExp dataPageBattleResultTowerGetCharaExp;
    public DataPageBattleResultTowerMapReward dataPageBattleResultTowerMapReward;
    public DataPageBattleResultTowerRareBossReward dataPageBattleResultTowerRareBossReward;

    /// <summary>
    /// One rare map reward: the mission and map it came from, plus a gem event built from the map's
    /// enemy set. The event's first argument is the entry's index in load order.
    /// </summary>
    public class RareMapRewardInfo
    {
        public uint missionId;
        public uint mapId;
        public EventInfoData eventInfoData;
        public RareMapRewardInfo(uint _missionId, uint _mapId, EventInfoData _eventInfoData)
        {
            missionId = _missionId;
            mapId = _mapId;
            eventInfoData = _eventInfoData;
        }
    }

    /// <summary>
    /// One enemy set met on a map of the mission. mapNo is the map's position in the mission's map
    /// list counted from 1, which is what clearMap is compared against.
    /// </summary>
    private class EncountedEnemySetData
    {
        public uint mapId;
        public int mapNo;
        public int enemySetId;
        public EncountedEnemySetData(uint _mapId, int _mapNo, int _enemySetId)
        {
            mapId = _mapId;
            mapNo = _mapNo;
            enemySetId = _enemySetId;
        }
    }

    /// <summary>
    /// コルーチン
    /// </summary>
    protected new IEnumerator Start()
    {
        // Yields one frame at a time until common scene setup is finished; pages are registered
        // and the first transition is started only after that.
        while (!SceneManager.isInitializeCommon)
        {
            yield return null;
        }

        // 問答無用で登録
        // Add everything to the page without caring.
        pages.AddPage(new PageBattleResultTitle(this, rootPageBattleResultTitle));
        // The assignment inside each AddPage call stores the page in its field while it is being
        // registered.
        pages.AddPage(pageBattleResultMainReward = new PageBattleResultMainReward(this, rootPageBattleResultMainReward));
        pages.AddPage(pageBattleResultGuestReward = new PageBattleResultGuestReward(this, rootPageBattleResultGuestReward));
        pages.AddPage(new PageBattleResultFirstMeeting(this, rootPageBattleResultFirstMeeting));
        pages.AddPage(new PageBattleResultMainRewardPrepare(this, rootPageBattleResultMainRewardPrepare));
        pages.AddPage(pageBattleResultGetCharaExp = new PageBattleResultGetCharaExp(this, rootPageBattleResultGetCharaExp));
        pages.AddPage(pageBattleResultFriendRequestConfirm = new PageBattleResultFriendRequestConfirm(this, rootPageBattleResultFriendRequestConfirm));
        pages.AddPage(new PageBattleResultTowerFirstClearReward(this, rootPageBattleResultTowerFirstClearReward));
        pages.AddPage(new PageBattleResultTowerMapReward(this, rootPageBattleResultTowerMapReward));
        pages.AddPage(pageBattleResultTowerRareBossReward = new PageBattleResultTowerRareBossReward(this, rootPageBattleResultTowerRareBossReward));
        pages.AddPage(pageBattleResultTowerGetCharaExp = new PageBattleResultTowerGetCharaExp(this, rootPageBattleResultTowerGetCharaExp));
        pages.AddPage(new PageBattleResultStaminaRecovery(this, rootPageBattleResultStaminaRecovery));
        pages.AddPage(new PageBattleResultStaminaRecoveryJewelError(this, rootPageBattleResultStaminaRecoveryJewelError));

        // After the fade, the start page is chosen by CheckStartTransitMode from the main reward
        // prepare mode and ed.transitParam. isReady is set only once that transition call has been
        // made.
        cm.SceneFadeOut(() =>
        {
            TransitPage(
                CheckStartTransitMode(TransitMode.BattleResult_MainRewardPrepare,
                    ed.transitParam));

            isReady = true;
        });
    }

    /// <summary>
    /// 有効
    /// </summary>
    protected new void OnEnable()
    {
        // On a later enable, when common setup is already done, the fade and start transition run
        // again without rebuilding the pages. Before setup is done, Start does this work instead.
        if (SceneManager.isInitializeCommon)
        {
            // 常設は動かす。
            cm.SceneFadeOut(() =>
            {
                TransitPage(
                    CheckStartTransitMode(TransitMode.BattleResult_MainRewardPrepare,
                        ed.transitParam));

                isReady = true;
            });
        }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        // Runs after base setup so the manager is tied to the battle result scene before Start.
        SetParam(SceneList.SceneBattleResult);
    }

    /// <summary>
    /// 更新
    /// </summary>
    protected override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// 次の画面へ
    /// </summary>
    public void SetMoveNextScecen()
    {
        // Picks the scene after the result. A player character count above the list max, or multi
        // guest play, goes to home. Otherwise the stage category chooses a mission scene mode. For
        // the story and side story kinds, the last mission of a stage returns to the stage list
        // and any other mission returns to the mission list. Categories without a case here, such
        // as SRoad, load no scene from this method.
        if (ed.getPlayerCharaCount > ed.getCharaListMax ||
            ed.GetMissionPlayMode() == ExternalData.MissionPlayMode.MultiGuest)
        {
            // 数が足りない（Home or ガチャ）
            sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home, false, false);
        }
        else
        {
            switch ((GameConfig.StageCategory)ed.stageTypeIndex)
            {
                case GameConfig.StageCategory.Story:
                    if (ed.userInfo.selectMissionData.isLastMission)
                    {
                        sm.LoadScene(SceneList.SceneMission, TransitMode.Mission_Story_Stage_Normal, false, false);
                    }
                    else
                    {
                        sm.LoadScene(SceneList.SceneMission, TransitMode.Mission_Story_Mission_Normal, false, false);
                    }
                    break;
                case GameConfig.StageCategory.StoryHard:
                    if (ed.userInfo.selectMissionData.isLastMission)
                    {
                        sm.LoadScene(SceneList.SceneMission, TransitMode.Mission_Story_Stage_Hard, false, false);
                    }
                    else
                    {
                        sm.LoadScene(SceneList.SceneMission, TransitMode.Mission_Story_Mission_Hard, false, false);
                    }
                    break;
                case GameConfig.StageCategory.Event:
                    // For a stage with a mission list, a limited mission with no remaining count
                    // goes to the stage list; otherwise the mission list is used. limitedMission
                    // is set in the guest reward page's Start, so that page must have started
                    // before this check can see it.
                    if (ed.isExistStageMissionList)
                    {
                        // ミッション付きステージ
                        if (pageBattleResultGuestReward.limitedMission != null &&
                            !ed.isRemainLimitedMissionCount())
                        {
                            sm.LoadScene(SceneList.SceneMission, TransitMode.Mission_Event_Stage, false, false);
                        }
                        else
                        {
                            sm.LoadScene(SceneList.SceneMission, TransitMode.Mission_Event_Mission, false, false);
                        }
                    }
                    else
                    {
                        sm.LoadScene(SceneList.SceneMission, TransitMode.Mission_Event_Stage, false, false);
                    }
                    break;
                case GameConfig.StageCategory.Trial:
                    // Same rule as the event case, using the trial transit modes.
                    if (ed.isExistStageMissionList)
                    {
                        // ミッション付きステージ
                        if (pageBattleResultGuestReward.limitedMission != null &&
                            !ed.isRemainLimitedMissionCount())
                        {
                            sm.LoadScene(SceneList.SceneMission, TransitMode.Mission_Event_Stage_Trial, false, false);
                        }
                        else
                        {
                            sm.LoadScene(SceneList.SceneMission, TransitMode.Mission_Event_Mission_Trial, false, false);
                        }
                    }
                    else
                    {
                        sm.LoadScene(SceneList.SceneMission, TransitMode.Mission_Event_Stage_Trial, false, false);
                    }
                    break;
                case GameConfig.StageCategory.SideStory:
                    if (ed.userInfo.selectMissionData.isLastMission)
                    {
                        sm.LoadScene(SceneList.SceneMission, TransitMode.Mission_Story_Stage_SideStoryNormal, false,
                            false);
                    }
                    else
                    {
                        sm.LoadScene(SceneList.SceneMission, TransitMode.Mission_Story_Mission_SideStoryNormal, false,
                            false);
                    }
                    break;
                case GameConfig.StageCategory.SideStoryHard:
                    if (ed.userInfo.selectMissionData.isLastMission)
                    {
                        sm.LoadScene(SceneList.SceneMission, TransitMode.Mission_Story_Stage_SideStoryHard, false,
                            false);
                    }
                    else
                    {
                        sm.LoadScene(SceneList.SceneMission, TransitMode.Mission_Story_Mission_SideStoryHard, false,
                            false);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// OK 押した時（初めてのともだちタイトル画面）
    /// </summary>
    public void OnClickFirstMeetingOk()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        // The OK button and the skip path share CloseFirstMeeting, so both end in the same review
        // prompt and scene choice.
        CloseFirstMeeting();
    }

    /// <summary>
    /// 初めてのともだち画面をスキップする
    /// </summary>
    private void SkipFirstMeeting()
    {
        CloseFirstMeeting();
    }

    /// <summary>
    /// 初めてのともだち画面を閉じる
    /// </summary>
    void CloseFirstMeeting()
    {
        // Asks for a store review when IsOpenReview returns false. The second argument to
        // OpenRequestReview, marked IgnoreRequestReview, opens the review confirm dialog: yes
        // opens the store url, and both buttons then call SetMoveNextScecen. The third argument is
        // SetMoveNextScecen itself. When IsOpenReview is true, the method moves on directly.
        if (!ed.IsOpenReview())
        {
            DeviceOptions.OpenRequestReview(SystemConfig.isJapanRom,
                // IgnoreRequestReview
                () => cm.OpenCommonDialog(CommonManager.CommonDialogType.ApplicationReviewConfirm,
                    dialogYes =>
                    {
                        // The dialog's close action runs before the store url opens and before the
                        // next scene loads.
                        dialogYes();
                        Application.OpenURL(ed.nm.startUpData.url_store);
                        SetMoveNextScecen();
                    },
                    dialogNo =>
                    {
                        dialogNo();
                        SetMoveNextScecen();
                    }),
                SetMoveNextScecen);
        }
        else
        {
            SetMoveNextScecen();
        }
    }

    /// <summary>
    /// OK 押した時（MainReward）
    /// </summary>
    public void OnClickPageBattleResult_MainReward()
    {
        // The OK button is hidden first, so it can't be pressed again while map data loads
        // asynchronously.
        sm.GetNowSceneCache().battleResultPageManager.dataPageBattleResultMainReward.okButton.SetActive(false);
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        // missionInfo is read once and captured by the callbacks. charaExp is added only after
        // LoadMapData has reset and refilled totalCharaExp; adding it earlier would be wiped out
        // by the reset. Example: tower experience of 0 from the load plus a charaExp of 150 leaves
        // totalCharaExp at 150.
        var missionInfo = ed.GetMissionInfo(ed.missionId);
        switch ((GameConfig.StageCategory)ed.stageTypeIndex)
        {
            case GameConfig.StageCategory.Story:
            case GameConfig.StageCategory.Event:
            case GameConfig.StageCategory.StoryHard:
            case GameConfig.StageCategory.SideStory:
            case GameConfig.StageCategory.SideStoryHard:
                LoadMapData(missionInfo.mapCount, () =>
                {
                    totalCharaExp += missionInfo.charaExp;
                    TransitToResultGuestReward(ed.missionResultData);
                });
                break;
            // Trial stages reload the scene in trial reward mode, which the rare boss reward page
            // also accepts, before the experience or drop pages.
            case GameConfig.StageCategory.Trial:
                LoadMapData(missionInfo.mapCount, () =>
                {
                    totalCharaExp += missionInfo.charaExp;
                    sm.LoadScene(SceneList.SceneBattleResult, TransitMode.BattleResult_TrialReward, false);
                });
                break;
            // Tower runs count only up to sroadResultData.clearMap, and the mission charaExp isn't
            // added. First clear rewards, when present, are shown before the map and rare boss
            // rewards.
            case GameConfig.StageCategory.SRoad:
                LoadMapData(ed.sroadResultData.clearMap, () =>
                {
                    if (ed.sroadResultData.map_first_event_info != null &&
                        ed.sroadResultData.map_first_event_info.Count > 0)
                    {
                        sm.LoadScene(SceneList.SceneBattleResult, TransitMode.BattleResult_TowerFirstClearReward, false);
                    }
                    else
                    {
                        toMapOrRareBossRewardPage();
                    }
                });
                break;
        }
    }

    /// <summary>
    /// Trial OK押したら
    /// </summary>
    public void OnClickPageBattleResultTrialReward()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        // After the trial reward count-up, continues to the experience page or straight to drop
        // rewards.
        TransitToResultGuestReward(ed.missionResultData);
    }

    /// <summary>
    /// NEXT押したら
    /// </summary>
    public void OnClickPageBattleResultGetCharaExp()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        // Leaving the experience page always reloads the scene in drop reward mode.
        sm.LoadScene(SceneList.SceneBattleResult, TransitMode.BattleResult_GuestReward, false);
    }

    /// <summary>
    /// OK 押した時（ExpUpSkip）
    /// </summary>
    public void OnSkipGetCharaExp()
    {
        // The page ignores this unless its effects are running and haven't ended.
        pageBattleResultGetCharaExp.skipEffects();
    }

    /// <summary>
    /// OK 押した時（GuestReward）
    /// </summary>
    public void OnClickPageBattleResultGuestReward()
    {
        // The reward tween switches to sliding left and the drop complete display fades out while
        // the friend list is fetched. IsSkipFriendFirstMeeting reads the fresh list in the
        // callback.
        sm.GetNowSceneCache().battleResultPageManager.dataPageBattleResultGuestReward.rewardTween.type = Tween.Type.Left;
        sm.GetNowSceneCache().battleResultPageManager.dataPageBattleResultGuestReward.dropCompleteController.StartFade(DropCompleteController.FadeType.Out);
        sm.GetNowSceneCache().battleResultPageManager.dataPageBattleResultGuestReward.okButton.SetActive(false);
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        nm.FriendList(
            (res) =>
            {
                var code = (StatusCode)res.status_code;
                // Any status except OK opens the network conflict dialog, which returns to boot;
                // the first meeting step is then never reached.
                if (code != StatusCode.OK)
                {
                    cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict, dialogYes =>
                    {
                        dialogYes();
                        SingleObject<SceneManager>.instance.LoadScene(
                            SceneList.SceneBoot,
                            TransitMode.Boot_Top);
                    });
                    return;
                }

                if (IsSkipFriendFirstMeeting())
                {
                    SkipFirstMeeting();
                }
                else
                {
                    sm.TransitTo(TransitMode.BattleResult_FirstMeeting, false, false);
                }
            });
    }

    /// <summary>
    /// 初めてのともだち画面スキップ判定
    /// </summary>
    /// <returns>true:スキップするfalse:しない</returns>
    bool IsSkipFriendFirstMeeting()
    {
        // The page is skipped only in solo play, outside the tutorial, with a non-empty friend
        // list, and when every first meeting player is already a friend. Friend list keys are
        // player ids as strings. Example: two first meeting players, one of them a friend, give
        // count 1 against 2, so the page is shown. With no first meeting players and a non-empty
        // friend list, 0 equals 0 and the page is skipped.
        var missionMode = (ExternalData.MissionPlayMode) ed.userInfo.missionMode;
        if (missionMode != ExternalData.MissionPlayMode.Solo)
        {
            return false;
        }

        if (ed.isTutorialOpen)
        {
            return false;
        }

        var friendList = nm.friendListData.friend_list;
        if (!friendList.Any())
        {
            return false;
        }

        var playerList = ed.getFirstMeetingPlayerList;
        var count = 0;
        foreach (var player in playerList)
        {
            if (friendList.ContainsKey(player.player_id.ToString()))
            {
                count++;
            }
        }

        return count == playerList.Count;
    }

    /// <summary>
    /// OK 押した時（TowerFirstClearReward）
    /// </summary>
    public void OnClickPageBattleResult_TowerFirstClearReward()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        // The first clear page leads on to the same map reward or rare boss choice as a tower
        // result without first clear rewards.
        toMapOrRareBossRewardPage();
    }

    private void toMapOrRareBossRewardPage()
    {
        // Map rewards need a scene reload in their own mode. When there are none, the rare boss
        // page is reached with TransitTo inside the current scene.
        if (ed.sroadResultData.map_event_info != null && ed.sroadResultData.map_event_info.Count > 0)
        {
            sm.LoadScene(SceneList.SceneBattleResult, TransitMode.BattleResult_TowerMapReward, false);
        }
        else
        {
            sm.TransitTo(TransitMode.BattleResult_TowerRareBossReward, false, false);
        }
    }

    /// <summary>
    /// 次のミッション  
    /// NextMission
    /// </summary>
    public void OnClickNextMission()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        // Walks the progress dictionary in enumeration order and selects the key that follows the
        // current mission. The guest reward page uses the same order to gray out this button. If
        // OnClickSoloModeRematch returns false, the earlier mission is selected again, so a failed
        // start leaves the selection as it was. When the current mission is the last key, or is
        // missing, nothing is selected.
        bool isNext = false;
        var dictionary = ed.GetSelectStageCategoryProgressList();
        foreach (var key in dictionary.Keys)
        {
            if (isNext)
            {
                var missionId = ed.missionId;
                um.SetSelectMissionData((uint)key, null);
                if (!um.OnClickSoloModeRematch())
                {
                    um.SetSelectMissionData(missionId, null);
                }
                break;
            }
            if (key == ed.missionId)
            { 
                isNext = true;
            }
        }
    }

    /// <summary>
    /// リマッチ
    /// </summary>
    public void OnClickRematch()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        // The mission id comes from userInfo, and that mission is selected before the solo rematch
        // starts.
        um.SetSelectMissionData(ed.userInfo.missionId, null);
        um.OnClickSoloModeRematch();
    }

    /// <summary>
    /// tower map reward  
    /// </summary>
    public void OnClickPageBattleResult_TowerMapReward()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        // Map rewards are always followed by the rare boss page in the same scene.
        sm.TransitTo(TransitMode.BattleResult_TowerRareBossReward, false, false);
    }

    /// <summary>
    /// tower rare boss or trial reward
    /// </summary>
    public void OnClickPageBattleResult_TowerRareBossReward()
    {
        // The rare boss page serves both tower and trial results, so the category picks the next
        // step. A tower result where some character gained experience goes to the tower experience
        // page, with the transit mask collider turned on. Without any gain, this calls the tower
        // experience page's OK handler directly, and that handler plays the select sound itself.
        // Trial results go on to experience or drop rewards.
        switch ((GameConfig.StageCategory)ed.stageTypeIndex)
        {
            case GameConfig.StageCategory.SRoad:
                if (IsGetCharaExp(ed.sroadResultData))
                {
                    SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
                    cm.SetTransitMaskCollider(true);
                    sm.TransitTo(TransitMode.BattleResult_TowerGetCharaExp, false, false);
                    return;
                }
                OnClickPageBattleResult_TowerGetCharaExp();
                break;
            case GameConfig.StageCategory.Trial:
                SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
                TransitToResultGuestReward(ed.missionResultData);
                break;
        }
    }

    public void OnClickPageBattleResult_TowerGetCharaExp()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        // ハクスラの塔選択データが変わってしまう現象対策
        // 微妙だが、このタイミングで設定し直す
        //  Since this is a matter of leaving the Hakusla's tower selection data, I will reset it at this timing.
        var checkAndResetId = true;
        // A tower stage id of 0 makes SetTowerMissionData run again. Its result decides the
        // destination, together with denyContinue.
        if (ed.selectedTowerStageId == 0)
        {
            checkAndResetId = ed.SetTowerMissionData();
        }

        // 次のマップが存在しない or 全滅なら、ホーム（Towerのメニュー）へ
        if (checkAndResetId && !ed.sroadResultData.denyContinue)
        {
            sm.LoadScene(SceneList.SceneTower, TransitMode.Tower_Top);
        }
        else
        {
            sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
        }
    }

    /// <summary>
    /// rare boss skip
    /// </summary>
    public void OnSkipTowerRareBossReward()
    {
        pageBattleResultTowerRareBossReward.skipEffects();
    }

    /// <summary>
    /// skip OK 押した時（ExpUpSkip）
    /// </summary>
    public void OnSkipTowerGetCharaExp()
    {
        pageBattleResultTowerGetCharaExp.skipEffects();
    }

    /// <summary>
    /// exit reward (next)
    /// </summary>
    public void OnClickExitReward()
    {
        sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
    }


    /// <summary>
    /// フレンド申請確認ウインドウを開く
    /// </summary>
    /// <param name="_friendListItem"></param>
    /// <param name="_isOK">true:申請 false:取り消し</param>
    public void OpenFriendRequestConfirmWindow(FriendListItem _friendListItem, bool _isOK)
    {
        // The page stores the item and whether to send or cancel, then enters the confirm mode;
        // its Update reads both values when it turns on.
        pageBattleResultFriendRequestConfirm.Open(_friendListItem, _isOK);
    }

    public static void TransitToResultGuestReward(ExternalData.MissionResultData resultData)
    {
        // Static. It takes the mission result from the shared ExternalData instance, and goes to
        // the experience page only when IsGetCharaExp finds a character with more level or
        // experience; otherwise it goes straight to drop rewards.
        if (IsGetCharaExp(SingleObject<ExternalData>.instance.missionResultData))
        {
            SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBattleResult, TransitMode.BattleResult_GetCharaExp, false);
        }
        else
        {
            SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBattleResult, TransitMode.BattleResult_GuestReward, false);
        }
    }

    public void LoadMapData(int clearMap, System.Action callback)
    {
        // The connecting indicator stays open for the whole load. Both totals are cleared so that
        // a second load doesn't add onto the first. The indicator closes before the callback runs.
        cm.ConnectOpen();
        totalCharaExp = 0;
        rareMapRewardInfo = new Dictionary<int, RareMapRewardInfo>();

        StartCoroutine(LoadMissionMapInfos(clearMap, () =>
        {
            cm.ConnectClose();
            callback();
        }));
    }

    public IEnumerator LoadMissionMapInfos(int clearMap, System.Action callback)
    {
        var enemySetIds = new List<EncountedEnemySetData>();

        // Loads the mission's maps one at a time in list order and records every enemy set of each
        // map with its map number counted from 1, then loads the enemy sets. The wait loop also
        // covers a callback that arrives after the inner coroutine has finished.
        var mapList = ed.GetMissionInfo(ed.missionId).mapList;
        for (int i = 0; i < mapList.Count; i++)
        {
            var wait = true;
            var mapId = mapList[i];
            // Copies of the loop values are captured because a C# for loop shares one i across all
            // iterations, and the callback would otherwise read a later value.
            var mapIndex = i;

            yield return StartCoroutine(SingleObject<ABRManager>.instance.LoadMapInfo(mapId, 
                (MapInfo info) =>
                {
                    foreach (var enemy in info.enemySetList)
                    {
                        enemySetIds.Add(new EncountedEnemySetData(mapId, mapIndex + 1, enemy.enemySetId));
                    }
                    wait = false;
                }));
            while (wait)
            {
                yield return null;
            }
        }

        yield return StartCoroutine(LoadEnemySetData(clearMap, enemySetIds, callback));
    }

    IEnumerator LoadEnemySetData(int clearMap, List<EncountedEnemySetData> enemySetDataList, Action callback)
    {
        // Numbers the rare entries from 0 in load order; each number becomes the id of that
        // entry's event.
        uint rareMapCount = 0;
        foreach (var enemySetData in enemySetDataList)
        {
            var wait = true;
            yield return StartCoroutine(SingleObject<ABRManager>.instance.LoadEnemySetData(
                enemySetData.enemySetId,
                (EnemySetData loadedData) =>
                {
                    // A null load is passed over: that set adds no reward and no experience, and
                    // loading continues with the next set.
                    if (loadedData != null)
                    {
                        // Only the first qualifying enemy set on a map creates its entry, and
                        // normal gems are checked before rare gems, so a set with both records
                        // only the normal amount. Example: map 2 with set A (3 normal) loaded
                        // before set B (1 rare) records A's 3 normal gems with id 0, and B is
                        // passed over.
                        if (loadedData.towerGemNormal > 0 && !rareMapRewardInfo.ContainsKey(enemySetData.mapNo))
                        {
                            rareMapRewardInfo.Add(enemySetData.mapNo, new RareMapRewardInfo(ed.missionId, enemySetData.mapId, new EventInfoData(rareMapCount, (uint) loadedData.towerGemNormal, (uint) GameConfig.PresentItemType.Gem)));
                            rareMapCount++;
                        }

                        if (loadedData.towerGemRare > 0 && !rareMapRewardInfo.ContainsKey(enemySetData.mapNo))
                        {
                            rareMapRewardInfo.Add(enemySetData.mapNo, new RareMapRewardInfo(ed.missionId, enemySetData.mapId, new EventInfoData(rareMapCount, (uint) loadedData.towerGemRare, (uint) GameConfig.PresentItemType.Gem_Rare)));
                            rareMapCount++;
                        }

                        // Experience counts only on maps up to clearMap, and only for enemy sets
                        // listed in ed.interruptedEnemySets. The break stops a set from being
                        // added twice when it is listed twice, but the same set met on two maps
                        // counts once per map. Example: with clearMap 2, a listed set on map 3
                        // adds nothing; clearMap 0 adds nothing at all.
                        if (enemySetData.mapNo <= clearMap)
                        {
                            for (int i = 0; i < ed.interruptedEnemySets.Length; i++)
                            {
                                if (ed.interruptedEnemySets[i] == enemySetData.enemySetId)
                                {
                                    // clearMapの時は、クリアしたマップのみ。
                                    // それ以外はclearMap以下を集計する。
                                    // clearMap == 0なら未進行。
                                    totalCharaExp += loadedData.towerExp;
                                    break;
                                }
                            }
                        }
                    }

                    wait = false;
                }));
            while (wait)
            {
                yield return null;
            }
        }

        // Runs once, after every enemy set's wait has cleared.
        callback();
    }

    public static bool IsGetCharaExp(ExternalData.MissionResultData resultData)
    {
        // Matches before and after characters by chara_no, skipping null entries and chara_no 0.
        // Returns true at the first match whose level or experience went up. Example: before level
        // 10 with 500 exp and after level 10 with 620 exp gives true. A character with no entry in
        // afterCharas never matches.
        foreach (var beforeChara in resultData.beforeCharas)
        {
            if (beforeChara == null || beforeChara.chara_no == 0)
            {
                continue;
            }

            foreach(var afterChara in resultData.afterCharas)
            {
                if (afterChara == null || afterChara.chara_no == 0)
                {
                    continue;
                }

                if (afterChara.chara_no == beforeChara.chara_no)
                {
                    if ((afterChara.chara_level - beforeChara.chara_level) > 0 ||
                        (afterChara.chara_exp - beforeChara.chara_exp) > 0)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    public static bool countUpRewardLabel(bool isSkip,
        int from, ref int now, int to,
        ref int total,
        string labelFormat,
        UILabel nowLabel,
        UILabel totalLabel = null,
        bool isTotalFormat = false,
        Action startCallback = null, Action endCallback = null)
    {
        // Moves now by one frame's step toward to, updates the labels, and returns true once now
        // equals to. startCallback runs only on the first step, when now still equals from and
        // there is distance to cover. With from equal to to and now at that value, it never runs,
        // and the call returns true at once.
        if (now == from && to != from && startCallback != null)
        {
            startCallback();
        }

        var delta = 0;
        if (isSkip)
        {
            // A skip jumps straight to to, and the size of the jump is passed on to total through
            // delta.
            delta = to - now;
            now = to;
        }
        else
        {
            // Each frame covers the whole distance times deltaTime divided by EffectWaitTime,
            // rounded up. Example: from 0 to 300 at a deltaTime of 0.016 gives ceil(4.8) = 5 per
            // frame. At now 298 the step is cut to 2, so now lands exactly on 300.
            delta = Mathf.CeilToInt(Math.Abs(to - from) * Time.deltaTime / EffectWaitTime);
            if (from < to)
            {
                delta = now + delta <= to ? delta : to - now;
            }
            else
            {
                // When counting down, the step is negated; it is replaced by to minus now when it
                // would pass to.
                delta = now - delta >= to ? -delta : to - now;
            }
            now += delta;
        }

        // Without a format the plain number is shown; with one, now is placed into it. A null
        // label is left alone, but the count still advances.
        if (string.IsNullOrEmpty(labelFormat))
        {
            if (nowLabel != null)
            {
                nowLabel.text = now.ToString();
            }
        }
        else
        {
            if (nowLabel != null)
            {
                nowLabel.text = string.Format(labelFormat, now);
            }
        }

        if (totalLabel != null)
        {
            // total moves by the same delta as now and is held between 0 and 99999999. The total
            // label uses labelFormat only when isTotalFormat is set and a format is given.
            total = Mathf.Clamp(total + delta, 0, 99999999);
            if (string.IsNullOrEmpty(labelFormat) ||
                !isTotalFormat)
            {
                totalLabel.text = total.ToString();
            }
            else
            {
                totalLabel.text = string.Format(labelFormat, total);
            }
        }

        // endCallback runs on every call that finds now equal to to, including calls where nothing
        // moved.
        if (now == to)
        {
            if (endCallback != null)
            {
                endCallback();
            }
            return true;
        }
        return false;
    }

    [Serializable]
    public class DataPageBattleResultFirstMeeting
    {
        [SerializeField] public GameObject FriendListPrefab;
        [SerializeField] public UIGrid FriendListGrid;
        [SerializeField] public List<FriendListItem> FriendListItemList;
        [SerializeField] public GameObject FirstMeetingDialog;
        [SerializeField] public UILabel DialogLabel;
        [SerializeField] public ResultHostDialog resultHostDialog;
    }

    [Serializable]
    public class PageBattleResultFirstMeeting : PageBase
    {
        /// <summary>
        /// Lazily cached data and dialog. The dialog check uses Unity's object truth test, so a
        /// destroyed dialog is fetched again.
        /// </summary>
        DataPageBattleResultFirstMeeting _reward;

        DataPageBattleResultFirstMeeting reward
        {
            get
            {
                if (_reward == null)
                {
                    _reward = brpm.dataPageBattleResultFirstMeeting;
                }
                return _reward;
            }
        }

        ResultHostDialog _dialog;

        ResultHostDialog dialog
        {
            get
            {
                if (!_dialog)
                {
                    _dialog = reward.resultHostDialog;
                }
                return _dialog;
            }
        }

        public PageBattleResultFirstMeeting(ManagerPageBase _mpb, Transform _root)
            : base(_mpb, _root) { }

        DataPageBattleResultFirstMeeting _dataPageBattleResultFirstMeeting
        {
            get { return brpm.dataPageBattleResultFirstMeeting; }
        }

        /// <summary>
        /// 開始
        /// </summary>
        public override void Start()
        {
            base.Start();
            // Start turns the footer collider on and End turns it off, so each entry into the page
            // is undone when the page ends.
            SingleObject<CommonManager>.instance.pageManager.dataPageCommon.FooterColliderEnableWithoutUICamera(true);
        }

        public override void End()
        {
            base.End();
            SingleObject<CommonManager>.instance.pageManager.dataPageCommon.FooterColliderEnableWithoutUICamera(false);
        }

        /// <summary>
        /// 更新
        /// </summary>
        public override void Update()
        {
            base.Update();

            // Runs only on the frame the page turns on.
            if (isOnChanged && isOn)
            {
                // 終了後は「フレンド一覧」からスタートする
                mpb.ed.friendListType = ExternalData.FriendListType.ResultFriendRequest;

                var missionResultData = mpb.ed.missionResultData;
                if (missionResultData.meetBonusNum > 0)
                {
                    // A meetBonusNum above 0 is put into the dialog text; otherwise the dialog is
                    // hidden and its text cleared.
                    _dataPageBattleResultFirstMeeting.FirstMeetingDialog.SetActive(true); 
                    _dataPageBattleResultFirstMeeting.DialogLabel.text = string.Format(mpb.ed.GetLanguageData("system_175"), missionResultData.meetBonusNum); 
                }
                else
                {
                    _dataPageBattleResultFirstMeeting.FirstMeetingDialog.SetActive(false);
                    _dataPageBattleResultFirstMeeting.DialogLabel.text = string.Empty; 
                }

                var firstMeetingPlayerList = mpb.ed.getFirstMeetingPlayerList;
                // With no first meeting players, no list items are created and the grid is left as
                // it was.
                if (firstMeetingPlayerList.Count == 0)
                {
                    return;
                }
                
                // Creates two list items per turn-on, showing one for each player and hiding the
                // rest. Example: one player gives one shown item and one hidden item; a third
                // player would get no item.
                for(int i = 0; i < 2; i++)
                {
                    var item = ResourceManager.CreateObject<FriendListItem>(_dataPageBattleResultFirstMeeting.FriendListPrefab,
                            _dataPageBattleResultFirstMeeting.FriendListGrid.transform);
                    
                    if (i < firstMeetingPlayerList.Count)
                    {
                        item.gameObject.SetActive(true);
                        item.SetFriestMeetingRequestFriendState(firstMeetingPlayerList[i]);
                    }
                    else
                    {
                        item.gameObject.SetActive(false);
                    }
                    _dataPageBattleResultFirstMeeting.FriendListItemList.Add(item);
                }
                _dataPageBattleResultFirstMeeting.FriendListGrid.enabled = true;
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            // Also on in request confirm mode, so the page stays on while the confirm dialog is
            // open.
            return transitMode == TransitMode.BattleResult_FirstMeeting ||
                TransitMode.BattleResult_Friend_RequestConfirm == transitMode; 
        }
    }

    /// <summary>
    /// フレンド申請確認ページ
    /// </summary>
    [Serializable]
    public class PageBattleResultFriendRequestConfirm : PageBase
    {
        /// <summary>
        /// Both fields are set by Open just before the transition that turns the page on.
        /// </summary>
        bool isOK = false;                      // true:申請  false:取消し
        FriendListItem friendListItem = null;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PageBattleResultFriendRequestConfirm(ManagerPageBase _mpb, Transform _root)
            : base(_mpb, _root) { }

        /// <summary>
        /// 開始
        /// </summary>
        public override void Start()
        {
            base.Start();

            SingleObject<CommonManager>.instance.pageManager.dataPageCommon.FooterColliderEnableWithoutUICamera(true);
        }

        public override void End()
        {
            base.End();

            SingleObject<CommonManager>.instance.pageManager.dataPageCommon.FooterColliderEnableWithoutUICamera(false);
        }

        /// <summary>
        /// 更新
        /// </summary>
        public override void Update()
        {
            base.Update();

            // friendListItem must have been set by Open before this mode is entered.
            // resultFriendRequest is captured so the response callbacks can gray out its button.
            if (isOnChanged && isOn)
            {
                var friendData = friendListItem.friendData;

                // フレンド申請確認ダイアログ
                string messageRequest = string.Format(mpb.ed.GetLanguageData("system_458"), friendData.player_name);
                var friendRequst = friendListItem.resultFriendRequest;

                if (isOK)
                {
                    // 申請
                    cm.OpenCommonFriendDialog(
                        friendData,
                        mpb.ed.GetLanguageData("system_134"),
                        messageRequest,
                        mpb.ed.GetLanguageData("ui_other_0053"),
                        mpb.ed.GetLanguageData("ui_other_0052"),
                        (friendDialogClose) =>            // yesボタンクリック時のコールバック
                        {
                            // パートナフレンドの場合は申請中パートナリストが上限に達しているかをチェックする
                            if (friendData.isManagementSupport)
                            {
                                // For a partner support friend, the full partner list dialog is
                                // shown and no request is sent; the friend dialog isn't closed in
                                // that branch.
                                cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullPartnerFriendList, 
                                    (closeDialog) =>
                                    {
                                        CloseConfirmDialog(closeDialog);
                                    }, string.Empty);
                                return;
                            }
                            else
                            {
                                if (friendDialogClose != null)
                                {
                                    // ダイアログを即座に閉じる
                                    friendDialogClose();
                                }
                            }

                            // フレンド申請確認ダイアログを閉じた後にくるくる表示して通信する
                            mpb.ed.nm.Request(friendData.player_id, (res) =>
                                {
                                    var code = (StatusCode) res.status_code;
                                    // OK and both already cases gray out the item's request
                                    // button. The full-list results only show their dialog and
                                    // leave the button as it was. Any other code goes back to boot
                                    // through the network conflict dialog.
                                    switch (code)
                                    {
                                        case StatusCode.OK:
                                        {
                                            // 1ボタンのダイアログ「(プレイヤー名)さんに申請しました。」表示     OKボタンで閉じる
                                            friendRequst.CbsResultFriendRequestButton.ChangeGrayOutMode(true);
                                            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendRequestApply,
                                                (closeDialog) =>
                                                {
                                                    CloseConfirmDialog(closeDialog);
                                                }, friendData.player_name);
                                            break;
                                        }

                                        case StatusCode.AlreadyFriendRequest:
                                        {
                                            // フレンドをすでに申請しているダイアログ表示
                                            friendRequst.CbsResultFriendRequestButton.ChangeGrayOutMode(true);
                                            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendAlreadyRequest,
                                                (closeDialog) =>
                                                {
                                                    CloseConfirmDialog(closeDialog);
                                                }, string.Empty);
                                            break;
                                        }
                                        case StatusCode.AlreadyFriend:
                                        {
                                            // すでにフレンドであるダイアログ表示
                                            friendRequst.CbsResultFriendRequestButton.ChangeGrayOutMode(true);
                                            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendAlready,
                                                (closeDialog) =>
                                                {
                                                    CloseConfirmDialog(closeDialog);
                                                }, string.Empty);
                                            break;
                                        }

                                        case StatusCode.FullMyFriendList:
                                        {
                                            // フレンドリストがいっぱいダイアログ表示   OKボタンで閉じる
                                            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullMyFriendList,
                                                (closeDialog) =>
                                                {
                                                    CloseConfirmDialog(closeDialog);
                                                }, string.Empty);
                                            break;
                                        }

                                        case StatusCode.FullMyFriendRequestList:
                                        {
                                            // フレンド申請中リストがいっぱいダイアログ表示  OKボタンで閉じる
                                            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullMyFriendRequestList,
                                                (closeDialog) =>
                                                {
                                                    CloseConfirmDialog(closeDialog);
                                                }, string.Empty);
                                            break;
                                        }

                                        case StatusCode.FullPartnerFriendList:
                                        {
                                            // パートナーフレンドリストがいっぱいダイアログ表示  OKボタンで閉じる
                                            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullPartnerFriendList,
                                                (closeDialog) =>
                                                {
                                                    CloseConfirmDialog(closeDialog);
                                                }, string.Empty);
                                            break;
                                        }

                                        case StatusCode.FullPartnerFriendAcceptList:
                                        {
                                            // パートナーフレンド申請中リストがいっぱいダイアログ表示  OKボタンで閉じる
                                            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullPartnerFriendRequestList,
                                                (closeDialog) =>
                                                {
                                                    CloseConfirmDialog(closeDialog);
                                                }, string.Empty);
                                            break;
                                        }

                                        default:
                                        {
                                            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict, dialogYes =>
                                            {
                                                dialogYes();
                                                SingleObject<SceneManager>.instance.LoadScene(
                                                    SceneList.SceneBoot,
                                                    TransitMode.Boot_Top);
                                            });
                                            break;
                                        }
                                    }
                                });
                        },
                        (friendDialogClose) =>           // noボタンクリック時のコールバック
                        {
                            // No closes the friend dialog and returns to the first meeting page,
                            // which stays on the same friend list.
                            if (friendDialogClose != null)
                            {
                                // ダイアログを即座に閉じる
                                friendDialogClose();
                            }
                            // ダイアログを閉じる
                            mpb.sm.TransitTo(TransitMode.BattleResult_FirstMeeting, false, false);
                        },
                        false
                    );
                }
                else
                {
                    // 取り消し
                    cm.OpenCommonFriendDialog(
                        friendData,
                        mpb.ed.GetLanguageData("ui_friend_0014"), 
                        mpb.ed.GetLanguageData("system_56"), 
                        mpb.ed.GetLanguageData("ui_other_0053"), 
                        mpb.ed.GetLanguageData("ui_other_0052"), 
                        (friendDialogClose) =>  // yesボタンクリック時のコールバック
                        {
                            // Cancel takes an array, so the single player id is wrapped in a list.
                            var list = new List<ulong>();
                            list.Add(friendData.player_id);      // フレンド申請取り消しをするPlayerID

                            if (friendDialogClose != null)
                            {
                                // ダイアログを即座に閉じる
                                friendDialogClose();
                            }

                            // フレンド申請取り消し確認ダイアログを閉じた後にくるくる表示して通信する
                            mpb.ed.nm.Cancel(
                                NetOption.CancelTypeBit.Request, 
                                list.ToArray(), 
                                (res) =>
                                {
                                    var code = (StatusCode) res.status_code;
                                    // OK and AlreadyFriend both reload the friend page's request
                                    // list through the current scene cache after their dialog
                                    // closes; any other code returns to boot.
                                    switch (code)
                                    {
                                        case StatusCode.OK:
                                        {
                                            // フレンド申請取り消し完了ダイアログ表示
                                            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendRequestCancel,
                                                (closeDialog) =>
                                                {
                                                    closeDialog();

                                                    mpb.ed.friendListType = ExternalData.FriendListType.Request;
                                                    mpb.sm.GetNowSceneCache().friendPageManager.OpenReloadFriendList(TransitMode.Friend_Top_Request);
                                                });
                                            break;
                                        }
                                        case StatusCode.AlreadyFriend:
                                        {
                                            // 「ともだちです（削除不可）」ダイアログ表示
                                            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.Friend_Irreversible,
                                                (closeDialog) =>
                                                {
                                                    closeDialog();
                                                    
                                                    mpb.ed.friendListType = ExternalData.FriendListType.Request;
                                                    mpb.sm.GetNowSceneCache().friendPageManager.OpenReloadFriendList(TransitMode.Friend_Top_Request);
                                                });
                                            break;
                                        }
                                        default:
                                        {
                                            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict, dialogYes =>
                                            {
                                                dialogYes();
                                                SingleObject<SceneManager>.instance.LoadScene(
                                                    SceneList.SceneBoot,
                                                    TransitMode.Boot_Top);
                                            });
                                            break;
                                        }
                                    }
                                });
                        },
                        (friendDialogClose) =>           // noボタンクリック時のコールバック
                        {
                            if (friendDialogClose != null)
                            {
                                // ダイアログを即座に閉じる
                                friendDialogClose();
                            }
                            // ダイアログを閉じる
                            mpb.sm.TransitTo(TransitMode.BattleResult_FirstMeeting, false, false);
                        }, 
                        false
                    );
                }
            }
        }

        /// <summary>
        /// Closes the dialog, then goes to the friend page's request list when fpm is set, or back
        /// to the first meeting page when it isn't.
        /// </summary>
        private void CloseConfirmDialog(System.Action closeDialog)
        {
            // 1ボタンのダイアログの「OK」で閉じる
            closeDialog();
            if (fpm != null)
            {
                mpb.ed.friendListType = ExternalData.FriendListType.Request;
                fpm.friendPageManager.OpenReloadFriendList(TransitMode.Friend_Top_Request);
            }
            else
            {
                mpb.sm.TransitTo(TransitMode.BattleResult_FirstMeeting, false, false);
            }
        }


        /// <summary>
        /// ページ情報の契機を確認する
        /// </summary>
        /// <param name="transitMode">契機情報</param>
        /// <returns></returns>
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.BattleResult_Friend_RequestConfirm == transitMode;
        }

        /// <summary>
        /// 確認画面を開く
        /// </summary>
        /// <param name="_friendListItem"></param>
        /// <param name="_isOK">true:申請 false:取り消し</param>
        public void Open(FriendListItem _friendListItem, bool _isOK)
        {
            // The values are stored before TransitTo so they are ready when Update runs on the
            // turn-on frame.
            isOK = _isOK;
            friendListItem = _friendListItem;
            mpb.sm.TransitTo(TransitMode.BattleResult_Friend_RequestConfirm, false, false);
        }
    }
#region SegmentBattleResultGetCharaExp

    [Serializable]
    public class DataPageBattleResultGetCharaExp
    {
        [SerializeField]
        public GameObject unitPrefab;
        [SerializeField]
        public Transform unitGridAnchor;
        [SerializeField]
        public UIGrid unitGrid;
        [SerializeField]
        public UILabel expValueLabel;
        [SerializeField]
        public UILabel campaignLabel;
        [SerializeField]
        public UILabel teamName;
        [SerializeField]
        public GameObject nextButton;

        [HideInInspector]
        public ResultTowerUnitIconItem[] unitItems = null;
    }

    [Serializable]
    public class PageBattleResultGetCharaExp : PageBase
    {
        /// <summary>
        /// isTeamItemInitialized is set at the end of settingCoroutine. isRunningEffect becomes
        /// true once any item starts its effect. isEndEffect becomes true once no item is running
        /// and the next button is shown; after that, Update returns early.
        /// </summary>
        bool isTeamItemInitialized = false;
        bool isRunningEffect = false;
        bool isEndEffect = false;

        const float unitItemScaleSolo = 1;
        const int unitItemWidtehSolo = 140;
        const float unitItemScaleMulti = 0.85f;
        const int unitItemWidtehMulti = 120;

        public PageBattleResultGetCharaExp(ManagerPageBase mpb, Transform root)
            : base(mpb, root)
        {
            // Clearing unitItems makes the first Start build the items. Later Starts see the array
            // and return early, keeping the items and their state.
            dataResultGetCharaExp.unitItems = null;
        }

        DataPageBattleResultGetCharaExp dataResultGetCharaExp
        {
            get { return brpm.dataPageBattleResultGetCharaExp; }
        }

        public override void Start()
        {
            base.Start();
            if (dataResultGetCharaExp.unitItems != null)
            {
                return;
            }

            dataResultGetCharaExp.unitGrid.cellWidth =
                dataResultGetCharaExp.unitGrid.cellWidth = unitItemWidtehSolo;
            
            // One unit item for each before-battle character slot, empty slots included.
            dataResultGetCharaExp.unitItems = new ResultTowerUnitIconItem[mpb.ed.missionResultData.beforeCharas.Count];
            // A multi guest comes here straight from the battle, past the main reward page that adds the mission's
            // experience for the host.
            if (mpb.ed.GetMissionPlayMode() == ExternalData.MissionPlayMode.MultiGuest)
            {
                brpm.totalCharaExp = mpb.ed.GetMissionInfo(mpb.ed.missionId).charaExp;
            }
            dataResultGetCharaExp.expValueLabel.text = brpm.totalCharaExp.ToString();
            dataResultGetCharaExp.teamName.text = SingleObject<ExternalData>.instance.GetLanguageData("comnon_name_477") + " " + mpb.ed.getCurrentMissionTeamNo;

            {
                var isViewCampaignLabel = false;
                // The campaign label shows only when the bonus ratio is above 1; otherwise its
                // parent is hidden. Example: a ratio of 1.5 is formatted into the text, and 1.0
                // hides it.
                if (1f < mpb.ed.missionResultData.charaExpBonusRatio)
                {
                    dataResultGetCharaExp.campaignLabel.text =
                        string.Format(mpb.ed.GetLanguageData("campaign_30"), mpb.ed.missionResultData.charaExpBonusRatio);
                    isViewCampaignLabel = true;
                }
                dataResultGetCharaExp.campaignLabel.transform.parent.gameObject.SetActive(isViewCampaignLabel);
                isRunningEffect = false;
                isEndEffect = false;
                mpb.StartCoroutine(settingCoroutine());
            }
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();

            if (isOnChanged && isOn)
            {
                // The next button is hidden each time the page turns on, until the effects finish
                // or none start.
                dataResultGetCharaExp.nextButton.SetActive(false);
            }
            if (isEndEffect)
            {
                return;
            }
            // Once the page has slid in, no tween is active and the items are ready, effects
            // start. If none start, the next button shows at once.
            if (isPageIn && !isTweenActive())
            {
                if (isTeamItemInitialized && !isRunningEffect)
                {
                    // allow active
                    if (!StartEffects())
                    {
                        dataResultGetCharaExp.nextButton.SetActive(true);
                    }
                }
            }
            // While effects run, every unit item is polled each frame. When none is still running,
            // isEndEffect is set and next is shown, which ends these checks through the early
            // return above.
            if (isRunningEffect && !dataResultGetCharaExp.nextButton.activeSelf)
            {
                isEndEffect = true;
                for (int i = 0; i < dataResultGetCharaExp.unitItems.Length; i++)
                {
                    if (dataResultGetCharaExp.unitItems[i].isRunningEffect)
                    {
                        isEndEffect = false;
                        break;
                    }
                }
                if (isEndEffect)
                {
                    dataResultGetCharaExp.nextButton.SetActive(true);
                }
            }
        }

        /// <summary>
        /// ページ情報の契機を確認する
        /// </summary>
        /// <param name="transitMode">契機情報</param>
        /// <returns></returns>
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.BattleResult_GetCharaExp == transitMode;
        }

        /// <summary>
        /// データ設定
        /// </summary>
        IEnumerator settingCoroutine()
        {
            // Builds the items over three frames: it instantiates and repositions them, then calls
            // InitItem a frame later, then sets their data a frame after that.
            // isTeamItemInitialized stays false until the last step, so Update can't start effects
            // on items that aren't finished.
            isTeamItemInitialized = false;
            for (int i = 0; i < dataResultGetCharaExp.unitItems.Length; i++)
            {
                dataResultGetCharaExp.unitItems[i] = GameObjectExtension.Instantiate<ResultTowerUnitIconItem>(
                        dataResultGetCharaExp.unitPrefab, dataResultGetCharaExp.unitGridAnchor);
            }
            dataResultGetCharaExp.unitGrid.Reposition();
            yield return null;

            for (int i = 0; i < dataResultGetCharaExp.unitItems.Length; i++)
            {
                dataResultGetCharaExp.unitItems[i].InitItem();
            }
            yield return null;

            CharaData[] beforeTeamCharas = new CharaData[dataResultGetCharaExp.unitItems.Length];
            CharaData[] afterTeamCharas = new CharaData[dataResultGetCharaExp.unitItems.Length];
            for (int i = 0; i < mpb.ed.missionResultData.beforeCharas.Count; i++)
            {
                var beforeChara = mpb.ed.missionResultData.beforeCharas[i];

                // 靈殿NPC作成回避
                if (beforeChara != null &&　mpb.ed.IsExsistCharaData(beforeChara.chara_no))
                {
                    // A null slot, or a character that IsExsistCharaData rejects, becomes a blank
                    // CharaData.
                    beforeTeamCharas[i] = beforeChara;
                }
                else
                {
                    beforeTeamCharas[i] = new CharaData();
                }

                // The after data is the last after character with the same chara_no.
                foreach (var afterChara in mpb.ed.missionResultData.afterCharas)
                {
                    if (afterChara != null && afterChara.chara_no == beforeTeamCharas[i].chara_no)
                    {
                        afterTeamCharas[i] = afterChara;
                    }
                }
                // With no match, the before data is reused, so before and after are the same for
                // that unit.
                if(afterTeamCharas[i] == null){
                    afterTeamCharas[i] = beforeTeamCharas[i];
                }
            }

            // Items are set with the solo scale.
            float itemScale = unitItemScaleSolo;
            for (int i = 0; i < dataResultGetCharaExp.unitItems.Length; i++)
            {
                dataResultGetCharaExp.unitItems[i].SetItem(
                    beforeTeamCharas[i],
                    afterTeamCharas[i],
                    itemScale);
            }
            isTeamItemInitialized = true;
        }

        /// <summary>
        /// 演出実行
        /// </summary>
        bool StartEffects()
        {
            // ハズレはしかたなく目を瞑る
            for (int i = 0; i < dataResultGetCharaExp.unitItems.Length; i++)
            {
                // Every item is asked to start. The result is true if at least one item started.
                if (dataResultGetCharaExp.unitItems[i].StartExpUpEffect())
                {
                    isRunningEffect = true;
                }
            }

            return isRunningEffect;
        }

        /// <summary>
        /// 演出をスキップする
        /// </summary>
        public void skipEffects()
        {
            // Ignored unless effects are running and haven't ended. Clearing isRunningEffect sends
            // Update back through StartEffects, and a false result there shows the next button.
            if (!isRunningEffect || isEndEffect)
            {
                return;
            }

            for (int i = 0; i < dataResultGetCharaExp.unitItems.Length; i++)
            {
                dataResultGetCharaExp.unitItems[i].SkipExpUpEffect();
            }
            isRunningEffect = false;
        }
    }
#endregion

    [Serializable]
    public class DataPageBattleResultGuestReward
    {
        [SerializeField]
        public GameObject okButton;
        [SerializeField]
        public DropViewController StageDropViewController;
        [SerializeField]
        public DropCompleteController dropCompleteController;
        [SerializeField]
        public Tween rewardTween;

        [SerializeField]
        public UIGrid buttonsGrid;
        [SerializeField]
        public CommonButtonSetting rematchButton;
        [SerializeField]
        public GameObject nextMissionButton;
        [SerializeField] 
        public GameObject limitedTimes;
        [SerializeField] 
        public UILabel remainCount;
    }

    /// <summary>
    /// PageBattleResultGuestReward
    /// </summary>
    [Serializable]
    public class PageBattleResultGuestReward : PageBase
    {
        /// <summary>
        /// Drop view and drop complete controllers taken from the inspector data in the
        /// constructor. isDescriptionEnable lets the stage description check run once per page
        /// start.
        /// </summary>
        DropViewController dvc = null;
        DropCompleteController dcc = null;
        bool isDescriptionEnable = false;

        public ExternalData.LimitedMissionInfo limitedMission;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PageBattleResultGuestReward(ManagerPageBase _mpb, Transform _root)
            : base(_mpb, _root)
        {
            // The drop view is set up once, at construction: drops anchored to the top, the list
            // locked, and drop complete synced.
            dvc = _dataPageBattleResultGuestReward.StageDropViewController;
            dvc.SetDropPivot(DropViewController.DropPivot.Top);
            dvc.SetListLock(true);
            dvc.SetSyncDropComplete(true);

            dcc = _dataPageBattleResultGuestReward.dropCompleteController;
        }

        DataPageBattleResultGuestReward _dataPageBattleResultGuestReward
        {
            get { return brpm.dataPageBattleResultGuestReward; }
        }

        /// <summary>
        /// 開始
        /// </summary>
        public override void Start()
        {
            base.Start();

            // After the drop view initializes, its icons and lookups are handed to the drop
            // complete controller. The controller's before and after initialize calls surround
            // dvc.Initialize.
            dvc.SetInitializedCallback(() =>
            {
                dcc.SetBoxIconParent(dvc.cachedChildTransform);
                dcc.SetBoxIconPosition(dvc.GetLastIconPosition());
                dcc.SetDropIcons(dvc.GetDrops());
                dcc.SetGetRareDropIndexCallback((rare) => { return dvc.GetRareDropIndex(rare); });
                dcc.SetGetUXObjectCallback((index) => { return dvc.GetDropUxObject(index); });
                dcc.SetSetSafePlaySECallback((enabled) => { dvc.SetSafePlaySE(enabled); });
                dcc.InitializeAfterDropViewController();
            });
            dvc.SetRaresCallback(() => { return dcc.GetLuckDropRares(); });

            // IsUpdateStart is read before Initialize. When it is true, Start returns right after
            // initializing: the buttons, footer, limited mission and description flag are not set
            // up, and limitedMission keeps its last value.
            var isWaitDropComplete = dvc.IsUpdateStart();
            dcc.InitializeBeforeDropViewController();
            dvc.Initialize();

            if (isWaitDropComplete)
            {
                return;
            }
            dvc.SetUnitDetailCallback(() =>
            {
                _dataPageBattleResultGuestReward.rewardTween.type = Tween.Type.Fix;
            });
            brpm.dataPageBattleResultGuestReward.okButton.SetActive(false);
            brpm.dataPageBattleResultGuestReward.nextMissionButton.SetActive(false);
            brpm.dataPageBattleResultGuestReward.rematchButton.gameObject.SetActive(false);

            // btn disable
            SingleObject<CommonManager>.instance.pageManager.dataPageCommon.FooterColliderEnableWithoutUICamera(true);

            // limitedMission is also read by SetMoveNextScecen and by the rematch button check
            // below.
            limitedMission = mpb.ed.GetLimitedMission((uint)mpb.ed.userInfo.selectMissionData.mission_id);

            if (limitedMission != null)
            {
                _dataPageBattleResultGuestReward.limitedTimes.SetActive(true);
                _dataPageBattleResultGuestReward.remainCount.text = string.Format(
                    mpb.ed.GetLanguageData("common_name_775"), limitedMission.count, limitedMission.limitedCount);
            }

            isDescriptionEnable = true;
        }

        /// <summary>
        /// 終了
        /// </summary>
        public override void End()
        {
            dcc.Close();
            dvc.Close();

            base.End();

            SingleObject<CommonManager>.instance.pageManager.dataPageCommon.FooterColliderEnableWithoutUICamera(false);
        }

        /// <summary>
        /// 更新
        /// </summary>
        public override void Update()
        {
            base.Update();

            // drop complete
            if (dvc.IsEnd())
            {
                // Once the drop view has ended, the drop complete controller moves on by one state
                // per frame, because only one branch of this chain runs each frame.
                if (dcc.isIdle)
                {
                    dcc.StartDropComplete();
                }
                else if(dcc.isSyncDrop0)
                {
                    dcc.NextDropComplete();
                    dvc.StartOpenTap();
                }
                else if (dcc.isSyncDrop1)
                {
                    dcc.NextDropComplete();
                }
                else if (dcc.isDialogOpen)
                {
                    // The payment dialog lists the box data of every current drop complete reward,
                    // and its close callback closes the controller's dialog.
                    var boxDatas = new List<BoxData>();
                    foreach (var completeReward in mpb.ed.currentDropCompleteRewards)
                    {
                        boxDatas.Add(completeReward.boxData);
                    }
                    cm.OpenPaymentDialog(ExternalData.PaymentItemType.DropComplete, string.Empty, boxDatas, () =>
                    {
                        dcc.CloseDialog(); 
                    });
                    dcc.OpenDialog();
                }
                else if (dcc.isNekobaaDialogOpen)
                {
                    // The window opens only while its root is inactive, so it isn't opened again
                    // while already showing.
                    if (!cm.pageManager.rootPageLimitedNekobaaDropWindow.gameObject.activeSelf)
                    {
                        cm.pageManager.pageLimitedNekobaaDropWindow.Open(() => { dcc.CloseNekobaaDialog(); });
                        dcc.OpenNekobaaDialog();
                    }
                }
                else if (dcc.isEnd)
                {
                    // The stage description dialog is offered once per page start, and only when
                    // the description id is above 0, the mission is the stage's last, and the
                    // description's play count is below 1.
                    if (isDescriptionEnable)
                    {
                        var descriptionId = (int)mpb.ed.GetStageData(mpb.ed.stageId).descriptionId;
                        if (descriptionId > 0 &&
                            mpb.ed.userInfo.selectMissionData.isLastMission &&
                            mpb.ed.userInfo.GetPlayDescriptionCount(descriptionId) < 1)
                        {
                            mpb.sm.tm.OpenDescriptionDialog(descriptionId, null);
                        }
                        
                        isDescriptionEnable = false;
                    }
                    
                    SingleObject<SceneManager>.instance.GetNowSceneCache().battleResultPageManager.dataPageBattleResultGuestReward.okButton.SetActive(true);
                    if (mpb.ed.GetMissionPlayMode() == ExternalData.MissionPlayMode.Solo)
                    {
                        // count is the position of the current mission in the progress dictionary,
                        // counted from 1. It equals the key count when the mission is last or
                        // missing; the next mission button is then grayed out, as it is for pickup
                        // stages. Example: keys 10, 11, 12 with mission 12 give count 3, which
                        // equals 3.
                        var count = 0;
                        var dictionary = mpb.ed.GetSelectStageCategoryProgressList();
                        foreach (var key in dictionary.Keys)
                        {
                            count++;
                            if (key == mpb.ed.missionId)
                            {
                                break;
                            }
                        }

                        var button = SingleObject<SceneManager>.instance.GetNowSceneCache().battleResultPageManager.dataPageBattleResultGuestReward.nextMissionButton.GetComponent<CommonButtonSetting>();
                        if (count == dictionary.Keys.Count ||
                            mpb.ed.GetStageData((GameConfig.StageCategory)mpb.ed.stageTypeIndex, mpb.ed.stageId).subCategory == (int)GameConfig.StageCategoryTag.PICKUP)
                        {
                            button.ChangeGrayOutMode(true);
                        }
                        else
                        {
                            button.ChangeGrayOutMode(false);

                            var nextMissionId = mpb.ed.GetNextMissionId(dictionary, mpb.ed.missionId);
                            if (mpb.ed.IsJudgmentOpenMission(nextMissionId))
                            {
                                // For a next mission that IsJudgmentOpenMission accepts, the
                                // button is also grayed out when that mission's open jewel limited
                                // total is above the player's count for the stage's cluster. The
                                // cluster id is 0 when the startup table is null.
                                var jewelLimitedClusterId = mpb.ed.nm.startUpData.m_jewel_limited_mission_stage == null ? 0 : mpb.ed.nm.GetStageLimitedGemId((uint)mpb.ed.stageId);
                                var nowCount = mpb.ed.getPlayerGemLimitedTotalCount(jewelLimitedClusterId);
                                var missionInfo = mpb.ed.GetMissionInfo(nextMissionId);
                                if (missionInfo != null && missionInfo.openJewelLimitedTotalCount > nowCount)
                                {
                                    button.ChangeGrayOutMode(true);
                                }
                            }
                        }
                        SingleObject<SceneManager>.instance.GetNowSceneCache().battleResultPageManager.dataPageBattleResultGuestReward.nextMissionButton.SetActive(true);
                        SingleObject<SceneManager>.instance.GetNowSceneCache().battleResultPageManager.dataPageBattleResultGuestReward.rematchButton.gameObject.SetActive(true);
                        // A limited mission that can't be challenged keeps the rematch button
                        // visible but grayed out.
                        if (limitedMission != null && !limitedMission.CanChallenge())
                        {
                            SingleObject<SceneManager>.instance.GetNowSceneCache().battleResultPageManager.dataPageBattleResultGuestReward.rematchButton.ChangeGrayOutMode(true);
                        }
                    }
                    else
                    {
                        // Outside solo play, the next mission and rematch buttons are hidden and
                        // only OK shows.
                        SingleObject<SceneManager>.instance.GetNowSceneCache().battleResultPageManager.dataPageBattleResultGuestReward.nextMissionButton.SetActive(false);
                        SingleObject<SceneManager>.instance.GetNowSceneCache().battleResultPageManager.dataPageBattleResultGuestReward.rematchButton.gameObject.SetActive(false);
                    }
                    SingleObject<SceneManager>.instance.GetNowSceneCache().battleResultPageManager.dataPageBattleResultGuestReward.buttonsGrid.Reposition();
                }
            }
            else if (dvc.IsWaitDropComplete())
            {
                // While the drop view waits for drop complete, only the start and first sync steps
                // run; an ended controller then opens the tap.
                if (dcc.isIdle)
                {
                    dcc.StartDropComplete();
                }
                else if(dcc.isSyncDrop0)
                {
                    dcc.NextDropComplete();
                    dvc.StartOpenTap();
                }
                else if (dcc.isEnd)
                {
                    dvc.StartOpenTap();
                }
            }
        }

        /// <summary>
        /// ページ情報の契機を確認する
        /// </summary>
        /// <param name="transitMode">契機情報</param>
        /// <returns></returns>
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            // Which modes turn the page on depends on the play mode; any play mode without a case
            // here returns false.
            switch (mpb.ed.GetMissionPlayMode())
            {
                case ExternalData.MissionPlayMode.Solo:
                case ExternalData.MissionPlayMode.MultiHost:
                    {
                        return TransitMode.BattleResult_GuestReward == transitMode ||
                               TransitMode.BattleResult_PaymentDropCompleteReward == transitMode || 
                               TransitMode.BattleResult_StaminaRecovery == transitMode;
                    }
                case ExternalData.MissionPlayMode.MultiGuest:
                    {
                        return TransitMode.BattleResult_GuestReward == transitMode ||
                               TransitMode.BattleResult_PaymentItem == transitMode || 
                               TransitMode.BattleResult_PaymentItemReward == transitMode;
                    }
            }

            return false;
        }
    }

    #region  SegmentBattleResultMainReward

    [Serializable]
    public class DataPageBattleResultMainReward
    {
        [SerializeField]
        public GameObject okButton;
        [SerializeField]
        public ResultHostDialog resultHostDialog;
    }

    [Serializable]
    public class PageBattleResultMainReward : PageBase
    {
        /// <summary>
        /// Cached lazily; Start clears these caches, so each page start fetches the references
        /// again.
        /// </summary>
        DataPageBattleResultMainReward _reward;
        DataPageBattleResultMainReward reward
        {
            get
            {
                if (_reward == null)
                {
                    _reward = brpm.dataPageBattleResultMainReward;
                }
                return _reward;
            }
        }

        ResultHostDialog _dialog;
        ResultHostDialog dialog
        {
            get
            {
                if (!_dialog)
                {
                    _dialog = reward.resultHostDialog;
                }
                return _dialog;
            }
        }

        CommonPageManager.DataPageCommon _pageCommon;
        CommonPageManager.DataPageCommon pageCommon
        {
            get
            {
                if (_pageCommon == null)
                {
                    _pageCommon = cm.pageManager.dataPageCommon;
                }
                return _pageCommon;
            }
        }
        public bool IsInit = false;

        public PageBattleResultMainReward(ManagerPageBase _mpb, Transform _root)
            : base(_mpb, _root) { }

        public override void Start()
        {
            base.Start();

            // Clearing the caches here makes the properties below read brpm and cm again for this
            // start.
            _pageCommon = null;
            _reward = null;
            dialog.PageStart();

            pageCommon.FooterColliderEnableWithoutUICamera(true);
        }

        public override void End()
        {
            base.End();
            dialog.PageEnd();
            pageCommon.FooterColliderEnableWithoutUICamera(false);
        }

        public override void Update()
        {
            base.Update();

            // footer btn disable
            if (mpb.ed.isNowTutorialPlay)
            {
                // During tutorial play, the footer collider is turned on every frame while the
                // page updates.
                pageCommon.FooterColliderEnable(true);
            }
        }

        /// <summary>
        /// ページ情報の契機を確認する
        /// </summary>
        /// <param name="transitMode">契機情報</param>
        /// <returns></returns>
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            switch (mpb.ed.GetMissionPlayMode())
            {
                case ExternalData.MissionPlayMode.Solo:
                case ExternalData.MissionPlayMode.MultiHost:
                case ExternalData.MissionPlayMode.Tower:
                    {
                        // Solo, host and tower play also stay on for the payment item modes; multi
                        // guest play stays on only for the main reward mode.
                        return TransitMode.BattleResult_MainReward == transitMode ||
                               TransitMode.BattleResult_PaymentItem == transitMode ||
                               TransitMode.BattleResult_PaymentItemReward == transitMode;
                    }
                case ExternalData.MissionPlayMode.MultiGuest:
                    {
                        return TransitMode.BattleResult_MainReward == transitMode;
                    }
            }
            return false;
        }

        /// <summary>
        /// 開く
        /// </summary>
        public void Open()
        {
            // The dialog opens before the transition, so it is ready when the page turns on.
            dialog.Open();
            mpb.sm.TransitTo(TransitMode.BattleResult_MainReward, false, false);
        }
    }
#endregion

#region SegmentPrepare
    /// <summary>
    /// PageBattleResultMainRewardPrepare
    /// </summary>
    public class PageBattleResultMainRewardPrepare : PageBase
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PageBattleResultMainRewardPrepare(ManagerPageBase _mpb, Transform _root)
            : base(_mpb, _root) { }

        /// <summary>
        /// 開始
        /// </summary>
        public override void Start()
        {
            base.Start();
        }

        /// <summary>
        /// 終了
        /// </summary>
        public override void End()
        {
            base.End();
        }

        /// <summary>
        /// 更新
        /// </summary>
        public override void Update()
        {
            base.Update();

            // Runs on the frame the prepare page turns on, so the default start mode leads
            // straight into the main reward.
            if (isOnChanged && isOn)
            {
                brpm.pageBattleResultMainReward.Open();
            }
        }

        /// <summary>
        /// ページ情報の契機を確認する
        /// </summary>
        /// <param name="transitMode">契機情報</param>
        /// <returns></returns>
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.BattleResult_MainRewardPrepare == transitMode;
        }
    }
#endregion

    [Serializable]
    public class PageBattleResultStaminaRecovery : PageBase
    {
        public PageBattleResultStaminaRecovery(ManagerPageBase _mpb, Transform _root)
            : base(_mpb, _root) { }

        public override void Start()
        {
            base.Start();
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();

            // Runs only on the frame the page turns on, so the confirm dialog opens once per
            // entry.
            if (isOnChanged && isOn)
            {
                // 確認ダイアログ
                cm.OpenCustumDialog(
                    CommonManager.CommonDialogType.StaminaRecoveryConfirm, 
                    (closeDialog) =>
                    {
                        // 宝石OKボタン
                        int playerJewel = (int)mpb.ed.getPlayerJewel - 1;
                        // Subtracts one from the player's jewels as an int. A negative result
                        // means no jewels, and the error page is entered without a request.
                        // Example: 0 jewels gives -1.
                        if (playerJewel < 0)
                        {
                            mpb.sm.TransitTo(TransitMode.BattleResult_StaminaRecoveryJewelError, false, false);
                            return;
                        }

                        mpb.nm.Stamina((res) =>
                        {
                            var code = (StatusCode)res.status_code;
                            switch (code)
                            {
                                case StatusCode.OK:
                                    {
                                        // スタミナ回復完了ダイアログ
                                        cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.StaminaRecoveryComplete,
                                            (closeDialogOK) =>
                                            {
                                                // After recovery, the location scene loads in solo
                                                // mission setting mode.
                                                closeDialogOK();
                                                mpb.sm.LoadScene(SceneList.SceneLocation, TransitMode.Location_Top_mission_Solo_Setting, false);
                                            });
                                        break;
                                    }

                                case StatusCode.FullStamina:
                                    {
                                        // 回復できない旨のダイアログ
                                        cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.StaminaRecoveryFull,
                                            (closeDialogOK) =>
                                            {
                                                closeDialogOK();
                                            });
                                        break;
                                    }

                                case StatusCode.Conflict:
                                    {
                                        cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.GameDataUpdate, 
                                            (closeDialogOK) =>
                                            {
                                                // On conflict the boot scene load is started before
                                                // the dialog closes.
                                                mpb.sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
                                                closeDialogOK();
                                            });
                                        break;
                                    }
                            }
                        });

                    },
                    (closeDialog) =>
                    {
                        // NOボタン
                        closeDialog();
                        // No returns to the drop reward page through a scene reload.
                        mpb.sm.LoadScene(SceneList.SceneBattleResult, TransitMode.BattleResult_GuestReward, false);
                    });
            }
        }

        /// <summary>
        /// ページ情報の契機を確認する
        /// </summary>
        /// <param name="transitMode">契機情報</param>
        /// <returns></returns>
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.BattleResult_StaminaRecovery == transitMode;
        }
    }

    [Serializable]
    public class PageBattleResultStaminaRecoveryJewelError : PageBase
    {
        public PageBattleResultStaminaRecoveryJewelError(ManagerPageBase _mpb, Transform _root)
            : base(_mpb, _root) { }

        public override void Start()
        {
            base.Start();
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();

            if (isOnChanged && isOn)
            {
                // After the jewel purchase dialog's callback, the scene reloads in drop reward
                // mode.
                mpb.um.CheckJewellPurchaseDialog(() =>
                {
                    mpb.sm.LoadScene(SceneList.SceneBattleResult, TransitMode.BattleResult_GuestReward, false);
                });
            }
        }

        /// <summary>
        /// ページ情報の契機を確認する
        /// </summary>
        /// <param name="transitMode">契機情報</param>
        /// <returns></returns>
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.BattleResult_StaminaRecoveryJewelError == transitMode;
        }
    }

    #region  SegmentBattleResultTitle

    [Serializable]
    public class DataPageBattleResultTitle
    {
        [SerializeField]
        public GameObject missionSubjectPrefab;
        [SerializeField]
        public Transform missionSubjectParent;
        [SerializeField]
        public MissionSubject missionSubject;

        public void CreateMissionListItemObject(SelectMissionData _selectMissionData)
        {
            // The mission subject is created once and reused on later calls, which only update its
            // data.
            if (missionSubject == null)
            {
                missionSubject = ResourceManager.CreateObject<MissionSubject>(missionSubjectPrefab, missionSubjectParent);
            }

            if (missionSubject != null)
            {
                missionSubject.SetMissionData(_selectMissionData);
            }
        }
    }

    [Serializable]
    public class PageBattleResultTitle : PageBase
    {
        public PageBattleResultTitle(ManagerPageBase _mpb, Transform _root)
            : base(_mpb, _root)
        {
        }

        DataPageBattleResultTitle _dataPageBattleResultTitle
        {
            get
            {
                return brpm.dataPageBattleResultTitle;
            }
        }

        public override void Start()
        {
            base.Start();
            var missionData = mpb.ed.userInfo.selectMissionData;
            brpm.dataPageBattleResultTitle.CreateMissionListItemObject(missionData);
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            // The title stays on through every result mode listed here. It is off for the main
            // reward prepare and stamina recovery modes.
            return transitMode == TransitMode.BattleResult_MainReward ||
                   transitMode == TransitMode.BattleResult_GuestReward ||
                   transitMode == TransitMode.BattleResult_TrialReward||  
                   transitMode == TransitMode.BattleResult_GetCharaExp ||  
                   transitMode == TransitMode.BattleResult_FirstMeeting ||
                   transitMode == TransitMode.BattleResult_PaymentItemReward || // ゲスト報酬から宝石付与紹介ページ経由してタイトルページに戻る
                   transitMode == TransitMode.BattleResult_PaymentItem || // フレンド申請ページから宝石付与ページに戻る
                   transitMode == TransitMode.BattleResult_Friend_RequestConfirm ||
                   transitMode == TransitMode.BattleResult_TowerFirstClearReward ||
                   transitMode == TransitMode.BattleResult_TowerMapReward ||
                   transitMode == TransitMode.BattleResult_TowerRareBossReward || 
                   transitMode == TransitMode.BattleResult_TowerGetCharaExp;
        }
    }

#endregion

    [Serializable]
    public class PageBattleResultTowerFirstClearReward : PageBattleResultTowerMapReward
    {
        /// <summary>
        /// Set once the complete clear dialog check has run, so that the check happens once per
        /// Start.
        /// </summary>
        bool isCheckCompleteClear = false;
        public PageBattleResultTowerFirstClearReward(ManagerPageBase _mpb, Transform _root)
        : base(_mpb, _root) { }

        DataPageBattleResultTowerMapReward dataBattleResultTowerFirstClearReward
        {
            get { return brpm.dataPageBattleResultTowerFirstClearReward; }
        }

        public override void Start()
        {
            base.Start();
            // base.Start fills the map reward list with map_event_info first; this then fills the
            // first clear list with the first clear events.
            dataBattleResultTowerFirstClearReward.scrollList.Initialize(mpb.ed.sroadResultData.map_first_event_info);
            isCheckCompleteClear = false;
        }

        public override void Update()
        {
            base.Update();
            if (isPageIn && !isTweenActive())
            {
                if (isCheckCompleteClear)
                {
                    return;
                }

                // Runs once after the page has slid in. The first mission event with a type above
                // 0 is shown in a payment dialog. The flag is set even when no event qualifies.
                if (mpb.ed.sroadResultData.mission_event_info != null &&
                  mpb.ed.sroadResultData.mission_event_info.Count > 0)
                {
                    var completeRewards = (List<BoxData>) null;
                    foreach (var reward in mpb.ed.sroadResultData.mission_event_info.Values)
                    {
                        if (reward.type > 0)
                        {
                            completeRewards = new List<BoxData>{new BoxData(reward)};
                            break;
                        }
                    }
                    if (completeRewards != null)
                    {
                        cm.OpenPaymentDialog(ExternalData.PaymentItemType.TowerComepleteClear, mpb.ed.GetLanguageData("system_565"), completeRewards, () => {
                            cm.CloseDialog();
                        });
                    }
                }

                isCheckCompleteClear = true;
            }
        }

        /// <summary>
        /// ページ情報の契機を確認する
        /// </summary>
        /// <param name="transitMode">契機情報</param>
        /// <returns></returns>
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.BattleResult_TowerFirstClearReward == transitMode;
        }
    }

    [Serializable]
    public class DataPageBattleResultTowerGetCharaExp
    {
        [SerializeField]
        public GameObject teamItemPrefab;
        [SerializeField]
        public Transform teamGridAnchor;
        [SerializeField]
        public UIGrid teamGrid;
        [HideInInspector]
        public ResultTowerTeamItem[] teamItems = null;
        [SerializeField]
        public UILabel expValueLabel;
        [SerializeField]
        public GameObject nextButton;
    }

    [Serializable]
    public class PageBattleResultTowerGetCharaExp : PageBase
    {
        bool isTeamItemInitialized = false;
        bool isRunningEffect = false;
        bool isEndEffect = false;

        public PageBattleResultTowerGetCharaExp(ManagerPageBase mpb, Transform root)
            : base(mpb, root)
        {
            dataResultGetCharaExp.teamItems = null;
        }

        DataPageBattleResultTowerGetCharaExp dataResultGetCharaExp
        {
            get { return brpm.dataPageBattleResultTowerGetCharaExp; }
        }

        public override void Start()
        {
            base.Start();
            if (dataResultGetCharaExp.teamItems != null)
            {
                return;
            }

            // Always three team items.
            dataResultGetCharaExp.teamItems = new ResultTowerTeamItem[3];
            dataResultGetCharaExp.expValueLabel.text = brpm.totalCharaExp.ToString();
            isRunningEffect = false;
            isEndEffect = false;
            mpb.StartCoroutine(settingCoroutine());
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();

            if (isOnChanged && isOn)
            {
                dataResultGetCharaExp.nextButton.SetActive(false);
            }
            if (isEndEffect)
            {
                return;
            }
            if (isPageIn && !isTweenActive())
            {
                if (isTeamItemInitialized && !isRunningEffect)
                {
                    // allow active
                    if (!StartEffects())
                    {
                        dataResultGetCharaExp.nextButton.SetActive(true);
                    }
                }
            }
            if (isRunningEffect && !dataResultGetCharaExp.nextButton.activeSelf)
            {
                isEndEffect = true;
                for (int i = 0; i < dataResultGetCharaExp.teamItems.Length; i++)
                {
                    if (dataResultGetCharaExp.teamItems[i].IsRunningEffects())
                    {
                        isEndEffect = false;
                        break;
                    }
                }
                if (isEndEffect)
                {
                    dataResultGetCharaExp.nextButton.SetActive(true);
                }
            }
        }

        /// <summary>
        /// ページ情報の契機を確認する
        /// </summary>
        /// <param name="transitMode">契機情報</param>
        /// <returns></returns>
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.BattleResult_TowerGetCharaExp == transitMode;
        }

        /// <summary>
        /// データ設定
        /// </summary>
        IEnumerator settingCoroutine()
        {
            isTeamItemInitialized = false;
            for (int i = 0; i < dataResultGetCharaExp.teamItems.Length; i++)
            {
                dataResultGetCharaExp.teamItems[i] = GameObjectExtension.Instantiate<ResultTowerTeamItem>(
                        dataResultGetCharaExp.teamItemPrefab, dataResultGetCharaExp.teamGridAnchor);
                // Team labels are numbered from 1.
                dataResultGetCharaExp.teamItems[i].teamName.text = SingleObject<ExternalData>.instance.GetLanguageData("comnon_name_477") + " " + (i + 1);
            }
            dataResultGetCharaExp.teamGrid.Reposition();
            yield return null;

            // Each of the three setup passes runs a frame after the previous one, and
            // isTeamItemInitialized is set only after the last pass.
            for (int i = 0; i < dataResultGetCharaExp.teamItems.Length; i++)
            {
                dataResultGetCharaExp.teamItems[i].InitUnitItems();
            }
            yield return null;

            for (int i = 0; i < dataResultGetCharaExp.teamItems.Length; i++)
            {
                dataResultGetCharaExp.teamItems[i].InitIconInUnitItems();
            }
            yield return null;

            for (int i = 0; i < dataResultGetCharaExp.teamItems.Length; i++)
            {
                // The team's index is passed so that each item fills its own team's units.
                dataResultGetCharaExp.teamItems[i].SetUnitIconItems(i);
            }

            isTeamItemInitialized = true;
        }

        /// <summary>
        /// 演出実行
        /// </summary>
        bool StartEffects()
        {
            // ハズレはしかたなく目を瞑る
            for (int i = 0; i < dataResultGetCharaExp.teamItems.Length; i++)
            {
                // Every team is asked to start. The result is true if any team started.
                if (dataResultGetCharaExp.teamItems[i].StartEffects())
                {
                    isRunningEffect = true;
                }
            }

            return isRunningEffect;
        }

        /// <summary>
        /// 演出をスキップする
        /// </summary>
        public void skipEffects()
        {
            // Same rule as the unit experience page: ignored unless running and not ended.
            if (!isRunningEffect || isEndEffect)
            {
                return;
            }

            for (int i = 0; i < dataResultGetCharaExp.teamItems.Length; i++)
            {
                dataResultGetCharaExp.teamItems[i].SkipEffects();
            }
            isRunningEffect = false;
        }
    }

    [Serializable]
    public class DataPageBattleResultTowerMapReward
    {
        [SerializeField]
        public InfiniteScrollMapRewardList scrollList;
    }

    [Serializable]
    public class PageBattleResultTowerMapReward : PageBase
    {
        public PageBattleResultTowerMapReward(ManagerPageBase _mpb, Transform _root)
            : base(_mpb, _root)
        {
        }

        DataPageBattleResultTowerMapReward dataBattleResultTowerMapReward
        {
            get { return brpm.dataPageBattleResultTowerMapReward; }
        }


        public override void Start()
        {
            base.Start();
            dataBattleResultTowerMapReward.scrollList.Initialize(mpb.ed.sroadResultData.map_event_info);
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();
            if (isOnChanged && isOn)
            {
            }
        }

        /// <summary>
        /// ページ情報の契機を確認する
        /// </summary>
        /// <param name="transitMode">契機情報</param>
        /// <returns></returns>
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.BattleResult_TowerMapReward == transitMode;
        }
    }


    [Serializable]
    public class DataPageBattleResultTowerRareBossReward
    {
        [SerializeField]
        public GameObject rareBossRewardItemPrefab;
        [SerializeField]
        public UIGrid rewardGrid;
        [SerializeField]
        public Transform gridAnchor;
        [SerializeField]
        public BoxCollider gridCollider;
        [SerializeField]
        public UIScrollView scrollView;
        [SerializeField]
        public GameObject scrollBar;
        [SerializeField]
        public BoxCollider scrollCollider;
        [SerializeField]
        public BoxCollider scrollBarCollider;
        [HideInInspector]
        public ResultTowerRareBossRewardItem[] rareBossRewardItems;
        [SerializeField]
        public UILabel getRewardTitleLabel;
        [SerializeField]
        public ParticleSystem particlePrefab;
        [SerializeField]
        public GameObject towerRewardObject;
        [SerializeField]
        public UILabel maxHitCountLabel;
        [SerializeField]
        public UILabel rareBossRewardLabel;
        [SerializeField]
        public UILabel clearRewardLabel;
        [SerializeField]
        public UILabel maxHitRewardLabel;
        [SerializeField]
        public ResultTowerRareBossReward clearReward;
        [SerializeField]
        public ResultTowerRareBossReward maxHitReward;
        [SerializeField]
        public GameObject trialRewardObject;
        [SerializeField]
        public UILabel trialRareMapRewardLabel;
        [SerializeField]
        public UILabel trialClearRewardLabel;
        [SerializeField]
        public UILabel trialLuckDropRewardLabel;
        [SerializeField]
        public UILabel trialClearBonusCampaignLabel;
        [SerializeField]
        public UILabel totalCoinLabel;
        [SerializeField]
        public UISprite totalCoinSprite;
        [SerializeField]
        public GameObject coinEffect;
        [SerializeField]
        public GameObject nextButton;
        [SerializeField]
        public ResultTokkouIcon tokkouIcon;
    }

    [Serializable]
    public class PageBattleResultTowerRareBossReward : PageBase
    {
        /// <summary>
        /// isSkip is shared by the scroll wait and the count-ups; skipEffects sets it, and each
        /// count-up or scroll wait that ends clears it. The reward ints are summed in the count-up
        /// order of updateCoroutine.
        /// </summary>
        List<ParticleSystem> particles = null;
        bool isSkip = false;
        float preScrollX;
        Dictionary<string, MapEventInfoData> rareMapRewardData = null;
        GameConfig.PresentItemType rewardType;
        int maxHitCount;
        int rareMapReward;
        int clearReward;
        int maxHitReward;
        int luckDropReward;
        float tokkouClearRewardRate = 0f;
        /// <summary>
        /// ItemInPageCount is the items-per-page count used in the scroll math.
        /// MapRewardScrollDelta is the scroll amount per item. StopScrollDiff is the per-frame
        /// movement below which scrolling counts as stopped.
        /// </summary>
        const int ItemInPageCount = 4; 
        const float MapRewardScrollDelta = 0.88f;
        const float StopScrollDiff = 1f;
        const string CountUpColorFormat = "[FFFF00]+{0}";
        SpecialAttackInputParam maxTokkouValue = default(SpecialAttackInputParam);
        uint sumValue;

        public PageBattleResultTowerRareBossReward(ManagerPageBase _mpb, Transform _root)
            : base(_mpb, _root) { }

        DataPageBattleResultTowerRareBossReward dataTowerRareBossReward
        {
            get { return brpm.dataPageBattleResultTowerRareBossReward; }
        }

        public override void Start()
        {
            base.Start();

            // init
            dataTowerRareBossReward.rareBossRewardItems = new ResultTowerRareBossRewardItem[brpm.rareMapRewardInfo.Count];
            // Labels, effects, both reward groups and next are reset each start. The item array
            // was sized just above from rareMapRewardInfo's Count.
            dataTowerRareBossReward.totalCoinLabel.text = "0";
            dataTowerRareBossReward.coinEffect.SetActive(false);
            dataTowerRareBossReward.towerRewardObject.SetActive(false);
            dataTowerRareBossReward.trialRewardObject.SetActive(false);
            dataTowerRareBossReward.nextButton.SetActive(false);
            particles = new List<ParticleSystem>();
            isSkip = false;

            // The page serves tower and trial results. transitParam.to picks the data source, the
            // gem type counted, the label group shown and the precomputed rewards. Any other mode
            // sets none of these values.
            switch ((TransitMode)(int)mpb.ed.transitParam.to)
            {
                case TransitMode.BattleResult_TowerRareBossReward:
                    rareMapRewardData = mpb.ed.sroadResultData.rare_map_event_info;
                    rewardType = GameConfig.PresentItemType.Gem;
                    dataTowerRareBossReward.towerRewardObject.SetActive(true);
                    dataTowerRareBossReward.maxHitCountLabel.text = "0";
                    dataTowerRareBossReward.rareBossRewardLabel.text = "0";
                    dataTowerRareBossReward.clearRewardLabel.text = "0";
                    dataTowerRareBossReward.maxHitRewardLabel.text = "0";
                    // Clear and max hit rewards are enabled only when the tower result type is
                    // Clear.
                    dataTowerRareBossReward.clearReward.SetEnabled(mpb.ed.towerResultType == ExternalData.TowerResultType.Clear);
                    dataTowerRareBossReward.maxHitReward.SetEnabled(mpb.ed.towerResultType == ExternalData.TowerResultType.Clear);
                    dataTowerRareBossReward.getRewardTitleLabel.text = mpb.ed.GetLanguageData("common_name_569");
                    dataTowerRareBossReward.totalCoinSprite.spriteName = GameConfig.GetPresentItemIconName(rewardType);
                    maxHitCount = mpb.ed.sroadResultData.maxHit;
                    rareMapReward = 0;
                    clearReward = ExternalData.getRewardValue(mpb.ed.sroadResultData.mission_bonus_event_info, rewardType);
                    maxHitReward = ExternalData.getRewardValue(mpb.ed.sroadResultData.hit_bonus_event_info, rewardType);
                    break;
                case TransitMode.BattleResult_TrialReward:
                    rareMapRewardData = mpb.ed.missionResultData.rare_map_event_info;
                    rewardType = GameConfig.PresentItemType.Gem_Rare;
                    dataTowerRareBossReward.trialRewardObject.SetActive(true);
                    dataTowerRareBossReward.trialRareMapRewardLabel.text = "0";
                    dataTowerRareBossReward.trialClearRewardLabel.text = "0";
                    dataTowerRareBossReward.trialLuckDropRewardLabel.text = "0";
                    dataTowerRareBossReward.getRewardTitleLabel.text = mpb.ed.GetLanguageData("system_778");
                    dataTowerRareBossReward.totalCoinSprite.spriteName = GameConfig.GetPresentItemIconName(rewardType);
                    rareMapReward = 0;
                    clearReward = ExternalData.getRewardValue(mpb.ed.missionResultData.mission_bonus_event_info, rewardType);
                    var dropCompleteEventData = DropCompleteController.GetCurrentDropLuckRewards();
                    // The luck drop reward is 0 when there is no current drop luck reward.
                    luckDropReward = (int)(dropCompleteEventData == null ? 0 : dropCompleteEventData.boxData.num);
                    float campaign = 0f;
                    // The campaign label's parent is shown only when the stage has a trial coin
                    // campaign, and the campaign value is formatted into it.
                    if (mpb.ed.GetMissionCampaigns((uint)mpb.ed.stageId).TryGetValue(GameConfig.MissionCampaignType.TrialCoinCampaign, out campaign))
                    {
                        dataTowerRareBossReward.trialClearBonusCampaignLabel.transform.parent.gameObject.SetActive(true);
                        dataTowerRareBossReward.trialClearBonusCampaignLabel.text = string.Format(mpb.ed.GetLanguageData("campaign_30"), campaign);
                    }
                    else
                    {
                        dataTowerRareBossReward.trialClearBonusCampaignLabel.transform.parent.gameObject.SetActive(false);
                    }
                    break;
            }

            mpb.StartCoroutine(updateCoroutine());
        }

        public override void End()
        {
            // Destroys the particles spawned by count-ups and drops the list, so the next Start
            // begins with a fresh one.
            if (particles != null)
            {
                for (int i = 0; i < particles.Count; i++)
                {
                    if (particles[i] != null)
                    {
                        GameObject.Destroy(particles[i].gameObject);
                        particles[i] = null;
                    }
                }
                particles = null;
            }

            base.End();
        }

        public override void Update()
        {
            base.Update();

            if (isOnChanged && isOn)
            {
            }
        }

        /// <summary>
        /// ページ情報の契機を確認する
        /// </summary>
        /// <param name="transitMode">契機情報</param>
        /// <returns></returns>
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return
                TransitMode.BattleResult_TowerRareBossReward == transitMode ||
                TransitMode.BattleResult_TrialReward == transitMode;
        }

        IEnumerator updateCoroutine()
        {
            // Builds one item per rare map entry over two frames, fills the items and saves user
            // info. After the page slides in, it scrolls to the first active item, waits until the
            // scroll stops, counts up each reward in turn, and then shows the total and next.
            for (int i = 0; i < dataTowerRareBossReward.rareBossRewardItems.Length; i++)
            {
                dataTowerRareBossReward.rareBossRewardItems[i] = GameObjectExtension.Instantiate<ResultTowerRareBossRewardItem>(
                    dataTowerRareBossReward.rareBossRewardItemPrefab, dataTowerRareBossReward.gridAnchor);
            }
            dataTowerRareBossReward.rewardGrid.Reposition();
            yield return null;

            for (int i = 0; i < dataTowerRareBossReward.rareBossRewardItems.Length; i++)
            {
                dataTowerRareBossReward.rareBossRewardItems[i].Initialize();
            }
            yield return null;

            var itemIndex = 0;
            foreach (var mapInfo in brpm.rareMapRewardInfo)
            {
                // setRewardItem also adds to rareMapReward, so this loop must finish before the
                // count-up reads that value.
                setRewardItem(itemIndex, mapInfo.Key, mapInfo.Value);
                itemIndex++;
            }
            // Saved after every item has run GetTowerNekobaaPoint.
            mpb.ed.userInfo.Save(ExternalData.UserInfo.Category.User);

            dataTowerRareBossReward.scrollView.ResetPosition();
            // The grid collider spans every item. The scroll colliders stay off until the
            // automatic scroll has stopped.
            var gridWidth = dataTowerRareBossReward.rewardGrid.cellWidth * dataTowerRareBossReward.rareBossRewardItems.Length;
            dataTowerRareBossReward.gridCollider.size = new Vector3(gridWidth, dataTowerRareBossReward.rewardGrid.cellHeight);
            dataTowerRareBossReward.scrollCollider.enabled = false;
            dataTowerRareBossReward.scrollBarCollider.enabled = false;
            yield return null;

            // Checks every 0.2 seconds until the page has slid in and no tween is active.
            while (!isPageIn || isTweenActive())
            {
                yield return new WaitForSeconds(0.2f);
            }

            // Scrolling to the item with the next state
            for (var i = 0; i < dataTowerRareBossReward.rareBossRewardItems.Length; i++)
            {
                if (dataTowerRareBossReward.rareBossRewardItems[i].isActive)
                {
                    // Only a first active item at index 4 or later scrolls, and the position is
                    // capped so the last page stays full. Example: 10 items with the first active
                    // at 8 give min(8, 6) = 6 and a scroll of 5.28; active at 5 gives 4.4.
                    if (i >= ItemInPageCount)
                    {
                        var position = i <= dataTowerRareBossReward.rareBossRewardItems.Length - ItemInPageCount ?
                            i :
                            dataTowerRareBossReward.rareBossRewardItems.Length - ItemInPageCount;
                        dataTowerRareBossReward.scrollView.Scroll(MapRewardScrollDelta * position);
                    }
                    break;
                }
            }
            // Starting one unit away forces at least one frame of waiting, because the first check
            // finds a difference of exactly 1, which isn't below 1.
            preScrollX = dataTowerRareBossReward.scrollView.transform.localPosition.x + StopScrollDiff;
            while (!isScrollEnd(dataTowerRareBossReward.scrollView.transform.localPosition.x, ref preScrollX) && !isSkip)
            {
                yield return null;
            }
            // isSkip is cleared here, so a press during the scroll doesn't also skip the first
            // count-up.
            isSkip = false;
            dataTowerRareBossReward.scrollCollider.enabled = true;
            dataTowerRareBossReward.scrollBarCollider.enabled = true;
            yield return null;

            var nowValue = 0;
            var totalValue = 0;
            var endlValue = 0;
            switch ((TransitMode)(int)mpb.ed.transitParam.to)
            {
                case TransitMode.BattleResult_TowerRareBossReward:
                    // GetTokkouValue turns the summed rewards into sumValue and a rate. sumValue
                    // is the final total; the icon shows only when the rate is valid.
                    mpb.ed.GetTokkouValue(mpb.ed.sroadResultData.tokkouNekobaaCoinCorrection, (uint)(rareMapReward + clearReward + maxHitReward), out sumValue, out tokkouClearRewardRate);
                    endlValue = (int)sumValue;

                    if (mpb.ed.IsValidTokkouValue(tokkouClearRewardRate))
                    {
                        dataTowerRareBossReward.tokkouIcon.gameObject.SetActive(true);
                        dataTowerRareBossReward.tokkouIcon.SetTokkouValue(tokkouClearRewardRate);
                    }
                    else
                    {
                        dataTowerRareBossReward.tokkouIcon.gameObject.SetActive(false);
                    }

                    dataTowerRareBossReward.coinEffect.SetActive(endlValue > 0);
                    // The hit count is shown plain and doesn't move the coin total. The rare map
                    // reward moves the total but is shown plain. Clear and max hit rewards use the
                    // colored plus format. Each loop yields a frame until its count-up returns
                    // true.
                    while (!countUpLabel(ref nowValue, maxHitCount, ref totalValue, dataTowerRareBossReward.maxHitCountLabel, false, false))
                    {
                        yield return null;
                    }
                    while (!countUpLabel(ref nowValue, rareMapReward, ref totalValue, dataTowerRareBossReward.rareBossRewardLabel, false))
                    {
                        yield return null;
                    }
                    while (!countUpLabel(ref nowValue, clearReward, ref totalValue, dataTowerRareBossReward.clearRewardLabel))
                    {
                        yield return null;
                    }
                    while (!countUpLabel(ref nowValue, maxHitReward, ref totalValue, dataTowerRareBossReward.maxHitRewardLabel))
                    {
                        yield return null;
                    }
                    break;
                case TransitMode.BattleResult_TrialReward:
                    // Same steps for a trial result, with the luck drop reward in place of the hit
                    // count and max hit reward.
                    mpb.ed.GetTokkouValue(mpb.ed.missionResultData.tokkouTrialCoinCorrection, (uint)(rareMapReward + clearReward + luckDropReward), out sumValue, out tokkouClearRewardRate);
                    endlValue = (int)sumValue;

                    if (mpb.ed.IsValidTokkouValue(tokkouClearRewardRate))
                    {
                        dataTowerRareBossReward.tokkouIcon.gameObject.SetActive(true);
                        dataTowerRareBossReward.tokkouIcon.SetTokkouValue(tokkouClearRewardRate);
                    }
                    else
                    {
                        dataTowerRareBossReward.tokkouIcon.gameObject.SetActive(false);
                    }

                    dataTowerRareBossReward.coinEffect.SetActive(endlValue > 0);
                    while (!countUpLabel(ref nowValue, rareMapReward, ref totalValue, dataTowerRareBossReward.trialRareMapRewardLabel, false))
                    {
                        yield return null;
                    }
                    while (!countUpLabel(ref nowValue, clearReward, ref totalValue, dataTowerRareBossReward.trialClearRewardLabel))
                    {
                        yield return null;
                    }
                    while (!countUpLabel(ref nowValue, luckDropReward, ref totalValue, dataTowerRareBossReward.trialLuckDropRewardLabel))
                    {
                        yield return null;
                    }
                    break;
            }
            // The running total is replaced by the corrected sum, which can differ from the plain
            // sum once the correction applies.
            dataTowerRareBossReward.totalCoinLabel.text = endlValue.ToString();
            dataTowerRareBossReward.nextButton.SetActive(true);
        }

        void setRewardItem(int index, int mapNo, BattleResultPageManager.RareMapRewardInfo rewardInfo) 
        {
            // Sets the item's state from its map number and event.
            dataTowerRareBossReward.rareBossRewardItems[index].SetState(mapNo, rewardInfo.eventInfoData);

            // reward count
            var rareMap = getRareBossReward(mapNo);
            // getRareBossReward returns -1 when nothing matches, so only a positive amount is
            // added and makes the item active.
            if (rareMap > 0)
            {
                rareMapReward += rareMap;
            }

            dataTowerRareBossReward.rareBossRewardItems[index].SetActive(rareMap > 0);

            if(rareMap > 0)
            {
                // GetTowerNekobaaPoint is called only for a positive reward. The stamp afterwards
                // shows what IsGetTowerNekobaaPoint reports for that mission and map.
                mpb.ed.userInfo.GetTowerNekobaaPoint(rewardInfo.missionId, rewardInfo.mapId);
            }

            // stamp data
            dataTowerRareBossReward.rareBossRewardItems[index].SetStamp(mpb.ed.userInfo.IsGetTowerNekobaaPoint(rewardInfo.missionId, rewardInfo.mapId));
        }

        /// <summary>
        /// Compares each event's map_id with the map number and returns the amount of the first
        /// entry matching rewardType. Returns -1 when no map or entry matches.
        /// </summary>
        int getRareBossReward(int mapNo)
        {
            // find map index
            foreach (var rewardMapEventInfo in rareMapRewardData.Values)
            {
                if (rewardMapEventInfo.map_id == mapNo)
                {
                    // get reward count
                    foreach (var eventInfo in rewardMapEventInfo.info.Values)
                    {
                        if (eventInfo.type == (uint)rewardType)
                        {
                            return (int)eventInfo.num;
                        }
                    }
                }
            }

            return -1;
        }

        bool isScrollEnd(float now, ref float pre)
        {
            // The scroll counts as stopped when it moved less than StopScrollDiff since the
            // previous frame; otherwise the current position becomes the new previous one.
            if (Mathf.Abs(now - pre) < StopScrollDiff)
            {
                return true;
            }

            pre = now;
            return false;
        }

        bool countUpLabel(ref int now, int to, ref int total, UILabel nowLabel, bool isFormat = true, bool isUpdateTotal = true)
        {
            // Counts always start from 0. The format is dropped when isFormat is false or the
            // target is 0, and the total label is passed only when isUpdateTotal is set. The start
            // callback spawns a particle at the label. The end callback clears isSkip, so one skip
            // press finishes only the count-up that is running.
            var result = BattleResultPageManager.countUpRewardLabel(isSkip, 0, ref now, to, ref total, 
                (!isFormat || to == 0) ? string.Empty : CountUpColorFormat, nowLabel, (!isUpdateTotal) ? null : dataTowerRareBossReward.totalCoinLabel, false,
                () => {
                    // play effect
                    particles.Add(GameObject.Instantiate(dataTowerRareBossReward.particlePrefab));
                    particles[particles.Count - 1].transform.position = nowLabel.transform.position;
                },
                () => {
                    isSkip = false;
                });
            
            if (result)
            {
                // now is reset so the next reward's count-up starts from 0; total keeps adding
                // across rewards.
                now = 0;
            }

            return result;
        }

        public void skipEffects()
        {
            // Read by the scroll wait and the count-ups in updateCoroutine.
            isSkip = true;
        }
    }
}
