/*
 * Drives the league battle confirm button by re-checking every frame, from the shared ExternalData
 * singleton, whether a battle is allowed. Start, Update and Initialize all call UpdateButton,
 * which either disables everything during battle maintenance or asks CanBattle. CanBattle runs the
 * checks for the current season type; on the first failed check it shows the caution button and
 * records the reason in cautionType. OnClickCautionButton later reads that stored reason to choose
 * which explanation dialog to open. Initialize must run before clicks do anything, because it
 * stores the click handler, transit mode and page manager those clicks use.
 */
using UnityEngine;

public class LeagueConfirmButton : MonoBehaviour
{
    private enum CautionType
    {
        TutorialAchievement,
        NotFight,
        ViolateSpecialRule,
        NotCompleteJoinFinal,
        CompleteJoin_NotOpenFinal
    }

    /// <summary>
    /// Description dialog ids picked in OnClickCautionButton for the TutorialAchievement caution,
    /// depending on ed.transitParamTo.
    /// </summary>
    public const int DESCRIPTIONEDITOR_LEAGUE_TOPNOTACHIEVED_ID = 58;
    public const int DESCRIPTIONEDITOR_LEAGUE_BRIGADETEAMLOCKED_ID = 125;

    public UISprite bgSprite;
    public UITexture labelTexture;

    public UILabel streakLabel;
    public GameObject streakObject;

    public BoxCollider buttonCollider;
    public TweenColor buttonTween;

    public GameObject cautionButton;
    public TweenAlpha tweenAlpha;

    /// <summary>
    /// Stays null until Initialize, so OnClickLeagueConfirm does nothing before then.
    /// </summary>
    private System.Action onClickHandler = null;
    /// <summary>
    /// Written only by SetCautionButton inside CanBattle, so it always holds the reason from the
    /// most recent failed check that OnClickCautionButton will explain.
    /// </summary>
    private CautionType cautionType;

    /// <summary>
    /// Read only in the ViolateSpecialRule dialog callback, to decide whether mpb plays the
    /// violation animation.
    /// </summary>
    private TransitMode transitMode;
    private ManagerPageBase mpb;

    private ExternalData ed
    {
        get { return SingleObject<ExternalData>.instance; }
    }

    private SceneManager sm
    {
        get { return SingleObject<SceneManager>.instance; }
    }

    public void Start()
    {
        UpdateButton();
    }

    /// <summary>
    /// Polling every frame keeps the enabled state and caution in step with ExternalData changes
    /// without any event wiring; it also means CanBattle runs once per frame.
    /// </summary>
    private void Update()
    {
        UpdateButton();
    }

    // 初期化
    public void Initialize(System.Action clickHandler, TransitMode _transitMode, ManagerPageBase mpb)
    {
        onClickHandler = clickHandler;
        // Puts this button and all its children on the parent's layer; this needs the object to
        // already have a parent.
        gameObject.SetLayerRecursively(this.transform.parent.gameObject.layer);
        transitMode = _transitMode;
        this.mpb = mpb;

        UpdateButton();

        // The streak is read once here, so the streak display does not refresh on later frames.
        uint leaguePlayingWinningStreak = ed.selectedLeagueWinningStreak;

        // The streak object only appears from 2 wins upward, while the label gets text for any
        // nonzero value; for example, streak 1 formats the label but keeps it hidden, and streak 0
        // leaves the label empty.
        streakObject.gameObject.SetActive(1 < leaguePlayingWinningStreak);
        streakLabel.text = leaguePlayingWinningStreak != 0 ?
          string.Format(ed.GetLanguageData("common_name_734"), leaguePlayingWinningStreak) : string.Empty;
    }

    public void UpdateButton()
    {
        // During maintenance, CanBattle is not called, so cautionType keeps whatever value it last
        // had, while the caution and streak objects are simply hidden.
        if (ed.IsLeagueMaintenanceOnlyUseTeam())
        {
            // 戦闘メンテ中
            cautionButton.SetActive(false);
            streakObject.SetActive(false);
            SetEnabled(false);
        }
        else
        {
            // 戦闘ボタンの有効、無効設定
            SetEnabled(CanBattle());
        }
    }

