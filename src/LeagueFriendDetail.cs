/*
 * Fills a player profile panel from a Net.FriendData and the Caller that opened it. It sets the
 * name, rank, id, last play time, league plate, league ranking, unit detail and the set of action
 * buttons. CPU players get "-" placeholders in place of rank, id, time and ranking values. The
 * league plate and unit detail objects are created on the first call and reused afterwards. Button
 * clicks forward to fpm when it has been assigned, and each SetFriendDetail call clears the
 * accept, reject and confirm-dialog fields.
 */
using UnityEngine;

public class LeagueFriendDetail : LanguageUtil
{
    public enum Caller
    {
        FriendList,     //フレンドリスト
        SerchId,        //IDで検索
        AcceptList,     //フレンド申請来てる
        RequestList,     //フレンド承認待ち
        MatchingList,    //対戦を始めるの一致した相手
        DebugAPI         //デバッグAPI
    }

    // 各ボタンの表示と非表示
    //リクエスト
    public UILabel userNameLabel;
    public UILabel userRankLabel;
    public UILabel userIdLabel;

    public UILabel userLastPlayTimeLabel;
    public UISprite userFavoriteSprite;

    public Transform friendUnitDetailAnchor;
    public GameObject friendUnitDetailPrefab;

    public GameObject requestButton;
    public CommonButtonSetting cbsRequestButton;
    public GameObject removeButton;
    public CommonButtonSetting cbsRemoveButton;
    public GameObject requestCancelButton;
    public GameObject receiveCancelButton;
    public GameObject receiveOkButton;

    // リーグステータス
    public GameObject leaguePlatePrefab;
    public Transform leaguePlateAnchor;

    public GameObject leagueRankText;
    public UILabel leagueRank;
    public UILabel leagueRankIsNotOpen;
    public UILabel leagueRankPoint;

    /// <summary>
    /// These public fields are reset at the end of every SetFriendDetail and are not written
    /// anywhere else in this class.
    /// </summary>
    [System.NonSerialized]
    public string acceptFriendName = null;
    [System.NonSerialized]
    public string rejectFriendName = null;
    [System.NonSerialized]
    public bool openConfirmDialog = false;

    // フレンド情報取得
    private Net.FriendData friendData;
    private Caller caller;

    private LeagueLeaguePlate leaguePlate;
    //フレンドマイユニット
    private UnitDetailInfo unitDetailObject;

    [System.NonSerialized]
    public FriendPageManager fpm;

    private ExternalData ed
    {
        get { return SingleObject<ExternalData>.instance; }
    }

    private void Awake()
    {
        friendData = null;
        caller = Caller.FriendList;
        leaguePlate = null;
    }

    public void SetFriendDetail(Net.FriendData friendData, Caller caller)
    {
        this.friendData = friendData;
        this.caller = caller;

        // A player counts as CPU if either ExternalData CPU check matches the player id.
        var isCPUPlayer = ed.isCpuPlayer(friendData.player_id) || ed.isS10CPUPlayer(friendData.player_id);

        // ユーザー名
        userNameLabel.text = friendData.player_name;

        // CPU相手にはユーザーIDの入力を禁止にする
        if (isCPUPlayer)
        {
            SetLabelDisableValue(userRankLabel);
            SetLabelDisableValue(userIdLabel);
            SetLabelDisableValue(userLastPlayTimeLabel);
        }
        else
        {
            userRankLabel.text = friendData.player_rank.ToString();
            userIdLabel.text = friendData.public_id.ToString();
            userLastPlayTimeLabel.text = ed.GetLastTimeText(friendData.last_access_date);
        }

        // リーグプレートの表示
        if (leaguePlate == null)
        {
            leaguePlate = ResourceManager.CreateObject<LeagueLeaguePlate>(leaguePlatePrefab, leaguePlateAnchor);
        }
        leaguePlate.SetLeaguePlate(friendData.rtpvp2_title_id);

        // リーグランク順位決定戦の順位は決勝中にのみ表示
        if (ed.GetOpenLeagueSeasonType(ed.getLeagueOpenData) == RTPvPChampSeasonData.SeasonType.Final)
        {
            leagueRank.gameObject.SetActive(true);
            leagueRankText.SetActive(true);
            leagueRankIsNotOpen.gameObject.SetActive(false);
            // リーグランク順位決定戦ランキングを表示、CPU相手なら「ー」
            var leagueRankString = !isCPUPlayer ? friendData.rtpvp2_ranking.ToString() : "-";
            leagueRank.text = string.Format(ed.GetLanguageData("common_name_423"), leagueRankString);
        }
        else
        {
            leagueRank.gameObject.SetActive(false);
            leagueRankText.SetActive(false);
            leagueRankIsNotOpen.gameObject.SetActive(true);
            leagueRankIsNotOpen.text = ed.GetLanguageData("common_name_653");
        }

        // リーグランク順位決定戦ポイントを表示、CPU相手なら「ー」
        var leagueRankPointString = !isCPUPlayer ? friendData.rtpvp2_ranking_pt.ToString() : "-";
        leagueRankPoint.text = string.Format(ed.GetLanguageData("system_664"), leagueRankPointString);

        // ボタンの状態リセット
        DisableAllButtons();
        ResetFromCaller();

        if (unitDetailObject == null)
        {
            unitDetailObject = ResourceManager.CreateObject<UnitDetailInfo>(friendUnitDetailPrefab, friendUnitDetailAnchor);
        }
        // The unit detail is rebuilt from a new CharaData on every call, so it always matches the
        // current friendData.
        unitDetailObject.Initialize(new Net.CharaData(friendData), UnitDetailInfo.UnitDetailType.Normal);

        acceptFriendName = null;
        rejectFriendName = null;
        openConfirmDialog = false;
    }

