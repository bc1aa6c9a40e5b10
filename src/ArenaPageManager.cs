/*
 * Runs the arena screen of a Unity scene. ArenaPageManager builds one deck list item and one
 * confirm-screen player deck per PvP team in Awake. In Start it waits for common initialization,
 * registers a PageBase for every sub-screen, and after a scene fade transits to the start mode.
 * Each nested page declares in isOnTransitMode which TransitMode values show it, and does its
 * entry work in Update on the frame where isOnChanged && isOn. Pages read their serialized Data*
 * blocks through apm. Button handlers on the manager check for an open PvP event, ask nm for fresh
 * data only when its update-time check says so, then call sm.TransitTo; the result page steps a
 * hand-driven enumerator from Update to animate floor points.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 闘技場画面
/// </summary>
public class ArenaPageManager : ManagerPageBase
{
    /// <summary>
    /// Each root Transform is handed, in Start, to the constructor of the page with the matching
    /// name, and becomes that page's root.
    /// </summary>
    public Transform rootPageArenaTop;
    public Transform rootPageArenaTopNavi;
    public Transform rootPageArenaRewardHeader;
    public Transform rootPageArenaRewardFloor;
    public Transform rootPageArenaRewardRanking;
    public Transform rootPageArenaRankingHeader;
    public Transform rootPageArenaRankingGeneral;
    public Transform rootPageArenaRankingFriend;
    public Transform rootPageArenaRankingAround;
    public Transform rootPageArenaRankingRecordList;
    public Transform rootPageArenaRankingRecord;
    public Transform rootPageArenaConfirm;
    public Transform rootPageArenaConfirmRecoverArenaPoint;
    public Transform rootPageArenaConfirmRecoverArenaPointtJewelError;
    public Transform rootPageArenaResultPrepare;
    public Transform rootPageArenaResult;
    public Transform rootPageArenaLocation;
    public Transform rootPageArenaOpponentTeamConfirm;
    public Transform rootPageArenaLocationTopChangePosition;
    public Transform rootPageArenaTopHeader;

    /// <summary>
    /// Backing field for the im property. It stays null until the property is first read.
    /// </summary>
    private InputManager _im;

    /// <summary>
    /// The manager keeps references only to the pages whose methods it calls itself: the reward and
    /// ranking headers for tab state, the confirm page for deck stepping and enemy redraw, the
    /// result page for skip, and the opponent popup. Every other page is held only by pages.
    /// </summary>
    private PageArenaRewardHeader pageArenaRewardHeader;
    private PageArenaRankingHeader pageArenaRankingHeader;
    private PageArenaConfirm pageArenaConfirm;
    private PageArenaResult pageArenaResult;
    private PageArenaOpponentTeamConfirm pageArenaOpponentTeamConfirm;

    //Data
    public DataPageArenaConfirm dataPageArenaConfirm;
    /// <summary>
    /// The Data* blocks are serializable plain classes filled in the inspector. Nested pages reach
    /// them through apm, so the page classes hold no scene references of their own.
    /// </summary>
    public DataPageArenaLocation dataPageArenaLocation;
    public PageArenaLocation PageArenaLocation_B;
    public DataPageArenaOpponentTeamConfirm dataPageArenaOpponentTeamConfirm;
    public DataPageArenaRankingAround dataPageArenaRankingAround;
    public DataPageArenaRankingFriend dataPageArenaRankingFriend;
    public DataPageArenaRankingGeneral dataPageArenaRankingGeneral;
    public DataPageArenaRankingHeader dataPageArenaRankingHeader;
    public DataPageArenaRankingRecord dataPageArenaRankingRecord;
    public DataPageArenaRankingRecordList dataPageArenaRankingRecordList;
    public DataPageArenaResult dataPageArenaResult;
    public DataPageArenaRewardFloor dataPageArenaRewardFloor;
    public DataPageArenaRewardHeader dataPageArenaRewardHeader;
    public DataPageArenaRewardRanking dataPageArenaRewardRanking;
    public DataPageArenaTop dataPageArenaTop;

    /// <summary>
    /// Holds one ArenaListItem per PvP team, added in Awake in team order. Index i belongs to team
    /// number i + 1, and both SetDeckMembers and SetDeckMemberSingle depend on that mapping.
    /// </summary>
    public List<ArenaListItem> arenaLocationListItems = new List<ArenaListItem>();
    /// <summary>
    /// Holds a randomly ordered copy of ed.getOpponentDatas. ShaffleOpponentDatas replaces the
    /// whole list on each call, so no page keeps a stale reference through this field.
    /// </summary>
    private List<Net.PvPOopponentData> _shaffledOpponentDatas = new List<Net.PvPOopponentData>();

    /// <summary>
    /// Creates the input manager lazily. The first read calls InputManager.Create and caches
    /// getInstance, and later reads return the cached instance. Update is the only reader in this
    /// class.
    /// </summary>
    private InputManager im
    {
        get
        {
            if (_im == null)
            {
                InputManager.Create();
                _im = InputManager.getInstance;
            }
            return _im;
        }
    }

    /// <summary>
    /// While the shuffled copy is empty, returns ed.getOpponentDatas itself, so SetEnemyDeck always
    /// has a list to read. If the source is empty too, SetEnemyDeck gets an empty list and hides
    /// every enemy slot.
    /// </summary>
    private List<Net.PvPOopponentData> shaffledOpponentDatas
    {
        get
        {
            if (_shaffledOpponentDatas.Count == 0)
            {
                return ed.getOpponentDatas;
            }
            return _shaffledOpponentDatas;
        }
    }

    private DataPageArenaLocation _dataPageArenaLocation
    {
        get
        {
            return dataPageArenaLocation;
        }
    }

    /// <summary>
    /// Builds per-team UI before Start registers the pages, so PageArenaConfirm.Start can fill
    /// decks by index. Items are laid out left to right at x = i * itemSize. For example, with
    /// itemSize 600 and three teams the items sit at x = 0, 600 and 1200.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        SetParam(SceneList.SceneArena);

        // The team count comes from u_chara_team_pvp.Count. With zero teams nothing is created,
        // and both per-team lists stay empty.
        int teamCount = ed.userInfo.playerData.u_chara_team_pvp.Count;
        for (int i = 0; i < teamCount; i++)
        {
            ArenaListItem listItem = ResourceManager.CreateObject<ArenaListItem>(
                dataPageArenaLocation.arenalocationListItemPrefab,
                dataPageArenaLocation.arenalocationListContents,
                new Vector3(i * dataPageArenaLocation.rollListAdviser.itemSize, 0f),
                Vector3.one);
            // Every item gets the same total team count, not its own position in the list.
            listItem.arenaListMax = teamCount;
            arenaLocationListItems.Add(listItem);

            ArenaPlayerDeck playerDeck = ResourceManager.CreateObject<ArenaPlayerDeck>(
                dataPageArenaConfirm.arenaConfirmListItemPrefab,
                dataPageArenaConfirm.arenaConfirmListContents,
                new Vector3(i * dataPageArenaConfirm.rollListAdviser.itemSize, 0f),
                Vector3.one);
            // PageArenaConfirm.Start fills these decks by index in the order of
            // u_chara_team_pvp.Values. Its count must therefore match the teamCount used here.
            dataPageArenaConfirm.arenaPlayerDeck.Add(playerDeck);
        }
    }

    /// <summary>
    /// Unity runs this IEnumerator Start as a coroutine. It yields one frame at a time until
    /// SceneManager.isInitializeCommon is true, and only then constructs the pages.
    /// </summary>
    private IEnumerator Start()
    {
        while (!SceneManager.isInitializeCommon)
        {
            yield return null;
        }

        // Page constructors run here in this order. Most constructors are empty, but
        // PageArenaOpponentTeamConfirm instantiates its prefabs at construction, so
        // dataPageArenaOpponentTeamConfirm must already be serialized by now.
        pages.AddPage(new PageArenaTop(this, rootPageArenaTop));
        pages.AddPage(new PageArenaTopNavi(this, rootPageArenaTopNavi));
        pages.AddPage(pageArenaRewardHeader = new PageArenaRewardHeader(this, rootPageArenaRewardHeader));
        pages.AddPage(new PageArenaRewardFloor(this, rootPageArenaRewardFloor));
        pages.AddPage(new PageArenaRewardRanking(this, rootPageArenaRewardRanking));
        pages.AddPage(pageArenaRankingHeader = new PageArenaRankingHeader(this, rootPageArenaRankingHeader));
        pages.AddPage(new PageArenaRankingGeneral(this, rootPageArenaRankingGeneral));
        pages.AddPage(new PageArenaRankingFriend(this, rootPageArenaRankingFriend));
        pages.AddPage(new PageArenaRankingAround(this, rootPageArenaRankingAround));
        pages.AddPage(new PageArenaRankingRecordList(this, rootPageArenaRankingRecordList));
        pages.AddPage(new PageArenaRankingRecord(this, rootPageArenaRankingRecord));
        pages.AddPage(pageArenaConfirm = new PageArenaConfirm(this, rootPageArenaConfirm));
        pages.AddPage(new PageArenaConfirmRecoverArenaPoint(this, rootPageArenaConfirmRecoverArenaPoint));
        pages.AddPage(new PageArenaConfirmRecoverArenaPointtJewelError(this, rootPageArenaConfirmRecoverArenaPointtJewelError));
        pages.AddPage(new PageArenaResultPrepare(this, rootPageArenaResultPrepare));
        pages.AddPage(pageArenaResult = new PageArenaResult(this, rootPageArenaResult));
        pages.AddPage(new PageArenaLocation(this, rootPageArenaLocation));
        pages.AddPage(pageArenaOpponentTeamConfirm = new PageArenaOpponentTeamConfirm(this, rootPageArenaOpponentTeamConfirm));
        pages.AddPage(new PageArenaLocationTopChangePosition(this, rootPageArenaLocationTopChangePosition));
        pages.AddPage(new PageArenaTopHeader(this, rootPageArenaTopHeader));

        // Shuffles once before the first transit, so the shuffled list is filled before any page
        // draws opponents.
        ShaffleOpponentDatas();

        // The transit and isReady = true wait for the fade-out callback. The start mode comes from
        // CheckStartTransitMode, given Arena_Top and ed.transitParam.
        cm.SceneFadeOut(() =>
        {
            TransitPage(CheckStartTransitMode(TransitMode.Arena_Top, ed.transitParam));
            isReady = true;
        });
    }

    /// <summary>
    /// Does nothing until SceneManager.isInitializeCommon is true. After that, each enable repeats
    /// the same fade-out, start transit and isReady step that Start performs after its wait.
    /// </summary>
    private void OnEnable()
    {
        if (SceneManager.isInitializeCommon)
        {
            cm.SceneFadeOut(() =>
            {
                TransitPage(CheckStartTransitMode(TransitMode.Arena_Top, ed.transitParam));
                isReady = true;
            });
        }
    }

    /// <summary>
    /// Drives the drag of the first entry in ed.GetSelectUnitIconBases. Only index 0 is looked at
    /// each frame; any further entries wait until earlier ones are removed.
    /// </summary>
    protected override void Update()
    {
        base.Update();

        if (ed.GetSelectUnitIconBases.Count > 0)
        {
            UnitIconBase selectIcon = ed.GetSelectUnitIconBases[0];
            if (selectIcon != null)
            {
                //ドラッグ中のアイコンを移動
                if (im.Action != InputManager.TouchAction.None && im.Action != InputManager.TouchAction.End)
                {
                    // Adds the input move to the local position with y negated. It then clamps the
                    // world position to the current deck's anchor box through
                    // ClipUnitIconPosition.
                    selectIcon.cachedTransform.localPosition += new Vector3(im.Move.x, -im.Move.y);
                    selectIcon.cachedTransform.position = ClipUnitIconPosition(selectIcon.cachedTransform.position);
                }

                // In change-position mode the dragged icon gets one Rigidbody with gravity off.
                // The GetComponent null check stops a second body from being added on later
                // frames.
                if (transitMode == TransitMode.Arena_Location_Top_ChangePosition && selectIcon.GetComponent<Rigidbody>() == null)
                {
                    Rigidbody body = selectIcon.cachedGameObject.AddComponent<Rigidbody>();
                    body.useGravity = false;
                }
            }
            else
            {
                // A null entry, such as a destroyed Unity object, is removed. The next entry is
                // then handled on the following frame.
                ed.GetSelectUnitIconBases.RemoveAt(0);
            }
        }
    }

    /// <summary>
    /// Disables both the roll list's collider and its UIScrollView, so the deck list can neither be
    /// touched nor scrolled. OnClickUnitPositionChangeButton and ChangePageArenaLocationMode use
    /// this to lock the list.
    /// </summary>
    public void SetRollListEnable(bool _isEnable)
    {
        dataPageArenaLocation.rollListAdviserCollider.enabled = _isEnable;
        dataPageArenaLocation.rollListAdviser.scrollView.GetComponent<UIScrollView>().enabled = _isEnable;
    }

    public void SetTabsState()
    {
        // Asks each location item to refresh its tab type; ChangePageArenaLocationMode sets
        // ed.tabItemTypePvPLocation just before calling this.
        for (int i = 0; i < arenaLocationListItems.Count; i++)
        {
            arenaLocationListItems[i].UpdateTabType();
        }
    }

    public void SetDeckMembers()
    {
        // Passes team numbers starting at 1, matching the index-to-team rule of
        // arenaLocationListItems.
        for (int i = 0; i < arenaLocationListItems.Count; i++)
        {
            arenaLocationListItems[i].SetDeckMembers(i + 1);
        }
    }

    /// <summary>
    /// Refreshes only the item of the current team. The team number is 1-based, so team 2 maps to
    /// index 1. A team number of 0, or one larger than the list count, indexes outside the list.
    /// </summary>
    public void SetDeckMemberSingle()
    {
        int teamNo = ed.getCurrentPvPTeamNo;
        arenaLocationListItems[teamNo - 1].SetDeckMembers(teamNo);
    }

    private void OpenNoOpenPvPDialog()
    {
        // The only callback closes the dialog. No transit follows, so the screen stays where it
        // was.
        cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NoOpenPvP, (Action closeDialog) =>
        {
            closeDialog.Invoke();
        });
    }

    private void PlaySelectSE()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
    }

    /// <summary>
    /// Transits first, then sets the tab highlight for the mode. PageArenaRankingHeader only
    /// re-applies the highlight on the frame it turns on, and it stays on while switching between
    /// ranking tabs, so a change of tab needs this explicit call.
    /// </summary>
    private void TransitToRanking(TransitMode mode)
    {
        sm.TransitTo(mode, false, false);
        pageArenaRankingHeader.SetSettingArenaRankingHeader(mode);
    }

    /// <summary>
    /// Unlike the other top buttons, plays the select sound only after the isExsistOpenPvP check
    /// passes. The floor tab is highlighted before the transit.
    /// </summary>
    public void OnClickArenaTop_RewardButton()
    {
        if (!ed.isExsistOpenPvP)
        {
            OpenNoOpenPvPDialog();
            return;
        }
        PlaySelectSE();
        pageArenaRewardHeader.SetSettingArenaRewardHeader(TransitMode.Arena_RewardFloor);
        sm.TransitTo(TransitMode.Arena_RewardFloor, false, false);
    }

    public void OnClickArenaTop_RankingButton()
    {
        PlaySelectSE();
        // An id below 1 means no PvP event is open. The no-open dialog is shown and nothing else
        // happens.
        uint pvpId = ed.getOpenPvPId;
        if (pvpId < 1u)
        {
            OpenNoOpenPvPDialog();
            return;
        }

        // Requests RankingTotal only when nm.CheckRankingTotalUpdateTime allows it; otherwise it
        // transits straight away with data already held. On a response that IsPvPResponseOk
        // rejects, the callback does nothing and the screen does not change.
        if (nm.CheckRankingTotalUpdateTime())
        {
            nm.RankingTotal(pvpId, (Net.CommonData res) =>
            {
                if (NetworkManager.IsPvPResponseOk((StatusCode)res.status_code))
                {
                    TransitToRanking(TransitMode.Arena_RankingGeneral);
                }
            });
        }
        else
        {
            TransitToRanking(TransitMode.Arena_RankingGeneral);
        }
    }

    /// <summary>
    /// Sets ed.isMemberChangeConnectSkillAnimFlag before moving to the location screen.
    /// PageArenaLocation.SettingTeamNoFinished sets the same flag when a team is settled.
    /// </summary>
    public void OnClickArenaTop_EditDeckButton()
    {
        PlaySelectSE();
        ed.isMemberChangeConnectSkillAnimFlag = true;
        sm.TransitTo(TransitMode.Arena_Location, false, false);
    }

    public void OnClickArenaTop_ConfirmButton()
    {
        PlaySelectSE();
        if (!ed.isExsistOpenPvP)
        {
            OpenNoOpenPvPDialog();
            return;
        }

        // Fetches the opponent list only when nm.CheckUpdatePvPOpponentList says so. In both
        // branches the list is reshuffled before the transit, and in the network branch even
        // before the status check, so the confirm screen always draws a fresh order.
        if (nm.CheckUpdatePvPOpponentList())
        {
            nm.OpponentList((Net.CommonData res) =>
            {
                ShaffleOpponentDatas();
                if (NetworkManager.IsPvPResponseOk((StatusCode)res.status_code))
                {
                    sm.TransitTo(TransitMode.Arena_Confirm, false, false);
                }
            });
        }
        else
        {
            ShaffleOpponentDatas();
            sm.TransitTo(TransitMode.Arena_Confirm, false, false);
        }
    }

    public void OnClickArenaRankingHeader_GeneralButton()
    {
        PlaySelectSE();
        // Tapping the tab that is already shown returns early, before any request.
        if (transitMode == TransitMode.Arena_RankingGeneral)
        {
            return;
        }

        // getPvPId shows the no-open dialog by itself, so a 0 here only needs a plain return.
        uint pvpId = getPvPId();
        if (pvpId == 0u)
        {
            return;
        }

        if (nm.CheckRankingTotalUpdateTime())
        {
            nm.RankingTotal(pvpId, (Net.CommonData res) =>
            {
                if (NetworkManager.IsPvPResponseOk((StatusCode)res.status_code))
                {
                    TransitToRanking(TransitMode.Arena_RankingGeneral);
                }
            });
        }
        else
        {
            TransitToRanking(TransitMode.Arena_RankingGeneral);
        }
    }

    /// <summary>
    /// Performs the same open-event check as getPvPId but written inline. The request goes through
    /// the friend-ranking update check and RankingFriend.
    /// </summary>
    public void OnClickArenaRankingHeader_FriendButton()
    {
        PlaySelectSE();
        if (transitMode == TransitMode.Arena_RankingFriend)
        {
            return;
        }

        uint pvpId = ed.getOpenPvPId;
        if (pvpId < 1u)
        {
            OpenNoOpenPvPDialog();
            return;
        }

        if (nm.CheckRankingFriendUpdateTime())
        {
            nm.RankingFriend(pvpId, (Net.CommonData res) =>
            {
                if (NetworkManager.IsPvPResponseOk((StatusCode)res.status_code))
                {
                    TransitToRanking(TransitMode.Arena_RankingFriend);
                }
            });
        }
        else
        {
            TransitToRanking(TransitMode.Arena_RankingFriend);
        }
    }

    /// <summary>
    /// Works like the general tab but uses CheckRankingAroundUpdateTime and RankingAround. The
    /// around tab is highlighted through recordRankingButtonButon.
    /// </summary>
    public void OnClickArenaRankingHeader_AroundButton()
    {
        PlaySelectSE();
        if (transitMode == TransitMode.Arena_RankingAround)
        {
            return;
        }

        uint pvpId = getPvPId();
        if (pvpId == 0u)
        {
            return;
        }

        if (nm.CheckRankingAroundUpdateTime())
        {
            nm.RankingAround(pvpId, (Net.CommonData res) =>
            {
                if (NetworkManager.IsPvPResponseOk((StatusCode)res.status_code))
                {
                    TransitToRanking(TransitMode.Arena_RankingAround);
                }
            });
        }
        else
        {
            TransitToRanking(TransitMode.Arena_RankingAround);
        }
    }

    /// <summary>
    /// Returns the open PvP id, or 0 after showing the no-open dialog. The dialog is shown only
    /// when the id is below 1.
    /// </summary>
    private uint getPvPId()
    {
        uint pvpId = ed.getOpenPvPId;
        if (pvpId < 1u)
        {
            OpenNoOpenPvPDialog();
            return 0u;
        }
        return pvpId;
    }

    /// <summary>
    /// Takes no PvP id and makes no open-event check; RankingLogList is called without an id. It
    /// returns early when the record list is already the current mode.
    /// </summary>
    public void OnClickArenaRankingHeader_RecordListButton()
    {
        PlaySelectSE();
        if (transitMode == TransitMode.Arena_RankingRecordList)
        {
            return;
        }

        if (nm.CheckRankingLogListUpdateTime())
        {
            nm.RankingLogList((Net.CommonData res) =>
            {
                if (NetworkManager.IsPvPResponseOk((StatusCode)res.status_code))
                {
                    sm.TransitTo(TransitMode.Arena_RankingRecordList, false, false);
                }
            });
        }
        else
        {
            sm.TransitTo(TransitMode.Arena_RankingRecordList, false, false);
        }
    }

    public void OnClickArenaRewardHeader_FloorButton()
    {
        PlaySelectSE();
        if (transitMode != TransitMode.Arena_RewardFloor)
        {
            pageArenaRewardHeader.SetSettingArenaRewardHeader(TransitMode.Arena_RewardFloor);
            sm.TransitTo(TransitMode.Arena_RewardFloor, false, false);
        }
    }

    public void OnClickArenaRewardHeader_RankingButton()
    {
        PlaySelectSE();
        if (transitMode != TransitMode.Arena_RewardRanking)
        {
            pageArenaRewardHeader.SetSettingArenaRewardHeader(TransitMode.Arena_RewardRanking);
            sm.TransitTo(TransitMode.Arena_RewardRanking, false, false);
        }
    }

    /// <summary>
    /// This overload without arguments requests RankingSelf when CheckRankingSelfUpdateTime allows
    /// it. On success, or right away when no request is needed, it transits to
    /// Arena_RankingGeneral.
    /// </summary>
    public void OnClickArenaRecordList_RecordButton()
    {
        PlaySelectSE();
        uint pvpId = ed.getOpenPvPId;
        if (pvpId < 1u)
        {
            OpenNoOpenPvPDialog();
            return;
        }

        if (nm.CheckRankingSelfUpdateTime())
        {
            nm.RankingSelf(pvpId, (Net.CommonData res) =>
            {
                if (NetworkManager.IsPvPResponseOk((StatusCode)res.status_code))
                {
                    sm.TransitTo(TransitMode.Arena_RankingGeneral, false, false);
                }
            });
        }
        else
        {
            sm.TransitTo(TransitMode.Arena_RankingGeneral, false, false);
        }
    }

    /// <summary>
    /// This overload receives an arena id. PageArenaRankingRecordList passes it to its scroll list
    /// as the click callback. The id is cast to uint for both CheckRankingLog and RankingLog, and
    /// PageArenaRankingRecord then shows nm's rankingLogData.
    /// </summary>
    public void OnClickArenaRecordList_RecordButton(int arenaId)
    {
        PlaySelectSE();
        if (nm.CheckRankingLog((uint)arenaId))
        {
            nm.RankingLog((uint)arenaId, (Net.CommonData res) =>
            {
                if (NetworkManager.IsPvPResponseOk((StatusCode)res.status_code))
                {
                    sm.TransitTo(TransitMode.Arena_RankingRecord, false, false);
                }
            });
        }
        else
        {
            sm.TransitTo(TransitMode.Arena_RankingRecord, false, false);
        }
    }

    public void OnFinishedArenaConfirm_ChangePlayerDeck(GameObject go)
    {
    }

    /// <summary>
    /// Steps one deck left. PageArenaConfirm.ChangePlayerDeck ignores a step that would leave the
    /// list.
    /// </summary>
    public void OnClickArenaConfirm_ChangePlayerDeckLeftButton()
    {
        PlaySelectSE();
        pageArenaConfirm.ChangePlayerDeck(-1);
    }

    /// <summary>
    /// Steps one deck right. A step past the last deck is ignored in the same way.
    /// </summary>
    public void OnClickArenaConfirm_ChangePlayerDeckRightButton()
    {
        PlaySelectSE();
        pageArenaConfirm.ChangePlayerDeck(1);
    }

    /// <summary>
    /// Reorders the opponents already held and redraws the enemy slots. No network request is made.
    /// </summary>
    public void OnClickArenaConfirm_ChangeOpponent()
    {
        PlaySelectSE();
        ShaffleOpponentDatas();
        pageArenaConfirm.SetEnemyDeck();
    }

    //対戦相手の並びをシャッフル
    private void ShaffleOpponentDatas()
    {
        // Copies the source list into a fresh list, so the list behind ed.getOpponentDatas is
        // never reordered. For each index i it swaps with a random index from 0 up to Count - 1,
        // since Random.Range with int bounds excludes the maximum. With three opponents, i = 0 may
        // swap with 2, then i = 1 with 0, and so on. An empty source leaves the copy empty.
        _shaffledOpponentDatas = new List<Net.PvPOopponentData>(ed.getOpponentDatas);
        for (int i = 0; i < _shaffledOpponentDatas.Count; i++)
        {
            Net.PvPOopponentData temp = _shaffledOpponentDatas[i];
            int swapIndex = UnityEngine.Random.Range(0, _shaffledOpponentDatas.Count);
            _shaffledOpponentDatas[i] = _shaffledOpponentDatas[swapIndex];
            _shaffledOpponentDatas[swapIndex] = temp;
        }
    }

    public void OnClickMapGimmick()
    {
        PlaySelectSE();
        cm.MapGimmickOpen(1u);
    }

    /// <summary>
    /// Only raises the skip flag. UpdateSync reads it inside its gauge loops and floor search to
    /// jump to final values.
    /// </summary>
    public void OnClickArenaResult()
    {
        pageArenaResult.skip = true;
    }

    public void OnFinishedFloorUpSpriteAnimation()
    {
    }

    /// <summary>
    /// PageArenaLocation.Update calls this every frame. DataPageArenaLocation remembers the last
    /// mode, so the label text is rewritten only when the mode changes.
    /// </summary>
    public void SetUnitPositionChangeButtonLabel()
    {
        dataPageArenaLocation.UnitPositionChangeButtonLabel(transitMode);
    }

    public void OnClickUnitPositionChangeButton()
    {
        PlaySelectSE();
        // Toggles between the two location modes. The roll list is unlocked or locked in the
        // transit's completion callback. Any other mode causes no transit.
        switch (transitMode)
        {
            case TransitMode.Arena_Location_Top_ChangePosition:
                sm.TransitTo(TransitMode.Arena_Location, () =>
                {
                    SetRollListEnable(true);
                });
                break;
            case TransitMode.Arena_Location:
                sm.TransitTo(TransitMode.Arena_Location_Top_ChangePosition, () =>
                {
                    SetRollListEnable(false);
                });
                break;
        }
        // Runs in every case, and right away, before the transit callback has unlocked or locked
        // the list.
        SetDeckMemberSingle();
    }

    public void OnClickUnitMemberAllChageButton()
    {
        PlaySelectSE();
        // Plays the select sound, then hands the whole change to
        // um.OnClickUnitPvPMemberAllChangeButton.
        um.OnClickUnitPvPMemberAllChangeButton();
    }

    public void OpenOpponentTeamConfimation(Dictionary<string, Net.PvPMemberCharaData> _teamCharas)
    {
        PlaySelectSE();
        // Passes only the team dictionary. The popup's opponent field is not set on this path.
        pageArenaOpponentTeamConfirm.Open(_teamCharas);
    }

    //ユニットアイコンをデッキの配置範囲内に収める
    private Vector3 ClipUnitIconPosition(Vector3 position)
    {
        // Works out the world-space bounding box of the current deck's unit anchors and clamps x
        // and y into it; z is left alone. If the deck index is not below the item count, the
        // position comes back unchanged. For example, anchors at x from -1 to 1 and y from -0.5 to
        // 0.5 turn (1.4, 0.2) into (1, 0.2).
        int deckIndex = dataPageArenaLocation.rollListAdviser.GetDeckIndex();
        if (arenaLocationListItems.Count > deckIndex)
        {
            ArenaListItem listItem = arenaLocationListItems[deckIndex];
            float minX = float.MaxValue;
            float minY = float.MaxValue;
            float maxX = float.MinValue;
            float maxY = float.MinValue;
            foreach (ArenaLocationListItemUnit itemUnit in listItem.TabItem.itemUnits)
            {
                Vector3 anchor = itemUnit.unitIconAnchor.transform.position;
                minX = Mathf.Min(minX, anchor.x);
                maxX = Mathf.Max(maxX, anchor.x);
                minY = Mathf.Min(minY, anchor.y);
                maxY = Mathf.Max(maxY, anchor.y);
            }
            position.x = Mathf.Clamp(position.x, minX, maxX);
            position.y = Mathf.Clamp(position.y, minY, maxY);
        }
        return position;
    }

    //========================================================
    //確認画面
    //========================================================
    [Serializable]
    public class DataPageArenaConfirm
    {
        /// <summary>
        /// Two roll list advisers live here. PageArenaConfirm.Update initializes
        /// arenaPlayerDeckRollListAdviser on entry, while rollListAdviser supplies itemSize in
        /// Awake and target and max in ChangePlayerDeck.
        /// </summary>
        public ArenaPlayerDeckRollListAdviser arenaPlayerDeckRollListAdviser;
        public UILabel RankValueLabel;
        public UILabel PointValueLabel;
        public UILabel WinValueLabel;
        public UILabel LoseValueLabel;
        public ArenaPlayerDeckRollListAdviser rollListAdviser;
        public BoxCollider rollListAdviserCollider;
        public Transform arenaConfirmListContents;
        public GameObject arenaConfirmListItemPrefab;
        /// <summary>
        /// SetEnemyDeck indexes this array from 0 to MaxOpponentDecks - 1, so it needs at least
        /// that many entries.
        /// </summary>
        public ArenaEnemyDeck[] arenaEnemyDeck;
        /// <summary>
        /// Awake fills this list, one deck per team, in creation order.
        /// </summary>
        public List<ArenaPlayerDeck> arenaPlayerDeck = new List<ArenaPlayerDeck>();
    }

    [Serializable]
    public class PageArenaConfirm : PageBase
    {
        /// <summary>
        /// Sets how many enemy slots SetEnemyDeck fills or hides. Opponents beyond this count are
        /// never drawn.
        /// </summary>
        private static int MaxOpponentDecks = 3;

        public PageArenaConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        private DataPageArenaConfirm dataPageArenaConfirm
        {
            get
            {
                return apm.dataPageArenaConfirm;
            }
        }

        /// <summary>
        /// Fills the player decks in the order of u_chara_team_pvp.Values, numbering teams from 1.
        /// The same ranking, point, win and loss values are written onto every deck. Enemy slots
        /// are drawn last.
        /// </summary>
        public override void Start()
        {
            base.Start();

            int deckIndex = 0;
            int teamNo = 1;
            foreach (Net.CharaTeamPvPData teamData in mpb.ed.userInfo.playerData.u_chara_team_pvp.Values)
            {
                ArenaPlayerDeck playerDeck = dataPageArenaConfirm.arenaPlayerDeck[deckIndex];
                playerDeck.SetPlayerDeck(teamData, teamNo);
                playerDeck.rankingLabel.text = mpb.ed.getPvPRanking.ToString();
                playerDeck.pointLabel.text = mpb.ed.getPlayerPvPPoint.ToString();
                playerDeck.winLabel.text = mpb.ed.getPvPWinCount.ToString();
                playerDeck.loseLabel.text = mpb.ed.getPvPLoseCount.ToString();
                deckIndex++;
                teamNo++;
            }
            SetEnemyDeck();
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();
            // On the entry frame, centers the roll list on the current team. The team number is
            // 1-based, so team 1 gives index 0.
            if (isOnChanged && isOn)
            {
                dataPageArenaConfirm.arenaPlayerDeckRollListAdviser.Initialize(mpb.ed.getCurrentPvPTeamNo - 1);
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            // Also returns true for both recovery modes, so the confirm screen stays visible under
            // the recovery dialog and the jewel error.
            return transitMode == TransitMode.Arena_Confirm
                || transitMode == TransitMode.Arena_ConfirmRecoverArenaPoint
                || TransitMode.Arena_ConfirmRecoverArenaPointJewelError == transitMode;
        }

        public void SetEnemyDeck()
        {
            // Reads the manager's shuffled list through mpb.arenaPageManager. The empty-list
            // fallback of shaffledOpponentDatas applies here.
            List<Net.PvPOopponentData> opponents = mpb.arenaPageManager.shaffledOpponentDatas;
            for (int i = 0; i < MaxOpponentDecks; i++)
            {
                ArenaEnemyDeck enemyDeck = dataPageArenaConfirm.arenaEnemyDeck[i];
                // A slot with no opponent is hidden. With two opponents, slots 0 and 1 show
                // opponents[0] and opponents[1], and slot 2 fails Count < 3 and is deactivated.
                if (opponents.Count < i + 1)
                {
                    enemyDeck.gameObject.SetActive(false);
                }
                else
                {
                    enemyDeck.gameObject.SetActive(true);
                    enemyDeck.SetEnemyDeck(opponents[i]);
                }
            }
        }

        public void ChangePlayerDeck(int addIndex)
        {
            // Bounds-checks the new index against rollListAdviser.max. With max 3, a target of 0
            // stepped by -1 gives -1 and a target of 2 stepped by +1 gives 3; both return without
            // moving.
            int target = dataPageArenaConfirm.rollListAdviser.target + addIndex;
            if (target < 0 || target >= dataPageArenaConfirm.rollListAdviser.max)
            {
                return;
            }
            dataPageArenaConfirm.rollListAdviser.SetCenterChild(target);
        }
    }

    [Serializable]
    public class PageArenaConfirmRecoverArenaPoint : PageBase
    {
        public PageArenaConfirmRecoverArenaPoint(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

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
            // On the entry frame, opens the recovery dialog with a confirm callback and a cancel
            // callback.
            if (isOnChanged && isOn)
            {
                cm.OpenCustumDialog(CommonManager.CommonDialogType.PvPRecoveryConfirm,
                    (Action closeDialog) =>
                    {
                        // With fewer than 1 jewel, switches to the jewel-error mode before any
                        // request. The confirm page stays visible because its isOnTransitMode
                        // covers that mode.
                        if (mpb.ed.getPlayerJewel < 1u)
                        {
                            mpb.sm.TransitTo(TransitMode.Arena_ConfirmRecoverArenaPointJewelError, false, false);
                            return;
                        }

                        mpb.nm.PvPEnergy((Net.CommonData energyRes) =>
                        {
                            // Only OK and Conflict are handled. OK shows a completion dialog and
                            // returns to Arena_Confirm. Conflict shows the game-data dialog and
                            // reloads the boot scene. Any other status opens nothing, and the mode
                            // stays on recovery.
                            switch ((StatusCode)energyRes.status_code)
                            {
                                case StatusCode.OK:
                                    cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.PvPStaminaRecoveryComplete, (Action closeDialogOK) =>
                                    {
                                        closeDialogOK.Invoke();
                                        mpb.sm.TransitTo(TransitMode.Arena_Confirm, false, false);
                                    });
                                    break;
                                case StatusCode.Conflict:
                                    cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.GameDataUpdate, (Action closeDialogOK) =>
                                    {
                                        closeDialogOK.Invoke();
                                        mpb.sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top, false, false, null);
                                    });
                                    break;
                            }
                        });
                    },
                    (Action closeDialog) =>
                    {
                        // Cancel closes the dialog and returns to the plain confirm mode.
                        closeDialog.Invoke();
                        mpb.sm.TransitTo(TransitMode.Arena_Confirm, false, false);
                    });
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Arena_ConfirmRecoverArenaPoint == transitMode;
        }
    }

    [Serializable]
    public class PageArenaConfirmRecoverArenaPointtJewelError : PageBase
    {
        public PageArenaConfirmRecoverArenaPointtJewelError(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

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
                // On the entry frame, calls um.CheckJewellPurchaseDialog with a null argument.
                // This page itself transits nowhere.
                mpb.um.CheckJewellPurchaseDialog(null);
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Arena_ConfirmRecoverArenaPointJewelError == transitMode;
        }
    }

    //========================================================
    //配置画面
    //========================================================
    [Serializable]
    public class DataPageArenaLocation
    {
        public ArenaLocationRollListAdviser rollListAdviser;
        public BoxCollider rollListAdviserCollider;
        public Transform arenalocationListContents;
        public GameObject arenalocationListItemPrefab;
        public Transform DeckSettingButtonsAnchor;
        /// <summary>
        /// UnitPositionChangeButton is the object hidden in Ohter mode. CbsPositionChangeButton is
        /// the button whose label UnitPositionChangeButtonLabel rewrites.
        /// </summary>
        public GameObject UnitPositionChangeButton;
        public CommonButtonSetting CbsUnitPositionChangeButton;
        public GameObject UnitMemberAllChageButton;
        public CommonButtonSetting CbsPositionChangeButton;
        public GameObject positionChangeMask;
        /// <summary>
        /// Holds the mode the button label was last set for. UnitPositionChangeButtonLabel compares
        /// against it so the per-frame call only rewrites the text on a change.
        /// </summary>
        public TransitMode previousTransit;

        public void SetChangeMask(bool _isActive)
        {
            // Shown while in change-position mode. PageArenaLocationTopChangePosition turns it on
            // in Start and off in End.
            positionChangeMask.SetActive(_isActive);
        }

        public void UnitPositionChangeButtonLabel(TransitMode mode)
        {
            // Returns early when the mode has not changed since the last call.
            if (previousTransit == mode)
            {
                return;
            }

            // Uses one language key for change-position mode and another for every other mode,
            // then records the mode.
            if (mode == TransitMode.Arena_Location_Top_ChangePosition)
            {
                CbsPositionChangeButton.SetLabelText(SingleObject<ExternalData>.instance.GetLanguageData("common_name_240"));
            }
            else
            {
                CbsPositionChangeButton.SetLabelText(SingleObject<ExternalData>.instance.GetLanguageData("common_name_425"));
            }
            previousTransit = mode;
        }
    }

    [Serializable]
    public class PageArenaLocation : PageBase
    {
        public PageArenaLocation(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        private DataPageArenaLocation _dataPageArenaLocation
        {
            get
            {
                return apm.dataPageArenaLocation;
            }
        }

        public override void Start()
        {
            // Sets up tabs, members and buttons through ChangePageArenaLocationMode.
            base.Start();
            ChangePageArenaLocationMode();
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();
            // Runs every frame, before the entry check. The label cache in DataPageArenaLocation
            // keeps repeated calls cheap.
            apm.SetUnitPositionChangeButtonLabel();
            if (isOnChanged && isOn)
            {
                // On entry, centers the location roll list on the current team and registers
                // SettingTeamNoFinished to run once a team is settled.
                apm.dataPageArenaLocation.rollListAdviser.Initialize(mpb.ed.getCurrentPvPTeamNo - 1);
                apm.dataPageArenaLocation.rollListAdviser.SettingTeamNoFinished(SettingTeamNoFinished);
            }
        }

        /// <summary>
        /// Runs when the roll list settles on a team. It sets
        /// ed.isMemberChangeConnectSkillAnimFlag, then refreshes only the current team's item.
        /// </summary>
        public void SettingTeamNoFinished()
        {
            mpb.ed.isMemberChangeConnectSkillAnimFlag = true;
            apm.SetDeckMemberSingle();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            // Also returns true for change-position mode, so the location screen stays up beneath
            // the change-position page.
            return transitMode == TransitMode.Arena_Location || TransitMode.Arena_Location_Top_ChangePosition == transitMode;
        }

        public void Open()
        {
            // Opens this page through sm.TransitTo.
            mpb.sm.TransitTo(TransitMode.Arena_Location, false, false);
        }

        private void ChangePageArenaLocationMode()
        {
            // The tab type is set before SetTabsState, because each item's UpdateTabType runs
            // right after it. Deck members are then filled for every team.
            mpb.ed.tabItemTypePvPLocation = ExternalData.TabItemTypePvPLocation.Parameter;
            apm.SetTabsState();
            apm.SetDeckMembers();

            // Only the two deck types listed here change buttons or the roll list. Any other value
            // leaves them as they were.
            switch (apm.ed.arenaDeckType)
            {
                case ExternalData.ArenaDeckType.Location:
                    // In Location mode, the roll list is enabled only while in Arena_Location.
                    // Other decks hide the edit buttons and lock the list.
                    apm.SetRollListEnable(apm.transitMode == TransitMode.Arena_Location);
                    apm.dataPageArenaLocation.UnitMemberAllChageButton.SetActive(true);
                    break;
                case ExternalData.ArenaDeckType.Ohter:
                    // Locks the list and hides both edit buttons.
                    apm.SetRollListEnable(false);
                    apm.dataPageArenaLocation.UnitPositionChangeButton.SetActive(false);
                    apm.dataPageArenaLocation.UnitMemberAllChageButton.SetActive(false);
                    break;
            }
        }
    }

    [Serializable]
    public class PageArenaLocationTopChangePosition : PageBase
    {
        public PageArenaLocationTopChangePosition(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        private DataPageArenaLocation _dataPageArenaLocation
        {
            get
            {
                return apm.dataPageArenaLocation;
            }
        }

        public override void Start()
        {
            base.Start();
            // Shows the mask while this mode is active. End hides it again.
            _dataPageArenaLocation.SetChangeMask(true);
        }

        public override void End()
        {
            base.End();
            _dataPageArenaLocation.SetChangeMask(false);
        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Arena_Location_Top_ChangePosition == transitMode;
        }

        public void Open()
        {
            // Opens this page through mpb.TransitPage, not through sm.TransitTo as
            // PageArenaLocation.Open does.
            mpb.TransitPage(TransitMode.Arena_Location_Top_ChangePosition);
        }
    }

    //========================================================
    //対戦相手チーム確認
    //========================================================
    [Serializable]
    public class DataPageArenaOpponentTeamConfirm
    {
        /// <summary>
        /// arenaTeamConfirmAnchor is the parent of the single list item the page constructor
        /// creates. arenalocationListItemPrefab is the prefab it is made from.
        /// </summary>
        public Transform arenaTeamConfirmAnchor;
        public GameObject arenalocationListItemPrefab;
        [HideInInspector]
        public ArenaListItem arenaTeamConfirmItem;
        /// <summary>
        /// Open replaces this dictionary with the caller's own instance. Start then hands it to the
        /// list item.
        /// </summary>
        public Dictionary<string, Net.PvPMemberCharaData> teamCharas = new Dictionary<string, Net.PvPMemberCharaData>();
        // The opponent's popup over his team: his standing as the ranking showed it.
        public GameObject arenaOpponentDeckPrefab;
        public Transform arenaOpponentDeckAnchor;
        [HideInInspector]
        public ArenaOpponentDeck arenaOpponentDeck;
        [HideInInspector]
        public InfiniteScrollRankingGeneralListItem.GeneralRanking opponent;
    }

    [Serializable]
    public class PageArenaOpponentTeamConfirm : PageBase
    {
        public PageArenaOpponentTeamConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
            // Instantiates one list item and one opponent deck under their anchors. This runs
            // once, during the manager's Start, because each page is constructed only there.
            _dataArenaOpponentTeamConfirm.arenaTeamConfirmItem = ResourceManager.CreateObject<ArenaListItem>(
                _dataArenaOpponentTeamConfirm.arenalocationListItemPrefab,
                _dataArenaOpponentTeamConfirm.arenaTeamConfirmAnchor);
            _dataArenaOpponentTeamConfirm.arenaOpponentDeck = ResourceManager.CreateObject<ArenaOpponentDeck>(
                _dataArenaOpponentTeamConfirm.arenaOpponentDeckPrefab,
                _dataArenaOpponentTeamConfirm.arenaOpponentDeckAnchor);
        }

        private DataPageArenaOpponentTeamConfirm _dataArenaOpponentTeamConfirm
        {
            get
            {
                return apm.dataPageArenaOpponentTeamConfirm;
            }
        }

        public override void Start()
        {
            base.Start();
            // Fills the team from the dictionary stored by Open, then fills the popup from the
            // opponent field.
            _dataArenaOpponentTeamConfirm.arenaTeamConfirmItem.SetOpponentDeckMembers(_dataArenaOpponentTeamConfirm.teamCharas);
            SetOpponentDeck(_dataArenaOpponentTeamConfirm.arenaOpponentDeck, _dataArenaOpponentTeamConfirm.opponent);
        }

        // The popup: the opponent's name, place, arena points, wins and losses, and his leader's icon.
        private static void SetOpponentDeck(ArenaOpponentDeck deck, InfiniteScrollRankingGeneralListItem.GeneralRanking opponent)
        {
            // Hides the whole popup when opponent is null, and then returns.
            deck.gameObject.SetActive(opponent != null);
            if (opponent == null)
            {
                return;
            }
            deck.userNameLabel.text = opponent.name;
            deck.rankValueLabel.text = opponent.ranking.ToString();
            deck.arenaPointValueLabel.text = opponent.apt.ToString();
            deck.recorWinValueLabel.text = opponent.wnum.ToString();
            deck.recorLoseValueLabel.text = opponent.lnum.ToString();
            Net.PvPMemberCharaData leader = RankingGeneralItem.Leader(opponent.teamCharas);
            // Sets and shows the leader icon only for a leader with chara_id above 0. Otherwise
            // the icon keeps whatever active state it already had.
            if (leader != null && leader.chara_id > 0u)
            {
                deck.unitIconBase.EditUnitData(false, false, false, new Net.CharaData(leader), false, false, InfiniteScrollItemBase.SortType.Level, null, null, 1u);
                deck.unitIconBase.gameObject.SetActive(true);
            }
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            // Also returns true for the record-screen variant. Open itself always transits to
            // Arena_OpponentTeamConfirm.
            return transitMode == TransitMode.Arena_OpponentTeamConfirm || TransitMode.Arena_RecordOpponentTeamConfirm == transitMode;
        }

        public void Open(Dictionary<string, Net.PvPMemberCharaData> _teamCharas)
        {
            // Stores the team before the transit, so Start reads the new team when the page turns
            // on.
            _dataArenaOpponentTeamConfirm.teamCharas = _teamCharas;
            mpb.TransitPage(TransitMode.Arena_OpponentTeamConfirm);
        }
    }

    //========================================================
    //ランキング
    //========================================================
    [Serializable]
    public class DataPageArenaRankingAround
    {
        public InfiniteScrollRankingGeneralList scrollList;
        /// <summary>
        /// Shows the player's own rank as returned by the scroll list.
        /// </summary>
        public UILabel rankLabel;
    }

    [Serializable]
    public class PageArenaRankingAround : PageBase
    {
        public PageArenaRankingAround(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        private DataPageArenaRankingAround dataArenaRankingAround
        {
            get
            {
                return apm.dataPageArenaRankingAround;
            }
        }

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
            // On the entry frame, fills the list from nm.rankingAroundData only when it holds at
            // least one row. Initialize returns the player's rank. A rank of 0, an empty list or
            // null data all show "-", while a rank of 57 shows "57".
            if (isOnChanged && isOn)
            {
                var rankingData = mpb.ed.nm.rankingAroundData;
                ulong rank = 0ul;
                if (rankingData != null && rankingData.ranking_list != null && rankingData.ranking_list.Count >= 1)
                {
                    rank = dataArenaRankingAround.scrollList.Initialize(apm, rankingData.ranking_list);
                }
                dataArenaRankingAround.rankLabel.text = rank >= 1ul ? rank.ToString() : "-";
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Arena_RankingAround == transitMode;
        }
    }

    [Serializable]
    public class DataPageArenaRankingFriend
    {
        public InfiniteScrollRankingGeneralList scrollList;
        public UILabel rankLabel;
    }

    [Serializable]
    public class PageArenaRankingFriend : PageBase
    {
        public PageArenaRankingFriend(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        private DataPageArenaRankingFriend dataPageArenaRankingFriend
        {
            get
            {
                return apm.dataPageArenaRankingFriend;
            }
        }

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
            // Uses the same entry-frame fill as the around page, but reads nm.rankingFriendData,
            // which OnClickArenaRankingHeader_FriendButton may have refreshed.
            if (isOnChanged && isOn)
            {
                var rankingData = mpb.ed.nm.rankingFriendData;
                ulong rank = 0ul;
                if (rankingData != null && rankingData.ranking_list != null && rankingData.ranking_list.Count >= 1)
                {
                    rank = dataPageArenaRankingFriend.scrollList.Initialize(apm, rankingData.ranking_list);
                }
                dataPageArenaRankingFriend.rankLabel.text = rank >= 1ul ? rank.ToString() : "-";
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Arena_RankingFriend == transitMode;
        }
    }

    [Serializable]
    public class DataPageArenaRankingGeneral
    {
        public InfiniteScrollRankingGeneralList scrollList;
        public UILabel rankLabel;
    }

    [Serializable]
    public class PageArenaRankingGeneral : PageBase
    {
        public PageArenaRankingGeneral(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        private DataPageArenaRankingGeneral dataPageArenaRankingGeneral
        {
            get
            {
                return apm.dataPageArenaRankingGeneral;
            }
        }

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
            // Uses the same entry-frame fill, reading nm.rankingTotalData. A rank below 1 shows
            // "-".
            if (isOnChanged && isOn)
            {
                var rankingData = mpb.ed.nm.rankingTotalData;
                ulong rank = 0ul;
                if (rankingData != null && rankingData.ranking_list != null && rankingData.ranking_list.Count >= 1)
                {
                    rank = dataPageArenaRankingGeneral.scrollList.Initialize(apm, rankingData.ranking_list);
                }
                dataPageArenaRankingGeneral.rankLabel.text = rank >= 1ul ? rank.ToString() : "-";
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Arena_RankingGeneral == transitMode;
        }
    }

    [Serializable]
    public class DataPageArenaRankingHeader
    {
        /// <summary>
        /// Each button holds one ranking tab. recordRankingButtonButon is the one highlighted for
        /// Arena_RankingAround.
        /// </summary>
        public CommonButtonSetting totalRankingButtonButon;
        public CommonButtonSetting friendRankingButtonButon;
        public CommonButtonSetting recordRankingButtonButon;
    }

    [Serializable]
    public class PageArenaRankingHeader : PageBase
    {
        public PageArenaRankingHeader(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        /// <summary>
        /// Reads dataPageArenaTop; no other code in this page uses it.
        /// </summary>
        private DataPageArenaTop _dataPageArenaTop
        {
            get
            {
                return apm.dataPageArenaTop;
            }
        }

        private DataPageArenaRankingHeader _dataPageArenaRankingHeader
        {
            get
            {
                return apm.dataPageArenaRankingHeader;
            }
        }

        public override void Start()
        {
            base.Start();
        }

        public override void End()
        {
            base.End();
        }

        /// <summary>
        /// Applies the tab state before base.Update, on the entry frame only, using the manager's
        /// current mode. Later tab switches rely on TransitToRanking.
        /// </summary>
        public override void Update()
        {
            if (isOnChanged && isOn)
            {
                SetSettingArenaRankingHeader(mpb.transitMode);
            }
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            // Covers only the three ranking modes. The record list and record detail screens show
            // no ranking header.
            return transitMode == TransitMode.Arena_RankingGeneral
                || transitMode == TransitMode.Arena_RankingFriend
                || TransitMode.Arena_RankingAround == transitMode;
        }

        public void SetSettingArenaRankingHeader(TransitMode transitMode)
        {
            // At most one flag is true. Any mode outside the three leaves all three tabs in
            // TabNormal.
            bool isGeneral = TransitMode.Arena_RankingGeneral == transitMode;
            bool isFriend = TransitMode.Arena_RankingFriend == transitMode;
            bool isAround = TransitMode.Arena_RankingAround == transitMode;
            _dataPageArenaRankingHeader.totalRankingButtonButon.SetButtonType(isGeneral ? CommonButtonSetting.ButtonType.TabSelect : CommonButtonSetting.ButtonType.TabNormal, isGeneral, null);
            _dataPageArenaRankingHeader.friendRankingButtonButon.SetButtonType(isFriend ? CommonButtonSetting.ButtonType.TabSelect : CommonButtonSetting.ButtonType.TabNormal, isFriend, null);
            _dataPageArenaRankingHeader.recordRankingButtonButon.SetButtonType(isAround ? CommonButtonSetting.ButtonType.TabSelect : CommonButtonSetting.ButtonType.TabNormal, isAround, null);
        }
    }

    [Serializable]
    public class DataPageArenaRankingRecord
    {
        public InfiniteScrollRankingGeneralList scrollList;
        public UILabel rankLabel;
    }

    [Serializable]
    public class PageArenaRankingRecord : PageBase
    {
        public PageArenaRankingRecord(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        private DataPageArenaRankingRecord dataPageArenaRankingRecord
        {
            get
            {
                return apm.dataPageArenaRankingRecord;
            }
        }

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
                // On entry, fills the list from rankingLogData of the NetworkManager singleton,
                // which OnClickArenaRecordList_RecordButton(int) requests. The rank label follows
                // the same rule as the other ranking pages, showing "-" below 1.
                ulong rank = dataPageArenaRankingRecord.scrollList.Initialize(apm, SingleObject<NetworkManager>.instance.rankingLogData.ranking_list);
                dataPageArenaRankingRecord.rankLabel.text = rank >= 1ul ? rank.ToString() : "-";
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Arena_RankingRecord == transitMode;
        }
    }

    [Serializable]
    public class DataPageArenaRankingRecordList
    {
        public InfiniteScrollRecordListList scrollList;
    }

    [Serializable]
    public class PageArenaRankingRecordList : PageBase
    {
        public PageArenaRankingRecordList(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        private DataPageArenaRankingRecordList dataPageArenaRankingRecordList
        {
            get
            {
                return apm.dataPageArenaRankingRecordList;
            }
        }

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
                var logListData = mpb.ed.nm.rankingLogListData;
                // With no log data, null m_pvp or an empty m_pvp, shows the no-history dialog.
                // Closing it returns to Arena_Top.
                if (logListData == null || logListData.m_pvp == null || logListData.m_pvp.Count < 1)
                {
                    //履歴なし
                    cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NoLogListPvP, (Action closeDialog) =>
                    {
                        closeDialog.Invoke();
                        mpb.sm.TransitTo(TransitMode.Arena_Top, false, false);
                    });
                    return;
                }
                // Passes the manager's id overload as the row click handler, so tapping a record
                // requests that arena's log.
                dataPageArenaRankingRecordList.scrollList.Initialize(SingleObject<NetworkManager>.instance.rankingLogListData.m_pvp, apm.OnClickArenaRecordList_RecordButton);
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Arena_RankingRecordList == transitMode;
        }
    }

    //========================================================
    //結果画面
    //========================================================
    [Serializable]
    public class DataPageArenaResult
    {
        /// <summary>
        /// UnitIconBasePrefab and UnitIconTexturePrefab make both the team icons and the reward
        /// unit icon. Each icon gets its own texture child.
        /// </summary>
        public GameObject UnitIconBasePrefab;
        public GameObject UnitIconTexturePrefab;
        public TextureString resultTexture;
        public UISprite resultBgSprite;
        public Transform unitRoot;
        public UIGrid gridUnitRoot;
        public UILabel resultFloorPointLabel;
        public UILabel totalFloorPointLabel;
        public UILabel resultCampaignLabel;
        public UILabel NotificationRankUpFloorPointLabel;
        public UISlider FloorPointSlider;
        public GameObject FloorUpObject;
        public UILabel BeforeFloorLabel;
        public UILabel AfterFloorLabel;
        /// <summary>
        /// Seconds to wait before the point animation starts. The wait always lasts at least one
        /// frame.
        /// </summary>
        public float StartWaitTime;
        public float GetExpAnimTime;
        public float RankUpSliderAnimTime;
        public float RankUpSliderAnimIntervalTime;
        public GameObject PresentIconBasePrehab;
        public GameObject PresentIconObjectAnchor;
        public GameObject PresentUnitObjectAnchor;
        public UILabel RewardLabel;
        public UILabel RewardLimitLabel;
        /// <summary>
        /// Seconds to wait after all animations and dialogs, before returning to Arena_Top. skip
        /// does not shorten this wait.
        /// </summary>
        public float EndWaitLimitTime;
        public ResultTokkouIcon tokkouIcon;
    }

    [Serializable]
    public class PageArenaResult : PageBase
    {
        /// <summary>
        /// Public so OnClickArenaResult can set it. Open resets it to false for each result.
        /// </summary>
        public bool skip;
        /// <summary>
        /// Holds the running UpdateSync. Update steps it once per frame and clears it when it
        /// finishes.
        /// </summary>
        private IEnumerator updateEnumerator;
        private PresentIconBase RewardPresentIcon;
        private UnitIconBase RewardUnitIcon;
        /// <summary>
        /// Filled as an out value by GetTokkouValue. It decides whether the tokkou icon shows.
        /// </summary>
        private float tokkouArenaPointRate;
        /// <summary>
        /// These strings are cached in Open from language data. SetRewardItem only reads them and
        /// performs no lookup itself.
        /// </summary>
        private string calcStr = string.Empty;
        private string jewellStr = string.Empty;
        private string coinStr = string.Empty;
        private string friendPointStr = string.Empty;

        public PageArenaResult(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        private DataPageArenaResult dataPageArenaResult
        {
            get
            {
                return apm.dataPageArenaResult;
            }
        }

        public override void Start()
        {
            base.Start();
            // Footer collider-only mode is on for the result screen and turned off again in End.
            SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SetFooterColliderOnly(true);
        }

        public override void End()
        {
            base.End();
            SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SetFooterColliderOnly(false);
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Arena_Result == transitMode;
        }

        /// <summary>
        /// Order matters here. The strings and the two reward icons must exist before UpdateSync's
        /// first step calls SetRewardItem. The single MoveNext runs the whole setup up to the first
        /// yield synchronously, so the labels and team icons exist before Reposition and before the
        /// transit.
        /// </summary>
        public void Open()
        {
            calcStr = mpb.ed.GetLanguageData("common_name_463");
            jewellStr = mpb.ed.GetLanguageData("common_name_73");
            coinStr = mpb.ed.GetLanguageData("common_name_72");
            friendPointStr = mpb.ed.GetLanguageData("common_name_79");
            mpb.ed.presentIconType = ExternalData.PresentIconType.Black_Frame;
            skip = false;

            // The reward icons are created once and reused for later results. They start hidden.
            if (RewardPresentIcon == null)
            {
                RewardPresentIcon = ResourceManager.CreateObject<PresentIconBase>(dataPageArenaResult.PresentIconBasePrehab, dataPageArenaResult.PresentIconObjectAnchor.transform);
                RewardPresentIcon.cachedGameObject.SetActive(false);
            }
            if (RewardUnitIcon == null)
            {
                RewardUnitIcon = ResourceManager.CreateObject<UnitIconBase>(dataPageArenaResult.UnitIconBasePrefab, dataPageArenaResult.PresentUnitObjectAnchor.transform);
                RewardUnitIcon.iconTexture = GameObjectExtension.Instantiate<UITexture>(dataPageArenaResult.UnitIconTexturePrefab, RewardUnitIcon.cachedTransform);
                RewardUnitIcon.cachedGameObject.SetActive(false);
            }

            updateEnumerator = UpdateSync();
            updateEnumerator.MoveNext();
            dataPageArenaResult.gridUnitRoot.Reposition();
            mpb.sm.TransitTo(TransitMode.Arena_Result, false, false);
        }

        /// <summary>
        /// Runs in phases, each yielding one frame at a time. It sets up labels, waits
        /// StartWaitTime, animates each floor-up with an effect, animates the remaining points,
        /// shows the floor reward dialog if any, waits EndWaitLimitTime and returns to Arena_Top.
        /// </summary>
        private IEnumerator UpdateSync()
        {
            ExternalData.PvPResultData pvpResultData = mpb.ed.pvpResultData;
            Dictionary<int, int> pvpPointTable = mpb.ed.getPvPPointDatas;
            Dictionary<uint, Net.BoxData> pvpNextFloorRewards = pvpResultData.pvp_floor_event_dict;
            Net.PlayerPvPData pvpPlayerData = pvpResultData.u_pvp;
            // Reuses the floor-up effect component if present and adds one otherwise.
            MixUXcontroller pvpUxEf = dataPageArenaResult.FloorUpObject.GetComponent<MixUXcontroller>() ?? dataPageArenaResult.FloorUpObject.AddComponent<MixUXcontroller>();

            uint _getPoint = 0u;
            // getPoint is the gained point after the tokkou adjustment. oldPoint is derived
            // backwards from the current total. For example, nowPoint 650 and getPoint 300 give
            // oldPoint 350.
            mpb.ed.GetTokkouValue(pvpResultData.tokkouArenaPoint, pvpResultData.get_point, out _getPoint, out tokkouArenaPointRate);
            int getPoint = (int)_getPoint;
            int nowPoint = (int)pvpPlayerData.pvp_point;
            int oldPoint = nowPoint - getPoint;
            int maxFloor = pvpResultData.maxFloor;
            // floor, beginFloorPoint and endFloorPoint describe the point range of the floor
            // oldPoint lies in: from beginFloorPoint up to, but not including, endFloorPoint.
            int floor = 0;
            int beginFloorPoint = 0;
            int endFloorPoint = 0;

            //特攻表示
            if (mpb.ed.IsValidTokkouValue(tokkouArenaPointRate))
            {
                dataPageArenaResult.tokkouIcon.gameObject.SetActive(true);
                dataPageArenaResult.tokkouIcon.SetTokkouValue(tokkouArenaPointRate);
            }
            else
            {
                dataPageArenaResult.tokkouIcon.gameObject.SetActive(false);
            }

            //対戦前のフロアを求める
            for (; floor < maxFloor; floor++)
            {
                // Walks floors upward from 0, skipping keys missing from the table. Each threshold
                // found becomes the end and the previous end becomes the begin. With table {1:100,
                // 2:300, 3:600}, maxFloor 4 and oldPoint 350, it stops at floor 3 with begin 300
                // and end 600. When no threshold exceeds oldPoint, floor ends equal to maxFloor.
                if (!pvpPointTable.ContainsKey(floor))
                {
                    continue;
                }
                beginFloorPoint = endFloorPoint;
                endFloorPoint = pvpPointTable[floor];
                if (oldPoint < endFloorPoint)
                {
                    break;
                }
            }

            // Continuing the example: floorPointLen 300, floorPointInv 1/300 and pointLen 50. A
            // zero-width floor gets an inverse of 0 instead of dividing by zero.
            int floorPointLen = endFloorPoint - beginFloorPoint;
            float floorPointInv = floorPointLen != 0 ? 1f / floorPointLen : 0f;
            int pointLen = oldPoint - beginFloorPoint;

            // The example shows 250 still needed and the slider at 50/300, about 0.167. At
            // maxFloor the label shows "0" and the slider is full.
            dataPageArenaResult.NotificationRankUpFloorPointLabel.text = maxFloor > floor ? (floorPointLen - pointLen).ToString() : "0";
            dataPageArenaResult.FloorPointSlider.value = maxFloor > floor ? pointLen * floorPointInv : 1f;
            dataPageArenaResult.resultFloorPointLabel.text = "0";
            dataPageArenaResult.totalFloorPointLabel.text = oldPoint.ToString();
            // The before and after floor labels start equal and separate only after a floor-up.
            dataPageArenaResult.BeforeFloorLabel.text = dataPageArenaResult.AfterFloorLabel.text = floor.ToString();

            // A result value of exactly 1 counts as victory; any other value shows the defeat
            // texture and sprite.
            bool isVictory = pvpResultData.result == 1u;
            dataPageArenaResult.resultTexture.fileName = isVictory ? "pvp_result_victory_txt" : "pvp_result_defeat_txt";
            dataPageArenaResult.resultTexture.SetTexture(ResourceManager.ShaderFormat.RGBA);
            dataPageArenaResult.resultBgSprite.spriteName = isVictory ? "08_winfude" : "08_losefude";

            // The effect object starts hidden and is only shown around each floor-up.
            pvpUxEf.cachedGameObject.SetActive(false);
            pvpUxEf.StartUp();

            //キャンペーン表示
            if (dataPageArenaResult.resultCampaignLabel != null)
            {
                // The label is hidden first and shown only for the first GetPointCampaign entry.
                // The text is built from that campaign's language text and value, in its
                // configured color.
                dataPageArenaResult.resultCampaignLabel.gameObject.SetActive(false);
                foreach (KeyValuePair<GameConfig.PvPCampaignType, float> campaign in mpb.ed.GetPvPCampaigns())
                {
                    if (campaign.Key == GameConfig.PvPCampaignType.GetPointCampaign)
                    {
                        dataPageArenaResult.resultCampaignLabel.text = string.Format(mpb.ed.GetLanguageData(GameConfig.pvpCampaignUIList[campaign.Key].text), campaign.Value);
                        dataPageArenaResult.resultCampaignLabel.color = GameConfig.pvpCampaignUIList[campaign.Key].fontColor;
                        dataPageArenaResult.resultCampaignLabel.gameObject.SetActive(true);
                        break;
                    }
                }
            }

            //チームのユニット表示
            NGUITools.DestroyChildren(dataPageArenaResult.unitRoot);
            // Null team slots are skipped. The children were cleared just before, so icons from an
            // earlier result do not pile up.
            for (int i = 0; i < pvpResultData.team.Count; i++)
            {
                if (pvpResultData.team[i] == null)
                {
                    continue;
                }
                UnitIconBase unitIcon = GameObjectExtension.Instantiate<UnitIconBase>(dataPageArenaResult.UnitIconBasePrefab, dataPageArenaResult.unitRoot);
                unitIcon.iconTexture = GameObjectExtension.Instantiate<UITexture>(dataPageArenaResult.UnitIconTexturePrefab, unitIcon.transform);
                unitIcon.SetUnitDetail(pvpResultData.team[i]);
            }

            // Previews the reward for the next floor. Continuing the example, floor 3 and maxFloor
            // 4 give next floor 4, which is not above 4, so a reward is looked up instead of the
            // limit label.
            uint nextRewardFloor = (uint)(floor + 1);
            SetRewardItem((int)nextRewardFloor, maxFloor < nextRewardFloor);
            // Open's single MoveNext stops here, so every line above runs inside Open.
            yield return null;

            float startWait = dataPageArenaResult.StartWaitTime;
            // The do-while counts down by frame time and always yields at least once, even when
            // StartWaitTime is 0.
            do
            {
                startWait -= Time.deltaTime;
                yield return null;
            } while (0f < startWait);

            yield return null;

            //フロアアップ演出
            int resultPoint = 0;
            // Loops once per floor crossed. It continues only while a floor remains and nowPoint
            // has reached the current floor's end. In the example, 650 is at least 600, so it
            // enters once.
            while (floor < maxFloor && endFloorPoint <= nowPoint)
            {
                // Animates the points needed to finish the floor, 250 in the example, over a fixed
                // one second whatever the amount. skip zeroes the timer, so the final values are
                // drawn in the same frame.
                int upPoint = floorPointLen - pointLen;
                float startValue = pointLen * floorPointInv;
                float len = upPoint * floorPointInv;
                float time = 1f;
                while (0f < time)
                {
                    if (skip)
                    {
                        time = 0f;
                    }
                    // The gauge sound is requested on every animated frame.
                    SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_GAUGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
                    time = Mathf.Max(0f, time - Time.deltaTime);
                    float t = 1f - time;
                    // At t = 1, tPoint equals upPoint. The needed label then reaches 0, and the
                    // slider reaches startValue + len, which is 1.
                    int tPoint = Mathf.FloorToInt(t * upPoint);
                    dataPageArenaResult.NotificationRankUpFloorPointLabel.text = (floorPointLen - tPoint - pointLen).ToString();
                    dataPageArenaResult.FloorPointSlider.value = startValue + t * len;
                    dataPageArenaResult.resultFloorPointLabel.text = (resultPoint + tPoint).ToString();
                    dataPageArenaResult.totalFloorPointLabel.text = (oldPoint + tPoint).ToString();
                    yield return null;
                }

                // Waits for the effect's completion callback. skip does not shorten this wait.
                bool efWait = true;
                SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_RANK_UP_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
                pvpUxEf.cachedGameObject.SetActive(true);
                pvpUxEf.PlayFloorUpUX(() =>
                {
                    efWait = false;
                });
                while (efWait)
                {
                    yield return null;
                }
                pvpUxEf.cachedGameObject.SetActive(false);

                // Moves to the next floor that has a threshold. Without skip, it stops at the
                // first one. With skip, it also walks past thresholds that nowPoint exceeds, so
                // several floors can pass behind a single effect. In the example, floor 4 with
                // threshold 1000 gives begin 600 and end 1000.
                beginFloorPoint = endFloorPoint;
                floor++;
                for (; floor < maxFloor; floor++)
                {
                    if (!pvpPointTable.ContainsKey(floor))
                    {
                        continue;
                    }
                    endFloorPoint = pvpPointTable[floor];
                    if (!skip || nowPoint <= endFloorPoint)
                    {
                        break;
                    }
                    beginFloorPoint = endFloorPoint;
                }

                dataPageArenaResult.BeforeFloorLabel.text = dataPageArenaResult.AfterFloorLabel.text;
                dataPageArenaResult.AfterFloorLabel.text = floor.ToString();

                // Without skip, resultPoint sums the animated amounts, reaching 250 in the
                // example. With skip it is recomputed from getPoint, nowPoint and the new end.
                if (skip)
                {
                    resultPoint = getPoint - (nowPoint - endFloorPoint);
                }
                else
                {
                    resultPoint += upPoint;
                }

                // The next range starts at the crossed threshold with nothing filled. In the
                // example oldPoint becomes 600 and floorPointLen becomes 400.
                oldPoint = beginFloorPoint;
                floorPointLen = endFloorPoint - beginFloorPoint;
                floorPointInv = floorPointLen != 0 ? 1f / floorPointLen : 0f;
                pointLen = 0;

                // Updates the reward preview for the floor just reached.
                nextRewardFloor = (uint)(floor + 1);
                SetRewardItem((int)nextRewardFloor, maxFloor < nextRewardFloor);

                // At the top floor, pins the gauge to full with nothing needed.
                if (maxFloor <= floor)
                {
                    dataPageArenaResult.NotificationRankUpFloorPointLabel.text = "0";
                    dataPageArenaResult.FloorPointSlider.value = 1f;
                }
            }

            yield return null;

            //残りのポイント加算
            if (nowPoint != oldPoint)
            {
                // Animates what is left above the last threshold. In the example, upPoint is 650 -
                // 600 = 50 and the slider moves from 0 to 50/400 = 0.125. The gauge and needed
                // label are only touched below maxFloor. With skip, the labels jump to getPoint
                // and nowPoint.
                int upPoint = nowPoint - oldPoint;
                float startValue = pointLen * floorPointInv;
                float len = upPoint * floorPointInv;
                float time = 1f;
                while (0f < time)
                {
                    if (skip)
                    {
                        time = 0f;
                    }
                    SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_GAUGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
                    time = Mathf.Max(0f, time - Time.deltaTime);
                    float t = 1f - time;
                    int tPoint = Mathf.FloorToInt(t * upPoint);
                    if (floor < maxFloor)
                    {
                        dataPageArenaResult.NotificationRankUpFloorPointLabel.text = (floorPointLen - tPoint - pointLen).ToString();
                        dataPageArenaResult.FloorPointSlider.value = startValue + t * len;
                    }
                    int dispPoint = skip ? getPoint : resultPoint + tPoint;
                    int dispTotal = skip ? nowPoint : oldPoint + tPoint;
                    dataPageArenaResult.resultFloorPointLabel.text = dispPoint.ToString();
                    dataPageArenaResult.totalFloorPointLabel.text = dispTotal.ToString();
                    yield return null;
                }
            }

            //フロア報酬の表示
            if (pvpNextFloorRewards.Count != 0)
            {
                // Turns every key in pvp_floor_event_dict with a defined floor reward into a
                // dialog entry. Keys with no definition are skipped.
                List<Net.BoxData> pvp_Rewards = new List<Net.BoxData>();
                foreach (KeyValuePair<uint, Net.BoxData> reward in pvpNextFloorRewards)
                {
                    ArenaFloorReward floorReward = SingleObject<ExternalData>.instance.GetPvPFloorReward((int)reward.Key);
                    if (floorReward == null)
                    {
                        continue;
                    }

                    // For a reward that is only a unit, overwrites the entry's num with the
                    // defined unit count. This writes into the BoxData held by the dictionary
                    // itself.
                    if (floorReward.jewel <= 0 && floorReward.coin <= 0 && floorReward.fp <= 0
                        && floorReward.units != null && floorReward.units.Length > 0 && floorReward.units[0].unitId > 0u)
                    {
                        reward.Value.num = (uint)floorReward.units[0].unitNum;
                    }
                    pvp_Rewards.Add(reward.Value);
                }

                // Yields until the dialog's callback closes it.
                bool dialogWait = true;
                SingleObject<CommonManager>.instance.OpenPaymentDialog(ExternalData.PaymentItemType.PvP_FloorUp, mpb.ed.GetLanguageData("system_565"), pvp_Rewards, () =>
                {
                    cm.CloseDialog();
                    dialogWait = false;
                });
                while (dialogWait)
                {
                    yield return null;
                }
            }

            yield return null;

            float endWait = dataPageArenaResult.EndWaitLimitTime;
            do
            {
                endWait -= Time.deltaTime;
                yield return null;
            } while (0f < endWait);

            mpb.sm.TransitTo(TransitMode.Arena_Top, false, false);
        }

        public override void Update()
        {
            base.Update();
            // Steps the enumerator after base.Update. Once MoveNext returns false the field is
            // cleared, so a finished run is not stepped again.
            if (updateEnumerator != null && !updateEnumerator.MoveNext())
            {
                updateEnumerator = null;
            }
        }

        private void ShowRewardLimit()
        {
            // Hides both reward icons and swaps the reward label for the limit label.
            RewardPresentIcon.cachedGameObject.SetActive(false);
            RewardUnitIcon.cachedGameObject.SetActive(false);
            dataPageArenaResult.RewardLabel.enabled = false;
            dataPageArenaResult.RewardLimitLabel.enabled = true;
        }

        private void ShowRewardLabel(string text)
        {
            // Shows the reward text and hides the limit label. The icons are left as the caller
            // set them.
            dataPageArenaResult.RewardLabel.text = text;
            dataPageArenaResult.RewardLabel.enabled = true;
            dataPageArenaResult.RewardLimitLabel.enabled = false;
        }

        public void SetRewardItem(int nextRewardFloor, bool maxFloor)
        {
            // A true maxFloor flag means no next floor exists. Only the limit label is shown.
            if (maxFloor)
            {
                ShowRewardLimit();
                return;
            }

            string rewardText = string.Empty;
            ArenaFloorReward reward = null;
            // Takes the first entry, in dictionary enumeration order, whose floor is at or above
            // the requested one.
            foreach (KeyValuePair<int, ArenaFloorReward> floorReward in mpb.ed.getPvPFloorRewards)
            {
                if (nextRewardFloor <= floorReward.Value.floor)
                {
                    reward = floorReward.Value;
                    break;
                }
            }

            if (reward != null)
            {
                int rewardCount = 0;
                // Only the first positive kind is shown, in this order: jewel, coin, friend point,
                // gacha ticket, normal, rare and special gem, limited gem, lottery ticket, then
                // unit. A reward with no jewel but 5000 coins shows the coin icon with count 5000.
                if (reward.jewel > 0)
                {
                    RewardPresentIcon.EditItemData(GameConfig.PresentItemType.Jewel);
                    RewardUnitIcon.cachedGameObject.SetActive(false);
                    rewardText = jewellStr;
                    rewardCount = reward.jewel;
                }
                else if (reward.coin > 0)
                {
                    RewardPresentIcon.EditItemData(GameConfig.PresentItemType.Coin);
                    RewardUnitIcon.cachedGameObject.SetActive(false);
                    rewardText = coinStr;
                    rewardCount = reward.coin;
                }
                else if (reward.fp > 0)
                {
                    RewardPresentIcon.EditItemData(GameConfig.PresentItemType.FriendPoint);
                    RewardUnitIcon.cachedGameObject.SetActive(false);
                    rewardText = friendPointStr;
                    rewardCount = reward.fp;
                }
                else if (reward.g_ticket_id > 0u)
                {
                    RewardPresentIcon.EditItemData(new PresentItemData(GameConfig.PresentItemType.GashaTicket, reward.g_ticket_id));
                    RewardUnitIcon.cachedGameObject.SetActive(false);
                    rewardText = mpb.ed.GetGashaTicketName(reward.g_ticket_id);
                    rewardCount = (int)reward.g_ticket_num;
                }
                else if (reward.gemNormal > 0)
                {
                    RewardPresentIcon.EditItemData(GameConfig.PresentItemType.Gem);
                    RewardUnitIcon.cachedGameObject.SetActive(false);
                    rewardText = mpb.ed.GetItemLanguage(3u, 0u);
                    rewardCount = reward.gemNormal;
                }
                else if (reward.gemRare > 0)
                {
                    RewardPresentIcon.EditItemData(GameConfig.PresentItemType.Gem_Rare);
                    RewardUnitIcon.cachedGameObject.SetActive(false);
                    rewardText = mpb.ed.GetItemLanguage(4u, 0u);
                    rewardCount = reward.gemRare;
                }
                else if (reward.gemSpecial > 0)
                {
                    RewardPresentIcon.EditItemData(GameConfig.PresentItemType.Gem_Special);
                    RewardUnitIcon.cachedGameObject.SetActive(false);
                    rewardText = mpb.ed.GetItemLanguage(5u, 0u);
                    rewardCount = reward.gemSpecial;
                }
                else if (reward.gem_limited_id > 0u)
                {
                    RewardPresentIcon.EditItemData(new PresentItemData(GameConfig.PresentItemType.Gem_Limited, reward.gem_limited_id));
                    RewardUnitIcon.cachedGameObject.SetActive(false);
                    rewardText = mpb.ed.GetItemLanguage(9u, reward.gem_limited_id);
                    rewardCount = (int)reward.gem_limited_num;
                }
                else if (reward.lottery_id > 0u)
                {
                    RewardPresentIcon.EditItemData(new PresentItemData(GameConfig.PresentItemType.LotteryTicket, reward.lottery_id));
                    RewardUnitIcon.cachedGameObject.SetActive(false);
                    rewardText = mpb.ed.GetItemLanguage(10u, reward.lottery_id);
                    rewardCount = (int)reward.lottery_num;
                }
                else if (reward.units != null && reward.units.Length > 0 && reward.units[0].unitId > 0u)
                {
                    // Builds a preview CharaData from the first unit entry only.
                    Net.CharaData charaData = new Net.CharaData();
                    charaData.chara_id = reward.units[0].unitId;
                    charaData.chara_level = reward.units[0].unitLv;
                    charaData.ability_count = (uint)reward.units[0].ability;
                    charaData.plus_a = (uint)reward.units[0].plus_a;
                    charaData.plus_d = (uint)reward.units[0].plus_d;
                    charaData.plus_s = (uint)reward.units[0].plus_s;
                    charaData.luck = (uint)reward.units[0].luck;

                    RewardPresentIcon.cachedGameObject.SetActive(false);
                    RewardUnitIcon.cachedGameObject.SetActive(true);
                    Unit unit = RewardUnitIcon.EditUnitData(false, false, false, charaData, false, true, InfiniteScrollItemBase.SortType.None, (Net.FriendData)null, (Unit)null, 1u, false, true, -1);
                    // The unit's name is its two language entries joined with a space.
                    rewardText = string.Format("{0} {1}", mpb.ed.GetLanguageData(unit.langId), mpb.ed.GetLanguageData(unit.langId2));
                    rewardCount = reward.units[0].unitNum;
                }
                else
                {
                    RewardPresentIcon.cachedGameObject.SetActive(false);
                    RewardUnitIcon.cachedGameObject.SetActive(false);
                }
                // Builds the text as name, space, calcStr, count. When no reward matches, an empty
                // label is shown and the icons keep their earlier state.
                rewardText = string.Format("{0} {1}{2}", rewardText, calcStr, rewardCount);
            }

            ShowRewardLabel(rewardText);
        }

        /// <summary>
        /// Works like SetRewardItem(int, bool), but chooses the display from the BoxData's type.
        /// The text has no space between the name and calcStr.
        /// </summary>
        public void SetRewardItem(Net.BoxData _boxData, bool maxFloor)
        {
            if (maxFloor)
            {
                ShowRewardLimit();
                return;
            }

            string rewardText = string.Empty;
            if (_boxData != null)
            {
                GameConfig.PresentItemType itemType = (GameConfig.PresentItemType)_boxData.type;
                switch (itemType)
                {
                    case GameConfig.PresentItemType.Charactor:
                        RewardPresentIcon.cachedGameObject.SetActive(false);
                        RewardUnitIcon.cachedGameObject.SetActive(true);
                        Unit unit = RewardUnitIcon.EditUnitData(false, false, false, _boxData, false, true, InfiniteScrollItemBase.SortType.None);
                        rewardText = mpb.ed.GetLanguageData(unit.langId);
                        break;
                    case GameConfig.PresentItemType.Jewel:
                        RewardPresentIcon.EditItemData(itemType);
                        RewardUnitIcon.cachedGameObject.SetActive(false);
                        rewardText = jewellStr;
                        break;
                    case GameConfig.PresentItemType.Coin:
                        RewardPresentIcon.EditItemData(itemType);
                        RewardUnitIcon.cachedGameObject.SetActive(false);
                        rewardText = coinStr;
                        break;
                    case GameConfig.PresentItemType.FriendPoint:
                        RewardPresentIcon.EditItemData(itemType);
                        RewardUnitIcon.cachedGameObject.SetActive(false);
                        rewardText = friendPointStr;
                        break;
                    case GameConfig.PresentItemType.GashaTicket:
                        RewardPresentIcon.EditItemDataExceptNum(_boxData);
                        RewardUnitIcon.cachedGameObject.SetActive(false);
                        rewardText = mpb.ed.GetGashaTicketName(_boxData.SeqId);
                        break;
                    case GameConfig.PresentItemType.LotteryTicket:
                        RewardPresentIcon.EditItemDataExceptNum(_boxData);
                        RewardUnitIcon.cachedGameObject.SetActive(false);
                        rewardText = mpb.ed.GetLotteryTicketName(_boxData.SeqId);
                        break;
                    default:
                        RewardPresentIcon.cachedGameObject.SetActive(false);
                        RewardUnitIcon.cachedGameObject.SetActive(false);
                        break;
                }
                // Appended after the switch, so even an unknown type ends with calcStr and the
                // count. A null box gives an empty label.
                rewardText = rewardText + calcStr + _boxData.num;
            }

            ShowRewardLabel(rewardText);
        }
    }

    public class PageArenaResultPrepare : PageBase
    {
        public PageArenaResultPrepare(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        public override void Start()
        {
            base.Start();
            // The system collider is on only while this prepare mode lasts.
            SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(true);
        }

        public override void End()
        {
            base.End();
            SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(false);
        }

        public override void Update()
        {
            base.Update();
            if (isOnChanged && isOn)
            {
                // On entry, opens the result page. Open transits to Arena_Result, which ends this
                // page and turns the collider back off.
                apm.pageArenaResult.Open();
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Arena_ResultPrepare == transitMode;
        }
    }

    //========================================================
    //報酬
    //========================================================
    [Serializable]
    public class DataPageArenaRewardFloor
    {
        public InfiniteScrollRewardFloorList scrollList;
    }

    [Serializable]
    public class PageArenaRewardFloor : PageBase
    {
        public PageArenaRewardFloor(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        private DataPageArenaRewardFloor dataPageArenaRewardFloor
        {
            get
            {
                return apm.dataPageArenaRewardFloor;
            }
        }

        public override void Start()
        {
            base.Start();
            // Hands the floor rewards, the point table and the player's floor count to the scroll
            // list, once per page start.
            dataPageArenaRewardFloor.scrollList.Initialize(mpb.ed.getPvPFloorRewards, mpb.ed.getPvPPointDatas, mpb.ed.getPlayerPvPFloorCount);
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Arena_RewardFloor == transitMode;
        }
    }

    [Serializable]
    public class DataPageArenaRewardHeader
    {
        public CommonButtonSetting floorRewardButon;
        public CommonButtonSetting RankingRewardButton;
    }

    [Serializable]
    public class PageArenaRewardHeader : PageBase
    {
        public PageArenaRewardHeader(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        private DataPageArenaRewardHeader _dataPageArenaRewardHeader
        {
            get
            {
                return apm.dataPageArenaRewardHeader;
            }
        }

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
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return transitMode == TransitMode.Arena_RewardFloor || TransitMode.Arena_RewardRanking == transitMode;
        }

        public void SetSettingArenaRewardHeader(TransitMode transitMode)
        {
            // Any mode other than Arena_RewardFloor highlights the ranking tab.
            bool isFloor = TransitMode.Arena_RewardFloor == transitMode;
            _dataPageArenaRewardHeader.floorRewardButon.SetButtonType(isFloor ? CommonButtonSetting.ButtonType.TabSelect : CommonButtonSetting.ButtonType.TabNormal, isFloor, null);
            _dataPageArenaRewardHeader.RankingRewardButton.SetButtonType(isFloor ? CommonButtonSetting.ButtonType.TabNormal : CommonButtonSetting.ButtonType.TabSelect, !isFloor, null);
        }
    }

    [Serializable]
    public class DataPageArenaRewardRanking
    {
        public UILabel rankingLabel;
        public InfiniteScrollRewardRankingList scrollList;
    }

    [Serializable]
    public class PageArenaRewardRanking : PageBase
    {
        public PageArenaRewardRanking(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        private DataPageArenaRewardRanking dataPageArenaRewardRanking
        {
            get
            {
                return apm.dataPageArenaRewardRanking;
            }
        }

        public override void Start()
        {
            base.Start();
            // With no ranking rewards, returns early and leaves the rank label and list untouched.
            if (mpb.ed.getPvPRankingRewards == null || mpb.ed.getPvPRankingRewards.Count < 1)
            {
                return;
            }
            int ranking = mpb.ed.getPvPRanking;
            // A ranking below 1 shows "-".
            dataPageArenaRewardRanking.rankingLabel.text = ranking >= 1 ? ranking.ToString() : "-";
            dataPageArenaRewardRanking.scrollList.Initialize(mpb.ed.getPvPRankingRewards);
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Arena_RewardRanking == transitMode;
        }
    }

    //========================================================
    //トップ
    //========================================================
    [Serializable]
    public class DataPageArenaTop
    {
        public PvPNaviMessage pvpNaviMessage;
        public UILabel floorNumber;
        public UISprite floorMapArrow;
        public UILabel floorMap_1;
        public UILabel floorMap_50;
        public UILabel floorMap_100;
        public UILabel arenaPointValueLabel;
        public UILabel arenaNextPointValueLabel;
        public UISlider pointSlider;
        public UILabel recordWinValueLabel;
        public UILabel recordloseValueLabel;
        public UISprite[] pvpPointSprite;
        public GameObject pvpPointRecoverLabelObject;
        public UILabel pvpPointRecoverTimeLabel;
        public UILabel tipsWindowLabel;
        public UILabel limitTimeLabel;
        public GameObject CampaignParent;
        public List<CommonButtonSetting> buttonSettingList;
        public PvPConfirmButton pvpConfirmButton;
        public TokkouButton tokkouButton;
    }

    [Serializable]
    public class PageArenaTop : PageBase
    {
        /// <summary>
        /// MAX_FLOOR caps the map arrow. The map runs from local y -115 at the bottom to -115 + 225
        /// = 110 at floor 100.
        /// </summary>
        private const int MAX_FLOOR = 100;
        private const float BOTTOM_MAP_ARROW_Y = -115f;
        private const float HEIGHT_MAP_ARROW = 225f;

        private CampaignItemController campaignItemController;

        public PageArenaTop(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        private DataPageArenaTop _dataPageArenaTop
        {
            get
            {
                return apm.dataPageArenaTop;
            }
        }

        public override void Start()
        {
            base.Start();

            // Sets the mission play mode, battle mode and mission id to PvP values each time the
            // top page starts.
            mpb.ed.SetMissionPlayMode(ExternalData.MissionPlayMode.PvP);
            mpb.ed.battleMode = GameConfig.BattleMode.PvP;
            mpb.ed.missionId = mpb.ed.getPvPMissionId;

            uint floorCount = apm.ed.getPlayerPvPFloorCount;
            _dataPageArenaTop.floorNumber.text = floorCount.ToString();

            // prevFloorMaxPoint and floorMaxPoint bound the player's current floor. They feed the
            // gauge below.
            uint prevFloorMaxPoint = apm.ed.GetFloorMaxPoint(floorCount - 1u);
            uint playerPoint = apm.ed.getPlayerPvPPoint;
            uint floorMaxPoint = apm.ed.GetFloorMaxPoint(floorCount);
            bool isOpenPvP = mpb.ed.getOpenPvPId >= 1u;

            //フロアマップの矢印
            int arrowFloor = isOpenPvP ? (int)floorCount : 0;
            // With no open event the arrow sits at floor 0, which GetMapArrowPosition places at
            // the bottom.
            Transform arrowTransform = _dataPageArenaTop.floorMapArrow.transform;
            Vector3 arrowPosition = arrowTransform.localPosition;
            arrowTransform.localPosition = new Vector3(arrowPosition.x, GetMapArrowPosition(arrowFloor), arrowPosition.z);
            // Places the 1, 50 and 100 labels at the same heights the arrow would take for those
            // floors.
            SetMapArrowLabel(_dataPageArenaTop.floorMap_1, 1);
            SetMapArrowLabel(_dataPageArenaTop.floorMap_50, 50);
            SetMapArrowLabel(_dataPageArenaTop.floorMap_100, MAX_FLOOR);

            //ポイント
            _dataPageArenaTop.arenaPointValueLabel.text = playerPoint.ToString();
            // No open event gives an empty gauge. At or above the floor maximum, the gauge is full
            // with "0" needed. Otherwise it shows the points to the next threshold and the
            // fraction filled; prev 300, next 600 and player 450 show "150" and 0.5. With
            // floorCount 0 no branch applies, and the label and slider keep their values.
            if (!isOpenPvP)
            {
                _dataPageArenaTop.pointSlider.value = 0f;
                _dataPageArenaTop.arenaNextPointValueLabel.text = "0";
            }
            else if (floorCount >= apm.ed.getPvPFloorMaxCount)
            {
                _dataPageArenaTop.arenaNextPointValueLabel.text = "0";
                _dataPageArenaTop.pointSlider.value = 1f;
            }
            else if (floorCount > 0u && apm.ed.getPvPFloorMaxCount > 0u)
            {
                _dataPageArenaTop.arenaNextPointValueLabel.text = (floorMaxPoint - playerPoint).ToString();
                _dataPageArenaTop.pointSlider.value = (float)(playerPoint - prevFloorMaxPoint) / (float)(floorMaxPoint - prevFloorMaxPoint);
            }

            //戦績
            _dataPageArenaTop.recordWinValueLabel.text = apm.ed.getPvPWinCount.ToString();
            _dataPageArenaTop.recordloseValueLabel.text = apm.ed.getPvPLoseCount.ToString();
            _dataPageArenaTop.tipsWindowLabel.text = apm.ed.getPvPTips;

            // Grays out every listed button when no event is open, and disables the confirm button
            // the same way.
            bool isOpen = mpb.ed.getOpenPvPId != 0u;
            for (int i = 0; i < _dataPageArenaTop.buttonSettingList.Count; i++)
            {
                _dataPageArenaTop.buttonSettingList[i].ChangeGrayOutMode(!isOpen);
            }

            _dataPageArenaTop.pvpNaviMessage.Initialize();
            _dataPageArenaTop.pvpConfirmButton.SetEnabled(isOpen);
            // Creates or reuses the PvP campaign item, passing the controller field by ref.
            cm.campaignUIManager.CreateCampainItem(ref campaignItemController, CampaignUIManager.CampaignType.PvP, _dataPageArenaTop.CampaignParent.transform);
            mpb.ed.DeleteCacheExistTokkou();
            _dataPageArenaTop.tokkouButton.Init(GameConfig.StageCategory.Arena, null, null);
        }

        /// <summary>
        /// Floors below 1 map to the bottom, and floors above 100 are capped. Floor 50 maps to -115
        /// + 225 × 0.5 = -2.5, while floors 100 and 150 both map to 110.
        /// </summary>
        private float GetMapArrowPosition(int floor = 0)
        {
            if (floor < 1)
            {
                return BOTTOM_MAP_ARROW_Y;
            }
            floor = Mathf.Min(MAX_FLOOR, floor);
            return BOTTOM_MAP_ARROW_Y + HEIGHT_MAP_ARROW * (floor / 100f);
        }

        private void SetMapArrowLabel(UILabel label, int floor)
        {
            float positionY = GetMapArrowPosition(floor);
            label.text = floor.ToString();
            // Moves the label only on y; its x and z stay as laid out.
            label.transform.localPosition = label.transform.localPosition.SetY(positionY);
        }

        public override void End()
        {
        }

        /// <summary>
        /// Runs every frame so the remaining-time label keeps counting. When ed.isPvPClosed is
        /// true, it disables and grays the confirm button and clears the time. Otherwise it
        /// re-enables the button and shows the time left until GetPvPEdDate.
        /// </summary>
        public override void Update()
        {
            base.Update();
            if (apm.ed.isPvPClosed)
            {
                _dataPageArenaTop.pvpConfirmButton.collider.enabled = false;
                _dataPageArenaTop.pvpConfirmButton.labelObject.color = Color.gray;
                _dataPageArenaTop.limitTimeLabel.color = Color.gray;
                _dataPageArenaTop.limitTimeLabel.text = string.Empty;
            }
            else
            {
                _dataPageArenaTop.pvpConfirmButton.collider.enabled = true;
                _dataPageArenaTop.pvpConfirmButton.labelObject.color = Color.white;
                _dataPageArenaTop.limitTimeLabel.color = Color.white;
                _dataPageArenaTop.limitTimeLabel.text = apm.ed.GetRemainTime(apm.ed.GetPvPEdDate());
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Arena_Top == transitMode;
        }

        public void Open()
        {
            mpb.sm.TransitTo(TransitMode.Arena_Top, false, false);
        }
    }

    [Serializable]
    public class PageArenaTopHeader : PageBase
    {
        public PageArenaTopHeader(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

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
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            // The header has no logic of its own and shows only on Arena_Top.
            return TransitMode.Arena_Top == transitMode;
        }
    }

    [Serializable]
    public class PageArenaTopNavi : PageBase
    {
        public PageArenaTopNavi(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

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
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            // The navi page also shows only on Arena_Top and adds nothing beyond PageBase.
            return TransitMode.Arena_Top == transitMode;
        }
    }
}