    /// <summary>
    /// Besides returning the result, this shows or hides the caution button as a side effect; a
    /// season type not listed here, or one whose checks all pass, ends in DisableCautionButton and
    /// true.
    /// </summary>
    private bool CanBattle()
    {
        //今リーグ順位決定戦シーズン開催中
        switch (ed.GetCurrentLeagueSeasonType(ed.getLeagueOpenData)) 
        {
            case RTPvPChampSeasonData.SeasonType.Academy:
                //リーグチュートリアル未達成
                if (!ed.isCompleteBeginnerAchievement)
                {
                    SetCautionButton(CautionType.TutorialAchievement);
                    return false;
                }
                break;

            case RTPvPChampSeasonData.SeasonType.Prelim:
                //指定ルール違反
                if (ed.IsViolateSpecialRules())
                {
                    SetCautionButton(CautionType.ViolateSpecialRule);
                    return false;
                }
                break;

            // The three Final checks run in order and the first failure wins; for example, a
            // player who has not qualified sees NotCompleteJoinFinal even if the final is also not
            // open.
            case RTPvPChampSeasonData.SeasonType.Final:
                //決勝出場条件を満たしていない
                if (!ed.isCompleteJoinFinal)
                {
                    SetCautionButton(CautionType.NotCompleteJoinFinal);
                    return false;
                }

                //決勝がオープンしていない
                if (!ed.isOpenFinal)
                {
                    SetCautionButton(CautionType.CompleteJoin_NotOpenFinal);
                    return false;
                }

                //指定ルール違反
                if (ed.IsViolateSpecialRules())
                {
                    SetCautionButton(CautionType.ViolateSpecialRule);
                    return false;
                }
                break;
        }

        DisableCautionButton();
        return true;
    }

    //リーグ戦ボタンが押されたら
    public void OnClickLeagueConfirm()
    {
        if (onClickHandler != null)
        {
            onClickHandler();
        }
    }

    // 警告ボタンをアクティブにして、キャプションを差し替える
    private void SetCautionButton(CautionType _cautionType)
    {
        // Visibility is captured before activating, so the fade restarts only on a hidden-to-shown
        // change; because CanBattle runs every frame, restarting it unconditionally would replay
        // the fade each frame.
        var activeButton = cautionButton.activeInHierarchy;
        cautionButton.SetActive(true);
        cautionType = _cautionType;

        // 以前とactive状態が異なる場合はアルファのTweenを実行
        if (!activeButton)
        {
            tweenAlpha.Restart();
        }
    }

    private void DisableCautionButton()
    {
        cautionButton.SetActive(false);
    }

    public void OnClickCautionButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

        switch (cautionType)
        {
            case CautionType.TutorialAchievement:
                // TopNotAchieved transit mode shows dialog 58; any other transit mode shows 125.
                int descriptID = ed.transitParamTo == TransitMode.League_TopNotAchieved ?
                    DESCRIPTIONEDITOR_LEAGUE_TOPNOTACHIEVED_ID : DESCRIPTIONEDITOR_LEAGUE_BRIGADETEAMLOCKED_ID;
                sm.tm.OpenDescriptionDialog(descriptID, null);
                break;

            case CautionType.NotFight:
                // The dialog handler just invokes the continuation it is given, adding no action
                // of its own; the prelim league and title texts come from ed.selectedCycleId.
                SingleObject<CommonManager>.instance.OpenConfirmDialog(
                CommonManager.ConfirmDialogType.LeagueWaitFinishPrelim,
                delegate(System.Action callback)
                {
                    callback();
                    return;
                },
                ed.GetPrelimLeagueString(ed.selectedCycleId),
                ed.GetPrelimTitleString(ed.selectedCycleId));
                break;

            case CautionType.ViolateSpecialRule:
                //指定ルールに異常
                SingleObject<TutorialManager>.instance.OpenDescriptionDialog(119, () =>
                {
                    if (transitMode == TransitMode.League_BrigadeTeam)
                    {
                        mpb.leaguePageManager.CheckAndPlayViolateAnim();
                    }
                });
                break;

            case CautionType.CompleteJoin_NotOpenFinal:
                SingleObject<CommonManager>.instance.OpenConfirmDialog(
                CommonManager.ConfirmDialogType.LeaguNotOpenFinal,
                delegate(System.Action callback)
                {
                    callback();
                    return;
                });
                break;

            case CautionType.NotCompleteJoinFinal:
                SingleObject<CommonManager>.instance.OpenConfirmDialog(
                CommonManager.ConfirmDialogType.LeaguNotCompleteJoinFinal,
                delegate(System.Action callback)
                {
                    callback();
                    return;
                });
                break;
        }
    }

    //有効、無効を設定する
    private void SetEnabled(bool enabled)
    {
        // bgSprite has no null check, unlike the optional parts in UpdateEnabled, so it has to be
        // assigned.
        bgSprite.color = !enabled ? Color.gray : Color.white;
        UpdateEnabled(enabled);
    }

    //有効、無効を反映させる
    private void UpdateEnabled(bool enabled)
    {
        // These use Unity's object truth test, so unassigned or destroyed components are skipped
        // rather than throwing.
        if (labelTexture)
        {
            labelTexture.color = !enabled ? Color.gray : Color.white;
        }
        if (buttonCollider)
        {
            buttonCollider.enabled = enabled;
        }
        if (buttonTween)
        {
            buttonTween.enabled = enabled;
        }
    }
}
