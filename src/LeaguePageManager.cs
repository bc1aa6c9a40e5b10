/*
 * Runs the league screens for changing team positions, the friend battle record list, friend
 * request confirmation, the past world ranking, a screen mask and real-time matchmaking, each as a
 * page nested in the league manager. The page base drives every page through Start, Update and
 * End, and isOnTransitMode decides in which transit modes a page is on. Pages share state through
 * the external data on the manager (`mpb.ed`), for example the friend list type, the selected win
 * and loss counts and the matched flag. The matching page polls the multiplayer manager every
 * frame and moves from lobby, to matched, to starting battle. Other pages reach it through the
 * scene cache's league manager to reopen or reset the record matching list.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.MultiplayCode;
using Net;
using UnityEngine;

public partial class LeaguePageManager : ManagerPageBase {
  public partial class PageLeagueChangeTeamPosition : PageBase {
    public PageLeagueChangeTeamPosition(ManagerPageBase mpb, Transform root) : base(mpb, root) {}

    /// <summary>
    /// Reads the view references from the outer league manager, so every page of this type works on
    /// the same scene objects.
    /// </summary>
    private DataPageLeagueBrigadeTeam dataPageLeagueBrigadeTeam {
      get { return lgpm.dataPageLeagueBrigadeTeam; }
    }

    /// <summary>
    /// The change-position mask is switched on here and off again in End, so it stays visible only
    /// while this page is running.
    /// </summary>
    public override void Start() {
      base.Start();
      dataPageLeagueBrigadeTeam.SetChangePositionMask(true);
    }

    public override void End() {
      base.End();
      dataPageLeagueBrigadeTeam.SetChangePositionMask(false);
    }

    public override void Update() {
      base.Update();
    }

    /// <summary>
    /// Both the normal and the locked change-position modes keep this page on.
    /// </summary>
    public override bool isOnTransitMode(TransitMode transitMode) {
      return transitMode == TransitMode.League_ChangeTeamPosition || TransitMode.League_ChangeTeamPositionLocked == transitMode;
    }
  }

  /// <summary>
  /// Holds inspector-assigned view references for the friend battle record list. The page reads
  /// them through a property that forwards to the outer manager.
  /// </summary>
  [Serializable]
  public class DataPageLeagueFriendBattleMatchingRecord {
    public InfiniteScrollLeagueFriendBattleMatchingRecordList scrollList;
    public UILabel battleCountLabel;
    public UILabel winCountLabel;
    public UILabel loseCountLabel;
    public CommonButtonSetting recordSeasonButton;
    public GameObject nonPeriodicRoot;
  }

  [Serializable]
  public class PageLeagueFriendBattleRecordMatching : PageLeagueScrollBase {
    public PageLeagueFriendBattleRecordMatching(ManagerPageBase mpb, Transform root) : base(mpb, root) {}

    private DataPageLeagueFriendBattleMatchingRecord dataPageLeagueFriendBattleMatchingRecord {
      get { return lgpm.dataPageLeagueFriendBattleMatchingRecord; }
    }

    /// <summary>
    /// Sets the friend list type before the friend list request. Only a failed status is handled
    /// here: a network conflict dialog, and on confirm a reload of the boot scene.
    /// </summary>
    public override void Start() {
      base.Start();
      mpb.ed.friendListType = ExternalData.FriendListType.LeagueRecordMatching;
      SingleObject<NetworkManager>.instance.FriendList(res => {
          if (res.status_code != (int)StatusCode.OK) {
            /* Error Dialog Open */
            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict, dialogYes => {
                dialogYes();
                // Goes back to the boot scene's top mode, the recovery path used for every
                // unexpected network status in this file.
                SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top, false, false, null);

              });
            return;
          }
        });
    }

    /// <summary>
    /// The page also stays on under the team detail of a friend list entry and under the friend
    /// request confirm overlay, so the list stays behind those screens.
    /// </summary>
    public override bool isOnTransitMode(TransitMode transitMode) {
      return TransitMode.League_FriendBattleRecordMatching == transitMode || 
        TransitMode.League_TeamDetailFriendListFriendBattle == transitMode || 
        TransitMode.League_FriendRequestConfirm == transitMode;
    }

    /// <summary>
    /// Fills the scroll list from external data and writes the totals. The battle count adds draws
    /// even though only wins and losses get their own labels: 5 wins, 3 losses and 2 draws show as
    /// 10 battles.
    /// </summary>
    protected override void SetPage() {
      mpb.ed.friendListType = ExternalData.FriendListType.LeagueRecordMatching;
      dataPageLeagueFriendBattleMatchingRecord.scrollList.Initialize(mpb.ed.leagueFriendBattleRecordMatchingInfos);
      var winCount = mpb.ed.selectedLeagueFriendBattleWinCount;
      var loseCount = mpb.ed.selectedLeagueFriendBattleLoseCount;
      var drawCount = mpb.ed.selectedLeagueFriendBattleDrawCount;
      var battleCount = winCount + loseCount + drawCount;
      dataPageLeagueFriendBattleMatchingRecord.battleCountLabel.text = battleCount.ToString();
      dataPageLeagueFriendBattleMatchingRecord.winCountLabel.text = winCount.ToString();
      dataPageLeagueFriendBattleMatchingRecord.loseCountLabel.text = loseCount.ToString();
      // The empty-state object is shown only when there are no record entries.
      dataPageLeagueFriendBattleMatchingRecord.nonPeriodicRoot.SetActive(mpb.ed.leagueFriendBattleRecordMatchingInfos.Count == 0);
      lgpm.pageLeagueRecordHeader.SetLeagueRecordHeader(TransitMode.League_FriendBattleRecordMatching);
    }

    /// <summary>
    /// Sets the list type back to record matching before refreshing, because the friend request
    /// dialogs switch it to Request.
    /// </summary>
    public void UpdateScrollList() {
      mpb.ed.friendListType = ExternalData.FriendListType.LeagueRecordMatching;
      dataPageLeagueFriendBattleMatchingRecord.scrollList.UpdateList();
    }
  }

  [Serializable]
  public class PageLeagueFriendRequestConfirm : PageBase {
    public PageLeagueFriendRequestConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root) {}
    
    /// <summary>
    /// True shows the send-request dialog, false shows the cancel-request dialog.
    /// </summary>
    private bool isOK;
    /// <summary>
    /// Set only by Open, and read in Update, so Open must run before the page turns on.
    /// </summary>
    private FriendListItem friendListItem;

    public override void Start() {
      base.Start();
    }

    public override void Update() {
      base.Update();

      // isOnChanged together with isOn makes the dialog open once per entry into the page rather
      // than every frame.
      if (isOnChanged && isOn) {
        Net.FriendData friend = friendListItem.friendData;
        var messageDefault = mpb.ed.GetLanguageData("system_458");
        // Puts the player's name into the localized template to build the dialog message.
        var message        = string.Format(messageDefault, friend.player_name);
        FriendListItem.ResultFriendRequest resultFriendRequest = friendListItem.resultFriendRequest;
        if (isOK)
        {
          // The first callback runs on confirm and sends the request; the second runs on decline
          // and returns to the record matching page.
          cm.OpenCommonFriendDialog(friend, mpb.ed.GetLanguageData("system_134"), message, mpb.ed.GetLanguageData("ui_other_0053"), mpb.ed.GetLanguageData("ui_other_0052"), friendDialogClose => {
              List<UInt64> idList = new List<ulong>();
              idList.Add(friend.player_id);

              if (friendDialogClose != null) friendDialogClose();

              // Sends the friend request by player id and handles each status the server can
              // return.
              mpb.ed.nm.Request(
                friend.player_id,
                (res) => {
                    var status_code = (StatusCode)res.status_code;
                    switch (status_code)
                    {
                    case StatusCode.OK:
                      if (status_code == StatusCode.OK) {
                        // Grays out the entry's request button so the same player is not asked
                        // again from this list.
                        resultFriendRequest.CbsResultFriendRequestButton.ChangeGrayOutMode(true);

                        cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendRequestApply, closeDialog => {
                            closeDialog();
                            mpb.ed.friendListType = ExternalData.FriendListType.Request;

                            // The record matching list is reset only when the transit parameter
                            // names the friend scene.
                            if (mpb.ed.transitParam.scene == SceneList.SceneFriend.ToStringFromEnum()) {
                              mpb.sm.GetNowSceneCache().leaguePageManager.ResetLeagueRecordMatching();
                            }

                          },
                          friend.player_name
                          );

                      }
                      break;

                    // Both this status and the already-friend status gray out the button. The
                    // full-list statuses below leave it enabled and only show their dialog.
                    case StatusCode.AlreadyFriendRequest:
                      resultFriendRequest.CbsResultFriendRequestButton.ChangeGrayOutMode(true);

                      // CloseConfirmDialog closes the dialog, switches to the Request list type
                      // and resets the record matching page.
                      cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendAlreadyRequest, closeDialog => CloseConfirmDialog(closeDialog), string.Empty);
                      break;

                    case StatusCode.AlreadyFriend:
                      resultFriendRequest.CbsResultFriendRequestButton.ChangeGrayOutMode(true);

                      cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendAlready, closeDialog => CloseConfirmDialog(closeDialog), string.Empty);
                      break;

                    case StatusCode.FullMyFriendList:
                      cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullMyFriendList, closeDialog => CloseConfirmDialog(closeDialog), string.Empty);
                      break;

                    case StatusCode.FullMyFriendRequestList:
                      cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullMyFriendRequestList, closeDialog => CloseConfirmDialog(closeDialog), string.Empty);
                      break;

                    case StatusCode.FullPartnerFriendList:
                      cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullPartnerFriendList, closeDialog => CloseConfirmDialog(closeDialog), string.Empty);
                      break;

                    case StatusCode.FullPartnerFriendAcceptList:
                      cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullPartnerFriendRequestList, closeDialog => CloseConfirmDialog(closeDialog), string.Empty);
                      break;

                    // Any other status is treated as a network conflict and sends the player back
                    // to the boot scene.
                    default:
                      /* Error Dialog Open */
                      cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict, dialogYes => {
                          dialogYes();
                          SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top, false, false, null);

                        });
                      break;
                    }
                }
              );
            }, friendDialogClose => {
              // The decline path closes the friend dialog and reopens the record matching page
              // without any network call.
              if (friendDialogClose != null) friendDialogClose();

              mpb.sm.GetNowSceneCache().leaguePageManager.OpenLeagueRecordMatching();
            }, false);
        }
        else
        {
          // The cancel path uses a different title and message, then calls Cancel with a
          // one-element id array.
          cm.OpenCommonFriendDialog(friend, mpb.ed.GetLanguageData("ui_friend_0014"), mpb.ed.GetLanguageData("system_56"), mpb.ed.GetLanguageData("ui_other_0053"), mpb.ed.GetLanguageData("ui_other_0052"), friendDialogClose => {
              List<UInt64> idList = new List<ulong>();
              idList.Add(friend.player_id);

              if (friendDialogClose != null) friendDialogClose();

              mpb.ed.nm.Cancel(1, idList.ToArray(), res => {
                  switch ((StatusCode)res.status_code) {
                  // Both a successful cancel and the already-friend status reset the record
                  // matching list after the dialog closes; they differ only in the dialog type
                  // shown.
                  case StatusCode.OK:
                    cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendRequestCancel, closeDialog => {
                        closeDialog();
                        mpb.ed.friendListType = ExternalData.FriendListType.Request;

                        mpb.sm.GetNowSceneCache().leaguePageManager.ResetLeagueRecordMatching();
                      });
                    break;

                  case StatusCode.AlreadyFriend:
                    cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.Friend_Irreversible, closeDialog => {
                        closeDialog();
                        mpb.ed.friendListType = ExternalData.FriendListType.Request;

                        mpb.sm.GetNowSceneCache().leaguePageManager.ResetLeagueRecordMatching();
                      });
                    break;

                  default:
                    /* Error Dialog Open */
                    cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict, dialogYes => {
                        dialogYes();
                        SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top, false, false, null);

                      });
                    break;
                  }
                }
              );
            }, friendDialogClose => {
              if (friendDialogClose != null) friendDialogClose();

              mpb.sm.GetNowSceneCache().leaguePageManager.OpenLeagueRecordMatching();
            }, false
            );
          
        }        
      }
    }

    /// <summary>
    /// Shared close handler for the status dialogs: closes the dialog, switches the list type to
    /// Request and resets the record matching page.
    /// </summary>
    private void CloseConfirmDialog(Action closeDialog) {
      closeDialog();
      mpb.ed.friendListType = ExternalData.FriendListType.Request;

      mpb.sm.GetNowSceneCache().leaguePageManager.ResetLeagueRecordMatching();
    }

    public override bool isOnTransitMode(TransitMode transitMode) {
      return TransitMode.League_FriendRequestConfirm == transitMode;
    }

    /// <summary>
    /// Entry point from a list item. The fields must be set before TransitTo, because Update reads
    /// them on the frame the page turns on.
    /// </summary>
    public void Open(FriendListItem friendListItem, bool isOK) {
      this.isOK = isOK;
      this.friendListItem = friendListItem;
      mpb.sm.TransitTo(TransitMode.League_FriendRequestConfirm, false, false);
    }
  }

  [Serializable]
  public class DataPageLeagueGeneralPastRecord {
    public InfiniteScrollLeagueRankingList scrollList;
    public UILabel rankingLabel;
    public Transform rankingHeader;
    public Transform scrollContents;
    public EndlessScroller scroller;
    public UIPanel panel;
  }

  [Serializable]
  public class PageLeagueGeneralPastRecord : PageLeagueScrollBase {
    public PageLeagueGeneralPastRecord(ManagerPageBase mpb, Transform root) : base(mpb, root) {}

    private DataPageLeagueGeneralPastRecord dataPageLeagueGeneralPastRecord {
      get { return lgpm.dataPageLeagueGeneralPastRecord; }
    }

    /// <summary>
    /// The last transit mode seen. Each frame it is compared with the scene manager's target to
    /// detect a change.
    /// </summary>
    private TransitMode transitMode;
    /// <summary>
    /// Chosen in Update from the transit mode, and used by SetPage to pick which ranking list to
    /// load.
    /// </summary>
    private ExternalData.LeagueRankingType rankingType;
    private List<ExternalData.LeagueRankingInfo> rankingInfos = new List<ExternalData.LeagueRankingInfo>();

    public override void Update() {
      base.Update();

      // Read before the cached mode is overwritten, so both the old mode and the new mode can be
      // tested.
      var sm_transitMode = (TransitMode)(int)mpb.sm.nowScene.to;
      if (mpb.sm.nowScene.to != (uint)transitMode) {
        // Uses the old cached mode: true when this page was already on before the change.
        var isBeforePage = isOnTransitMode(transitMode);
        // True only when neither the old nor the new mode is a team detail mode. Going from the
        // past record page into team detail gives false on the new mode, and coming back gives
        // false on the old mode, so the list keeps its position and contents both ways.
        var isTeamDetail = !IsTeamDetail(transitMode) && !IsTeamDetail(sm_transitMode);

        transitMode = (TransitMode)(int)mpb.sm.nowScene.to;
        if (isOn) {
          switch (transitMode) {
          case TransitMode.League_GeneralPastRecord:
            // Only the general past record mode sets the ranking type and header label; the team
            // detail mode keeps the values from before.
            rankingType = ExternalData.LeagueRankingType.WorldPastLog;
            dataPageLeagueGeneralPastRecord.rankingLabel.text = mpb.ed.getMyPastRRankingTotalText;
            break;
          }

          // The scroll position is reset before ReopenPage or ResetPage, so either path starts
          // from the top of the list.
          if (isTeamDetail) {
            dataPageLeagueGeneralPastRecord.scrollList.ResetScrollPosition();
            if (isBeforePage) {
              ReopenPage();
            } else {
              ResetPage();
            }
          }
        }
      }
    }

    public override bool isOnTransitMode(TransitMode transitMode) {
      return transitMode == TransitMode.League_GeneralPastRecord || TransitMode.League_TeamDetailPastRankingWorldTotal == transitMode;
    }

    protected override void SetPage() {
      switch(transitMode) {
      case TransitMode.League_GeneralPastRecord:
        // Fixed layout for the past record mode. The header sits at y 320, the contents at y 219,
        // and the panel clip is centered at y -40 with a size of 750 by 760. The scroller window
        // height is set to the same 760.
        dataPageLeagueGeneralPastRecord.rankingHeader.localPosition = new Vector2(dataPageLeagueGeneralPastRecord.rankingHeader.localPosition.x, 320f);
        dataPageLeagueGeneralPastRecord.scrollContents.localPosition = new Vector2(dataPageLeagueGeneralPastRecord.scrollContents.localPosition.x, 219f);
        dataPageLeagueGeneralPastRecord.panel.baseClipRegion = new Vector4(0f, -40f, 750f, 760f);
        dataPageLeagueGeneralPastRecord.scroller.windowHeight = 760f;
        break;
      }

      List<ExternalData.LeagueRankingInfo> leagueRankingInfos = new List<ExternalData.LeagueRankingInfo>();
      // Loads the list for the ranking type chosen in Update. The empty list made on the line
      // above is replaced here.
      leagueRankingInfos = mpb.ed.GetLeagueRankingInfos(rankingType);

      dataPageLeagueGeneralPastRecord.scrollList.Initialize(leagueRankingInfos);
    }

    /// <summary>
    /// Only the past world ranking team detail counts as team detail for this page.
    /// </summary>
    private bool IsTeamDetail(TransitMode transitMode) {
      switch(transitMode) {
      case TransitMode.League_TeamDetailPastRankingWorldTotal:
        return true;
      }

      return false;
    }
  }

  [Serializable]
  public class DataPageLeagueMask {
    public GameObject maskRoot;
  }

  [Serializable]
  public class PageLeagueMask : PageBase {
    public PageLeagueMask(ManagerPageBase mpb, Transform root) : base(mpb, root) {}

    private DataPageLeagueMask dataPageLeagueMask {
      get { return lgpm.dataPageLeagueMask; }
    }

    public override void Update() {
      base.Update();
      // On entry, top and brigade team modes hide the mask and every other mode shows it.
      if (isOnChanged && isOn) {
        var transit_mode = (TransitMode)(int)mpb.sm.nowScene.to;
        switch (transit_mode) {
        case TransitMode.League_Top:
        case TransitMode.League_TopNotAchieved:
        case TransitMode.League_TopNotAchievedDescription:
        case TransitMode.League_TopAchievementBeginner:
        case TransitMode.League_TopLocked:
        case TransitMode.League_TopUnlock:
        case TransitMode.League_BrigadeTeam:
        case TransitMode.League_BrigadeTeamLocked:
          dataPageLeagueMask.maskRoot.SetActive(false);
          break;
        default:
          dataPageLeagueMask.maskRoot.SetActive(true);
          break;
        }
      }
    }

    /// <summary>
    /// Top and brigade team modes turn this page on only while the manager's battle start effect
    /// flag is set. The listed team detail modes turn it on unconditionally.
    /// </summary>
    public override bool isOnTransitMode(TransitMode transitMode) {
      return (transitMode == TransitMode.League_Top && mpb.leaguePageManager.isStartBattleEffect) ||
             (transitMode == TransitMode.League_TopLocked && mpb.leaguePageManager.isStartBattleEffect) ||
             (transitMode == TransitMode.League_TopUnlock && mpb.leaguePageManager.isStartBattleEffect) ||
             (transitMode == TransitMode.League_BrigadeTeam && mpb.leaguePageManager.isStartBattleEffect) ||
             (transitMode == TransitMode.League_BrigadeTeamLocked && mpb.leaguePageManager.isStartBattleEffect) ||
             TransitMode.League_TeamDetailFriendList == transitMode ||
             TransitMode.League_TeamDetailRankingTitleTotal == transitMode ||
             TransitMode.League_TeamDetailRankingTitleMy == transitMode ||
             TransitMode.League_TeamDetailRankingWorldTotal == transitMode ||
             TransitMode.League_TeamDetailRankingWorldFriend == transitMode ||
             TransitMode.League_TeamDetailRankingWorldMy == transitMode ||
             TransitMode.League_TeamDetailRankingWorldRecordTotal == transitMode ||
             TransitMode.League_TeamDetailRankingWorldRecordFriend == transitMode ||
             TransitMode.League_TeamDetailRankingWorldRecordMy == transitMode ||
             TransitMode.League_TeamDetailFriendBattle == transitMode ||
             TransitMode.League_TeamDetailFriendListFriendBattle == transitMode ||
             TransitMode.League_TeamDetailMyPastRankingTotal == transitMode ||
             TransitMode.League_TeamDetailPastRankingWorldTotal == transitMode;
    }
  }

  [Serializable]
  public class DataPageLeagueMatching {
    public GameObject debugRoot;
    public UIInput debugSeasonIdInput;
    public UIInput debugTitleIdInput;
    public UIInput debugTotalLevelInput;
    public UIInput debugWinningStreak;
    public UILabel debugMatchingInfoLabel;
    public GameObject indicatorObject;
  }

  [Serializable]
  public partial class PageLeagueMatching : PageBase {
    public PageLeagueMatching(ManagerPageBase mpb, Transform root) : base(mpb, root) {}

    private DataPageLeagueMatching dataPageLeagueMatching {
      get { return lgpm.dataPageLeagueMatching; }
    }
    
    private MultiplayManager mm {
      get { return SingleObject<MultiplayManager>.instance; }
    }

    /// <summary>
    /// Cleared in Start so that Initialize runs again each time the page is entered.
    /// </summary>
    private bool isInitialized = false;
    /// <summary>
    /// Set when the connection check fails. It stops all further matching updates until the page is
    /// entered again.
    /// </summary>
    private bool isDisconnect  = false;
    private bool isMatched = false;
    /// <summary>
    /// True from StartMatching until the sync key arrives or the timeout fires, and gates the
    /// timeout after matching.
    /// </summary>
    private bool isRequestAPI = false;
    /// <summary>
    /// Seconds since matching; it grows only while isRequestAPI is true.
    /// </summary>
    private float matchedTime = 0.0f;
    /// <summary>
    /// Records which start API succeeded (Host or Guest). After a timeout this decides whether to
    /// go ahead with battle setup anyway.
    /// </summary>
    private RequestedAPI requestedAPI;

    public override void Start() {
      base.Start();

      // The footer collider is enabled for the whole matching page and disabled again in End.
      cm.pageManager.dataPageCommon.FooterColliderEnable(true);

      isInitialized = false;
      dataPageLeagueMatching.debugRoot.SetActive(false);
    }

    public override void End() {
      base.End();
      cm.pageManager.dataPageCommon.FooterColliderEnable(false);
    }

    /// <summary>
    /// Order each frame: initialize once, close any open tutorial description page, then advance
    /// the matching state.
    /// </summary>
    public override void Update() {
      base.Update();
      if (isOn) {
        if (!isInitialized) Initialize();

        if (isInitialized && !isDisconnect) {
          if (SingleObject<TutorialManager>.isInstance && SingleObject<TutorialManager>.instance.IsOpenDescriptionPage()) {
            SingleObject<TutorialManager>.instance.tpm.OnClickDescriptionEvent();
          }

          UpdateMatching();
        }
      }
    }

    public override bool isOnTransitMode(TransitMode transitMode) {
      return TransitMode.League_Matching == transitMode;
    }

    /// <summary>
    /// Resets every local flag and the shared failed and matched flags, resets the league filter,
    /// opens the matching UI with the cancel handler, and updates the manager's phase interval.
    /// </summary>
    private void Initialize() {
      mm.isFailed    = false;
      isInitialized  = true;
      isDisconnect   = false;
      isMatched      = false;
      isRequestAPI   = false;
      matchedTime    = 0.0f;
      requestedAPI   = RequestedAPI.None;
      mpb.ed.isMatched = false;
      mpb.um.leaguefilter.Initialize();
      cm.OpenLeagueMatching(lgpm.OnClickMatching_CancelMatchingButton);
      mm.UpdateLeagueMatchingPhaseInterval();
    }

    /// <summary>
    /// Checks are ordered so that a lost connection or an earlier failure stops the frame before
    /// the matched, room or lobby logic runs.
    /// </summary>
    private void UpdateMatching() {
      // The callback passed to the connection check stops the connection and loads the title scene
      // if matching had already succeeded; otherwise it returns to the league top. A false result
      // marks the page as disconnected.
      if (!mpb.um.CheckConnectMulti(() => {
            if (mpb.ed.isMatched) {
              /* マッチングが終わってる */
              mpb.ed.isMatched = false;
              mm.SetUpdateCallback(null);
              mm.ConnectStop();
              mm.isFailed = true;

              mm.ClearSync();
              mpb.sm.LoadScene(SceneList.SceneTitle, TransitMode.Title_Title, false, false, null);
            } else {
              mpb.sm.TransitTo(TransitMode.League_Top, false, false);
            }
          },
          false
        )
      ) {
        isDisconnect = true;
        return;
      }

      // Every stop path below sets isFailed, so once matching has failed this method returns here
      // on later frames.
      if (mm.isFailed) return;

      if (isMatched) {
        // When the local player's sync key becomes this value, the sync is cleared and the battle
        // setup coroutine starts.
        if (mm.LocalPlayer.SyncKey == "Rpr") {
          isRequestAPI = false;
          mm.ClearSync();
          if (!mm.IsHost && mpb.um.isReceiveTokkouStartTime) {
            mpb.StartCoroutine(SetupBattle());
          } else {
            mpb.StartCoroutine(SetupBattle());
          }
        }

        // Counts the time after matching. With LeagueTimeoutAfterMatchingSec at 10 and frames of
        // 1/60 s, it fires after about 600 frames.
        if (isRequestAPI) {
          matchedTime += Time.deltaTime;

          if (matchedTime >= mm.LeagueTimeoutAfterMatchingSec) {
            isRequestAPI = false;
            // If a start API already succeeded, setup goes ahead without waiting for sync.
            // Otherwise the connection is stopped and the connection-out dialog opens.
            switch (requestedAPI) {
            case RequestedAPI.Host:
            case RequestedAPI.Guest:
              mpb.StartCoroutine(SetupBattle());
              break;

            default:
              mm.SetUpdateCallback(null);
              mm.ConnectStop();
              mm.isFailed = true;
              mpb.ed.isMatched = false;
              OpenConnectOutDialog();
              break;
            }
          }
        }
        return;
      }

      // In a room with one player or fewer left, matching is abandoned with the connection-out
      // dialog.
      if (mpb.um.isInRoom && SingleObject<MultiplayManager>.instance.PlayerCountInRoom <= 1) {
        mm.SetUpdateCallback(null);
        mm.ConnectStop();
        mm.isFailed = true;
        OpenConnectOutDialog();
        return;
      }

      // Lobby handling runs only when the player state is at least InLobby and the current lobby
      // name contains the given marker.
      if (mm.CurrentPlayerState >= MultiplayPlayer.ActionStateCode.InLobby && mm.Client.CurrentLobby.Name.IndexOf("_RP") >= 0) {
        switch (mm.CurrentPlayerState) {
        case MultiplayPlayer.ActionStateCode.InLobby:
        case MultiplayPlayer.ActionStateCode.Entering:
        case MultiplayPlayer.ActionStateCode.Entered:
          mpb.um.CheckGuestTrueOpponent();

          // On the matching timeout phase or a finished search, the connection is stopped. A CPU
          // match is then set up, or on the first attempt the search is retried or widened, and
          // otherwise the connection-out dialog opens.
          if (mm.IsLeagueMatchingTimeOutPhase || mpb.um.isMatchingFinished) {
            mm.SetUpdateCallback(null);
            mm.ConnectStop();
            mm.isFailed = true;

            if (mpb.um.isMatchingCpu) {
              mpb.ed.userInfo.hash = SystemConfig.getUniqueHashData;
              SettingCPUMatching();
              return;
            } else if (mpb.um.IsMatching1stTime()) {
              // After a CPU timeout on the first attempt, the second attempt is forced to be a CPU
              // battle; otherwise the player is asked whether to widen the search.
              if (mpb.um.isCPUTimeOut) {
                mpb.um.forceCPUBattle = true;
                mpb.um.SetMatching2ndTime();
                mpb.leaguePageManager.ToMatching2ndTime();
              } else {
                OpenExpandSearchDialog(mpb.ed.isPlayS10Battle);
              }
            } else {
              OpenConnectOutDialog();
            }
          }
          break;
        }

        // The host starts matching on one sync key and the guest on the other, so each side reacts
        // only to its own key.
        switch (mm.LocalPlayer.SyncKey) {
        case "Rph":
          if (mm.IsHost) StartMatching();
          break;

        case "Rpg":
          if (!mm.IsHost) StartMatching();
          break;
        }
      }
    }

    /// <summary>
    /// Builds the CPU opponent and calls the host start API with the unique hash set just before.
    /// On an OK response it marks the match and leaves isRequestAPI false, so the timeout never
    /// runs for CPU battles. The second callback clears the stored hash and saves the user info.
    /// </summary>
    private void SettingCPUMatching() {
      mpb.ed.CreateLeagueCPUOtherTeamData();
      mpb.nm.RtPvP2StartHost(mpb.ed.selectedCycleId, mpb.ed.selectedSeasonId, mpb.ed.otherLeagueTeam.playerID, mpb.ed.userInfo.hash, res => {
          if (NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code))
          {
            mpb.ed.isMatched = isMatched = true;
            matchedTime = 0.0f;
            isRequestAPI = false;
            mpb.um.isStartMatchingCpu = true;
            OnDemandManager.OnDemand(OnDemandManager.OnDemandType.ToLeagueMatching, () => {
                cm.StartLeagueMatchingEffect(StartBattle);
              });
          }
        },
        () => {
          mpb.ed.userInfo.hash = string.Empty;
          mpb.ed.userInfo.Save();
        });
    }

    /// <summary>
    /// Used for human opponents: prepares the multiplayer client, marks the match, starts the
    /// timeout clock, then plays the matching effect, which calls StartBattle.
    /// </summary>
    private void StartMatching() {
      mm.StandbyToBattle();
      mpb.ed.isMatched = isMatched = true;
      matchedTime = 0.0f;
      isRequestAPI = true;
      OnDemandManager.OnDemand(OnDemandManager.OnDemandType.ToLeagueMatching, () => {
          cm.StartLeagueMatchingEffect(StartBattle);
        });
    }

    /// <summary>
    /// Callback of the matching effect. CPU matches go straight to battle setup; human matches
    /// first call the start API for their side.
    /// </summary>
    public void StartBattle() {
      dataPageLeagueMatching.indicatorObject.SetActive(false);

      if (mpb.um.isStartMatchingCpu) {
        mpb.ed.opponentPlayerData = mpb.ed.GetOpponentPlayerData();
        mpb.StartCoroutine(SetupBattle());
      } else {
        StartBattleAPI();
      }
    }

    private void StartBattleAPI() {
      // The host sends the opponent's player id and hash. On OK it stores the opponent, records
      // Host for the timeout logic, requests sync with the key the guest-side case in
      // UpdateMatching checks, and sends the start time.
      if (mm.IsHost) {
        mpb.nm.RtPvP2StartHost(mpb.ed.selectedCycleId, mpb.ed.selectedSeasonId, mpb.ed.otherLeagueTeam.playerID, mpb.ed.userInfo.hash, res => {
            if (NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code)) {
              mpb.ed.opponentPlayerData = mpb.ed.GetOpponentPlayerData();
              requestedAPI = RequestedAPI.Host;
              mpb.ed.SetMatchingOpponentPlayer();
              SingleObject<MultiplayManager>.instance.Client.SetRequestSyncSingle("Rpg", ExitGames.Client.MultiplayCode.MultiplayPlayer.ActionStateCode.LookingFor);
              mpb.um.SendTokkouStartTime();
            }
          },
          () => {
          });
      } else {
        // The guest saves its user info before calling the guest start API. On OK it records Guest
        // and requests sync with the key the matched branch in UpdateMatching waits for.
        mpb.ed.userInfo.Save();

        mpb.nm.RtPvP2StartGuest(mpb.ed.selectedCycleId, mpb.ed.selectedSeasonId, res => {
            if (NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code)) {
              mpb.ed.opponentPlayerData = mpb.ed.GetOpponentPlayerData();
              requestedAPI = RequestedAPI.Guest;
              mpb.ed.SetMatchingOpponentPlayer();
              SingleObject<MultiplayManager>.instance.Client.SetRequestSyncSingle("Rpr", ExitGames.Client.MultiplayCode.MultiplayPlayer.ActionStateCode.LookingFor);
            }
          }
        );
      }
    }
  }
}
