/*
 * Renders a league plate from a title id. It maps the title to a league id through ExternalData,
 * then sets the label gradient, the glow root, the plate sprite, which labels are visible
 * according to plateType, and the league and title texts. When isDefaultDisable is set, Awake
 * hides the sprite and labels until the first SetLeaguePlate. The resulting leagueId is stored,
 * and SetGlossEffect and ResetToBeginningAllTween act on it only for leagues 6 and 7, so those two
 * methods do nothing useful before a SetLeaguePlate call.
 */
using UnityEngine;

public class LeagueLeaguePlate : MonoBehaviour
{
    public enum PlateType
    {
        Large,          //リーグとタイトルを表示
        Small,          //タイトルのみ表示
        LargeLeague,    //リーグのみ表示
        LargeTitle      //タイトルのみ表示
    }

    public PlateType plateType;

    public GameObject leaguePlateRoot;
    public UISprite leaguePlateSprite;
    public UILabel leagueLabel;
    public UILabel titleLabel;

    // リーグのグラデーション設定
    [System.Serializable]
    private class LeagueColor
    {
        public Color to;
        public Color from;

        public LeagueColor(Color to, Color from)
        {
            this.to = to;
            this.from = from;
        }
    }

    // リーグプレートの光るオプション
    public GameObject tweenRoot;
    public TweenColor tweenColor;
    public LeaguePlateGloss glossEffect1;
    public LeaguePlateGloss glossEffect2;

    /// <summary>
    /// Updated by every SetLeaguePlate call and read by the gloss methods.
    /// </summary>
    public uint leagueId = 0;
    public bool isDefaultDisable = true;

    private ExternalData ed
    {
        get { return SingleObject<ExternalData>.instance; }
    }

    //設定が終わるまで表示しない
    private void Awake()
    {
        if (isDefaultDisable)
        {
            leaguePlateSprite.gameObject.SetActive(false);
            leagueLabel.gameObject.SetActive(false);
            titleLabel.gameObject.SetActive(false);
        }
    }

    //seasonは今は入ってない
    public void SetLeaguePlate(uint seasonId, uint titleId)
    {
        // Passes on only titleId; seasonId has no effect.
        SetLeaguePlate(titleId);
    }

    public void SetLeaguePlate(uint titleId)
    {
        leaguePlateSprite.gameObject.SetActive(true);
        leagueLabel.applyGradient = true;

        //デフォルトリーグフレーム表示回避
        if (titleId == 0)
        {
            // A title id of 0 is displayed as title 1, both for the league lookup and for the
            // label texts below.
            titleId = 1;
        }

        leagueId = ed.GetLeagueId(titleId);
        RTPvPChampLeagueListData leagueData = ed.GetLeagueLeagueDataFromLeagueId(leagueId);

        // leagueDataが見つからない場合はデフォルトクラスに初期化する
        if (leagueData == null)
        {
            // A default instance keeps the gradient code below from reading a null leagueData when
            // the lookup fails.
            leagueData = new RTPvPChampLeagueListData();
        }

        switch (leagueId)
        {
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
            case 6:
            case 7:
                // Leagues 1 to 7 take their label gradient from the league data, with each channel
                // cast to byte and alpha fixed at 255. Any other league id gets a fully
                // transparent gradient.
                leagueLabel.gradientTop = (Color32)new Color32((byte)leagueData.colorGradationTop.r, (byte)leagueData.colorGradationTop.g, (byte)leagueData.colorGradationTop.b, 255);
                leagueLabel.gradientBottom = (Color32)new Color32((byte)leagueData.colorGradationBottom.r, (byte)leagueData.colorGradationBottom.g, (byte)leagueData.colorGradationBottom.b, 255);
                break;
            default:
                leagueLabel.gradientTop = new Color32(0,0,0,0);
                leagueLabel.gradientBottom = new Color32(0,0,0,0);
                break;
        }

        // The glow root is active only for leagues 6 and 7, the same ids the gloss methods accept.
        switch (leagueId)
        {
            case 6:
            case 7:
                tweenRoot.SetActive(true);
                break;
            default:
                tweenRoot.SetActive(false);
                break;
        }

        //leagueがなかったら、強制的に表示なしに
        leaguePlateRoot.SetActive(!(leagueId == 0 || titleId == 0));

        // Small and LargeTitle show only the title label, and LargeLeague shows only the league
        // label. Large, or any other value, shows both labels. Only Small uses the small plate
        // sprite.
        switch (plateType)
        {
            case PlateType.Small:                   //リーグプレートスモールサイズ
                leagueLabel.gameObject.SetActive(false);
                titleLabel.gameObject.SetActive(true);
                leaguePlateSprite.spriteName = ed.GetSmallLeaguePlateSpriteName(leagueId);
                break;
            case PlateType.LargeLeague:
                leagueLabel.gameObject.SetActive(true);
                titleLabel.gameObject.SetActive(false);
                leaguePlateSprite.spriteName = ed.GetLargeLeaguePlateSpriteName(leagueId);
                break;
            case PlateType.LargeTitle:
                leagueLabel.gameObject.SetActive(false);
                titleLabel.gameObject.SetActive(true);
                leaguePlateSprite.spriteName = ed.GetLargeLeaguePlateSpriteName(leagueId);
                break;
            default:
                leagueLabel.gameObject.SetActive(true);
                titleLabel.gameObject.SetActive(true);
                leaguePlateSprite.spriteName = ed.GetLargeLeaguePlateSpriteName(leagueId);
                break;
        }

        leagueLabel.text = ed.GetLeagueLeagueText(titleId);
        titleLabel.text = ed.GetLeagueTitleText(titleId);
    }

    public void SetLeaguePlate(PlateType plateType, uint seasonId, uint titleId)
    {
        // The plate type is stored, so later SetLeaguePlate(titleId) calls keep using it; seasonId
        // is ignored.
        this.plateType = plateType;
        SetLeaguePlate(titleId);
    }

    public void SetGlossEffect(bool isActive)
    {
        // Calls for any league other than 6 or 7 return immediately; each gloss effect is optional
        // and skipped when unassigned.
        if (leagueId != 6 && leagueId != 7)
        {
            return;
        }

        if (glossEffect1 != null)
        {
            glossEffect1.gameObject.SetActive(isActive);
        }
        if (glossEffect2 != null)
        {
            glossEffect2.gameObject.SetActive(isActive);
        }
    }

    public void ResetToBeginningAllTween()
    {
        // Uses the same league 6 and 7 gate as SetGlossEffect, so the reset applies only to plates
        // whose glow is active.
        if (leagueId != 6 && leagueId != 7)
        {
            return;
        }

        if (glossEffect1 != null)
        {
            glossEffect1.ResetToBeginningAllTween();
        }
        if (glossEffect2 != null)
        {
            glossEffect2.ResetToBeginningAllTween();
        }
    }

}
