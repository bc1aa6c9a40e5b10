/*
 * Drives the league entry of the home carousel: Initialize reads the league open data and the
 * maintenance list once, and each LateUpdate after initialization rereads them and runs SetLeague.
 * When the league is closed, SetLeague grays the entry, shows a closed message and removes the
 * campaign item. When it is open, SetLeague scrolls the lock-condition text, tracks season changes
 * to rebuild the campaign item, and writes a season-specific time label. The SetLockState
 * coroutine fills the lock-condition text once, from the first LateUpdate, and waits a frame for
 * the label width before computing the scroll range that SetLeague uses.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using Net;

public class HomeListItemLeague : HomeListItem
{
    // UI項目.
    public UILabel limitTimeLabel = null;       // 残り時間.
    public GameObject limitTimeRoot = null;     // 残り時間のルート.
    public UILabel lockStateLabel = null;       // 解放条件状態.
    public UIPanel lockStatePanel = null;       // 解放条件状態のパネル.
    public GameObject lockStateRoot = null;     // 解放条件のルート.
    public PrefabLinkPlayer ux = null;          // prefabにあるアニメーション.
	public GameObject campainParent;			// キャンペーンの親.

    private CampaignItemController campaignController;
    private List<BattleParticle> effects = new List<BattleParticle> ();

    // ----------- プライベート変数 ------------.
    private ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
    private NetworkManager nm { get { return SingleObject<NetworkManager>.instance; } }
    private SceneManager sm { get { return SingleObject<SceneManager>.instance; } }

    /// <summary>
    /// Current lock-label position; SetLeague moves its x left by LockStateScrollValue each frame
    /// and wraps it between -lockLabelScrollWidth and +lockLabelScrollWidth.
    /// </summary>
    private Vector3 lockStatePosition;                      // 解放条件の文字座標.
    /// <summary>
    /// Half the label width plus half the panel width, so the text starts just past one panel edge
    /// and leaves past the other; e.g. a label of 300 and a panel of 200 give 250.
    /// </summary>
    private int lockLabelScrollWidth;                       // 解放条件のスクロールの長さ.
    private const float LockStateScrollValue = 1f;          // スクロール値.
    /// <summary>
    /// True only when open data exists and ServiceUnavailableRtpvp2 is absent from the maintenance
    /// status list; recomputed every LateUpdate.
    /// </summary>
    private bool isOpen;                                    // 開催中か.
    private RtPvP2OpenData openData = null;                  // ランクリーグのオープンデータ.
    private RTPvPChampSeasonData.SeasonType seasonType;     // シーズン状態.
    /// <summary>
    /// Season from the previous open-state refresh; CreateCampaign compares it with seasonType to
    /// decide whether the current campaign item must be destroyed.
    /// </summary>
    private RTPvPChampSeasonData.SeasonType preSeasonType;  // 過去のシーズン状態.
    /// <summary>
    /// Reset in Start, so the first LateUpdate starts SetLockState and no later frame starts it
    /// again.
    /// </summary>
    private bool isLockStateInitialize;                     // 解放条件のテキスト初期化済みか.

    public override ItemType GetItemType()
    {
        return ItemType.League;
    }

    // 初期化を行う.
    public override void Initialize(HomeRollListAdviser _rollListAdviser, HomeManager _hm)
    {
        base.Initialize(_rollListAdviser, _hm);

        openData = ed.getLeagueOpenData;

        // 開催中か.
        isOpen = (openData != null && !ed.mainteFunctionStatusCodeList.Contains(StatusCode.ServiceUnavailableRtpvp2));

        // リーグの設定.
        SetLeague();

        // シーズン状態.
        preSeasonType = ed.GetCurrentLeagueSeasonType(ed.getLeagueOpenData);
        seasonType = preSeasonType;

        // キャンペーン生成.
        CreateCampaign();

        // 解放状態を非表示.
        lockStateRoot.SetActive(false);

        // The particle list is fetched after the first SetLeague, so that call updates no particle
        // render queues.
        effects = ux.GetPlayerComponents<BattleParticle>();
    }

    private void Start()
    {
        isLockStateInitialize = false;
    }

    private void LateUpdate()
    {
        // Started here, before the isInitialize check. SetLockState reads isOpen at that moment,
        // so if the league is closed then, the lock text is never filled.
        if (!isLockStateInitialize)
        {
            StartCoroutine(SetLockState());
            isLockStateInitialize = true;
        }

        if (!isInitialize)
        {
            return;
        }

        openData = ed.getLeagueOpenData;

        // 開催中か.
        isOpen = (openData != null && !ed.mainteFunctionStatusCodeList.Contains(StatusCode.ServiceUnavailableRtpvp2));

        SetLeague ();
    }

    // リーグの設定を行う.
    private void SetLeague()
    {
        ux.SetActiveTarget(isOpen);

        if(isOpen)
        {
            foreach (BattleParticle effect in effects)
            {
                // Puts each particle one render queue above the panel's starting render queue.
                effect.renderQueue = panel.startingRenderQueue + 1;
            }

            // Scrolls only when SetLockState left text in the label; e.g. with a width of 250, x
            // steps 250, 249, … -250, and on reaching -251 it is reset to 250 before being
            // applied.
            if (!String.IsNullOrEmpty(lockStateLabel.text))
            {
                // 解放条件のスクロール.
                lockStatePosition.x -= LockStateScrollValue;
                if (lockStatePosition.x < -lockLabelScrollWidth)
                {
                    lockStatePosition.x = lockLabelScrollWidth;
                }
                lockStateLabel.transform.localPosition = lockStatePosition;
            }

            // 以前のシーズン状態.
            preSeasonType = seasonType;

            // シーズン状態.
            seasonType = ed.GetCurrentLeagueSeasonType(ed.getLeagueOpenData);

            // キャンペーン生成.
            CreateCampaign();

            // 開催中のラベルをセットする.
            SetOpenLabel();
        }
        else
        {
            // Closed: grays the inherited background and texture string and shows the closed
            // message in white in the time label.
            bg.color = Color.gray;
            textureString.color = Color.gray;

            limitTimeLabel.color = Color.white;
            limitTimeLabel.text = ed.GetLanguageData("system_1074");
            limitTimeRoot.SetActive(true);

            // キャンペーンを破棄する.
            if (campaignController != null)
            {
                Destroy(campaignController.gameObject);
            }

            // 解放条件状態を非表示にする.
            lockStateRoot.SetActive(false);
        }
    }

    private void CreateCampaign()
    {
        // キャンペーン削除.
        if (seasonType != preSeasonType && campaignController != null)
        {
            Destroy(campaignController.gameObject);
        }

        // キャンペーン生成.
        if (campaignController != null)
        {
            return;
        }

        // Passes the field by ref, so the call can store the created item in campaignController.
        hm.cm.campaignUIManager.CreateCampainItem(ref campaignController, CampaignUIManager.CampaignType.RTPvP2, campainParent.transform);
    }

    private void SetOpenLabel()
    {
        // Chooses the time-label text by season; only the Exhibition and default cases can hide
        // the label root.
        switch (seasonType)
        {
            case RTPvPChampSeasonData.SeasonType.Prelim:
                limitTimeRoot.SetActive(true);
                // Checked in priority order: final joined, final-join count remaining (with the
                // time left until ed_date_p), prelim title completed, otherwise the fallback text.
                if (ed.isCompleteJoinFinal)
                {
                    limitTimeLabel.text = ed.GetLanguageData("system_1174");
                }
                else if (ed.isRemainFinalJoinCount)
                {
                    limitTimeLabel.text = string.Format("{0}{1}", ed.GetLanguageData("system_1078"), ed.GetLeagueRemainTimeString(openData.ed_date_p));
                }
                else if (ed.isCompletePrelimTitle)
                {
                    limitTimeLabel.text = ed.GetLanguageData("system_1173");
                }
                else
                {
                    limitTimeLabel.text = ed.GetLanguageData("system_1083");
                }
                break;
            case RTPvPChampSeasonData.SeasonType.Final:
                limitTimeRoot.SetActive(true);
                if (ed.isCompleteJoinFinal)
                {
                    DateTime now = TimeUtility.GetNow();
                    bool isStartTimeType = false;

                    // GetGuerrillaOpenState takes the opening hours, the current time and
                    // ed_date_f, and returns the time to count toward. It also sets
                    // isStartTimeType, which selects system_1080 instead of system_1079 as the
                    // prefix.
                    string remainString = ed.GetLeagueRemainTimeString(ed.GetGuerrillaOpenState(openData.hours, now, openData.ed_date_f, out isStartTimeType));

                    limitTimeLabel.text = string.Format("{0}{1}", ed.GetLanguageData(!isStartTimeType ? "system_1079" : "system_1080"), remainString);
                }
                else
                {
                    limitTimeLabel.text = ed.GetLanguageData("system_1084");
                }
                break;
            case RTPvPChampSeasonData.SeasonType.Exhibition:
                // Shows the time left until op_date_f only after the prelim has ended; otherwise
                // the label is cleared and hidden.
                if (ed.isEndPrelim)
                {
                    limitTimeRoot.SetActive(true);
                    limitTimeLabel.text = string.Format("{0}{1}", ed.GetLanguageData("system_1079"), ed.GetLeagueRemainTimeString(openData.op_date_f));
                }
                else
                {
                    limitTimeLabel.text = string.Empty;
                    limitTimeRoot.SetActive(false);
                }
                break;
            default:
                limitTimeLabel.text = string.Empty;
                limitTimeRoot.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// 解放条件を設定する.
    /// </summary>
    private IEnumerator SetLockState()
    {
        // Returns without setting any text, so lockStateRoot stays hidden as Initialize left it.
        if (!isOpen)
        {
            yield break;
        }

        // Checks the beginner achievement first, then the league tutorial battle, and shows the
        // text for the first unmet condition; with both met, the label is cleared and hidden.
        if (!ed.isCompleteBeginnerAchievement)
        {
            lockStateLabel.text = ed.GetLanguageData("system_941");
            lockStateRoot.SetActive(true);
        }
        else if (!ed.isCompleteLeagueTutorialBattle)
        {
            lockStateLabel.text = ed.GetLanguageData("system_942");
            lockStateRoot.SetActive(true);
        }
        else
        {
            lockStateLabel.text = string.Empty;
            lockStateRoot.SetActive(false);
        }

        // 幅が更新されるのを待つ.
        yield return null;

        // Runs one frame later so that lockStateLabel.width reflects the new text; an empty label
        // leaves the scroll range and start position unset.
        if (!String.IsNullOrEmpty(lockStateLabel.text))
        {
            lockLabelScrollWidth = (lockStateLabel.width / 2) + ((int)lockStatePanel.width / 2);
            lockStatePosition = new Vector3(lockLabelScrollWidth, lockStateLabel.transform.localPosition.y, lockStateLabel.transform.localPosition.z);
        }
    }

    /// <summary>
    /// リーグをクリックした時の処理
    /// </summary>
    public void OnClickLeague()
    {
        // During the tutorial only an item with isOn set reacts; otherwise the sound plays and
        // UIManager handles the league click.
        if (SingleObject<ExternalData>.instance.isNowTutorialPlay && !isOn) { return; }
        SingleObject<AudioManager>.instance.SE_UI_play (AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
        SingleObject<UIManager>.instance.OnClickLeague();
        if (SingleObject<ExternalData>.instance.isNowTutorialPlay && !isOn) { return; }
    }
}