    private void DisableAllButtons()
    {
        requestButton.SetActive(false);
        removeButton.SetActive(false);
        requestCancelButton.SetActive(false);
        receiveCancelButton.SetActive(false);
        receiveOkButton.SetActive(false);

        // フレンドお気に入りボタンの無効化
        userFavoriteSprite.enabled = false;
    }

    public void ResetFavoriteButton()
    {
        // Looks up the player at ed.selectPlayerId, not this.friendData, so it relies on that id
        // matching the displayed player. A favorite_flag of 0 shows the off icon and leaves the
        // remove button active; any nonzero value shows the on icon and greys out the remove
        // button.
        Net.FriendData target = ed.GetFriendData(ed.selectPlayerId);
        if (target.favorite_flag == 0)
        {
            userFavoriteSprite.spriteName = "favo_friend_icon_off";
        }
        else
        {
            userFavoriteSprite.spriteName = "favo_friend_icon_on";
        }
        cbsRemoveButton.ChangeGrayOutMode(!(target.favorite_flag == 0));
    }

    private void ResetFromCaller()
    {
        // The favorite refresh is skipped for DebugAPI.
        if (caller != Caller.DebugAPI)
        {
            ResetFavoriteButton();
        }

        switch (caller)
        {
            case Caller.FriendList:
                removeButton.SetActive(true);
                userFavoriteSprite.enabled = true;
                break;
            case Caller.SerchId:
                // friend_status 1 shows the remove button, 2 shows the request cancel button, and
                // any other value shows the request button.
                switch (friendData.friend_status)
                {
                    default:
                        requestButton.SetActive(true);
                        break;
                    case 1:
                        removeButton.SetActive(true);
                        break;
                    case 2:
                        requestCancelButton.SetActive(true);
                        break;
                }
                break;
            case Caller.AcceptList:
                receiveCancelButton.SetActive(true);
                receiveOkButton.SetActive(true);
                break;
            case Caller.RequestList:
                requestCancelButton.SetActive(true);
                break;
            case Caller.MatchingList:
                Net.FriendData buffer = ed.GetFriendData(ed.selectPlayerId);
                // A player_id of 0 in the looked-up data is treated as "not a friend".
                if (buffer.player_id != 0)				//すでにフレンドならfriendButton
                {
                    removeButton.SetActive(true);
                    userFavoriteSprite.enabled = true;
                    requestButton.SetActive(false);
                }
                else
                {
                    userFavoriteSprite.enabled = false;

                    //フレンド申請可能であり、選手リストボタンでフレンドお気に入り申請を送信していない場合はフレンド申請ボタンを表示する.
                    requestButton.SetActive(true);
                    removeButton.SetActive(false);
                    //CPU相手ならフレンド申請ボタンを押させない.
                    cbsRequestButton.ChangeGrayOutMode((ed.isCpuPlayer(friendData.player_id) || um.isFinishLeagueResultFriendRequest || ed.isS10CPUPlayer(friendData.player_id)));
                }
                break;
            case Caller.DebugAPI:
                userFavoriteSprite.enabled = true;
                break;
        }
    }

    private void SetLabelDisableValue(UILabel targetLabel)
    {
        // Centering is applied along with the "-" placeholder and is not reverted in the non-CPU
        // branch.
        targetLabel.alignment = NGUIText.Alignment.Center;
        targetLabel.text = "-";
    }

    /// <summary>
    /// All click handlers silently do nothing while fpm is null; only the friend request handler
    /// passes the displayed friendData on.
    /// </summary>
    public void OnClickFriendRequest()
    {
        if (fpm != null)
        {
            fpm.OnClickFriendRequest(friendData);
        }
    }

    public void OnClickFriendRequestCancel()
    {
        if (fpm != null)
        {
            fpm.OnClickFriendRequestCancel();
        }
    }

    public void OnClickFriendDelete()
    {
        if (fpm != null)
        {
            fpm.OnClickFriendDelete();
        }
    }

    public void OnClickFriendFavorite()
    {
        if (fpm != null)
        {
            fpm.OnClickFriendFavorite();
        }
    }

    public void OnClickFriendAcceptCancel()
    {
        if (fpm != null)
        {
            fpm.OnClickFriendAcceptCancel();
        }
    }

    public void OnClickFriendAcceptOk()
    {
        if (fpm != null)
        {
            fpm.OnClickFriendAcceptOk();
        }
    }
}
