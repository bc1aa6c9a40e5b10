/*
 * Drives the scene header for a TransitMode: a title label or a character name block, an optional
 * back button, a help button and the label background colour. SetSceneLabel applies the mode's
 * SceneLabelContentsAsset. It records the title text, language id, colour and back-button flag,
 * which IsChangeHeaderText later compares with another asset. HelpButtonActive shows the help
 * button according to the scene manager's help state. A click then opens a description or help
 * dialog, chosen from the help state kept in ExternalData.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneLabelContents : MonoBehaviour
{
    public Transform contents;

    public GameObject BgParent;

    public UITexture buttonBg;

    public Collider buttonCollider;

    public UIEventTrigger trigger;

    public UILabel label;

    public UISprite labelBg;

    public UISprite bgFrame;

    public UISprite line;

    public UISprite subLabelBg;

    public UISprite labelBgMask;

    public UILabel unitName;

    public UILabel unitSubName;

    public UILabel unitNo;

    public UISprite unitBg;

    public GameObject rareGrid;

    public GameObject helpButton;

    public TextureString helpTextureString;

    [HideInInspector]
    public string text;

    public string lngID;

    public bool isBackButton;

    public List<UISprite> rareStar = new List<UISprite>();

    public SceneLabelContentsData labelContentsData;

    /// <summary>
    /// Last colour applied by SetLabelBgColor.
    /// </summary>
    private SceneLabelContentsAsset.LabelColor colorType = SceneLabelContentsAsset.LabelColor.Normal;

    public ExternalData ed => SingleObject<ExternalData>.instance;

    public SceneManager sm => SingleObject<SceneManager>.instance;

    public void Awake()
    {
    }

    public void SetTargetObject(GameObject _target)
    {
    }

    public void ResetLabelText()
    {
        label.text = string.Empty;
        lngID = string.Empty;
    }

    /// <summary>
    /// An asset with both a character name and a sub name always counts as a change. Otherwise the
    /// header is unchanged only when the label already shows the asset's language text, in the same
    /// colour, with the same back-button flag.
    /// </summary>
    public bool IsChangeHeaderText(SceneLabelContentsAsset _labelContentsData)
    {
        if (!string.IsNullOrEmpty(_labelContentsData.charaName) && !string.IsNullOrEmpty(_labelContentsData.charaSubName))
        {
            return true;
        }
        if (label.text == ed.GetLanguageData(_labelContentsData.language) && colorType == _labelContentsData.color)
        {
            return _labelContentsData.isBackButton != isBackButton;
        }
        return true;
    }

    /// <summary>
    /// Counts as disabled only when the asset has no language id, no character name and no back
    /// button.
    /// </summary>
    public bool IsDisableHeader(SceneLabelContentsAsset _labelContentsData)
    {
        if (string.IsNullOrEmpty(_labelContentsData.language) && string.IsNullOrEmpty(_labelContentsData.charaName))
        {
            return !_labelContentsData.isBackButton;
        }
        return false;
    }

    /// <summary>
    /// Builds a new SceneLabelContentsData on every call and returns its entry for the mode, or
    /// null.
    /// </summary>
    public SceneLabelContentsAsset GetLabelContentsData(TransitMode _mode)
    {
        SceneLabelContentsData sceneLabelContentsData = new SceneLabelContentsData();
        SceneLabelContentsAsset data = sceneLabelContentsData.GetData(_mode);
        if (data != null)
        {
            return data;
        }
        return null;
    }

    public void SetSceneLabel(TransitMode _mode)
    {
        // labelContentsData is replaced on every call, even when the mode has no entry.
        labelContentsData = new SceneLabelContentsData();
        SceneLabelContentsAsset data = labelContentsData.GetData(_mode);
        if (data != null)
        {
            // An asset with isChange false leaves the whole header as it is, including text and
            // lngID.
            if (!data.isChange)
            {
                return;
            }
            // Cleared first so the character branch ends with an empty title label.
            text = string.Empty;
            lngID = string.Empty;
            BgParent.SetActive(true);
            // The back button background is hidden through alpha, and the collider follows the
            // same flag so a hidden button cannot be clicked.
            buttonBg.alpha = (data.isBackButton ? 1f : 0f);
            helpTextureString.enabled = true;
            HelpButtonActive(data);
            buttonCollider.enabled = data.isBackButton;
            isBackButton = data.isBackButton;
            if (!string.IsNullOrEmpty(data.charaName))
            {
                unitName.text = data.charaName;
                unitSubName.text = data.charaSubName;
                unitNo.text = $"No.{data.charaId}";
                unitBg.enabled = true;
                // The character header replaces the regular background.
                BgParent.SetActive(false);
                Unit unit = null;
                // The first album unit whose albumId equals charaId picks the filled star sprite;
                // with no match, the normal enabled sprite is used.
                foreach (Unit value in ed.albumUnits.Values)
                {
                    if (value.albumId == data.charaId)
                    {
                        unit = value;
                        break;
                    }
                }
                string rareSprite = unit != null && unit.IsDegMixEnabled ? GameConfig.RareIconNameBlazing : GameConfig.RareIconNameEnable;
                // A rare value of 90 or more hides all the stars.
                if (data.rare >= 90)
                {
                    rareGrid.SetActive(false);
                }
                else
                {
                    rareGrid.SetActive(true);
                    // Stars below maxEvoRare are shown, and the first rare of them are filled.
                    // With rare 3 and maxEvoRare 5, three are filled, two are empty and the rest
                    // are hidden.
                    for (int i = 0; i < rareStar.Count; i++)
                    {
                        if (i < data.maxEvoRare)
                        {
                            rareStar[i].enabled = true;
                            if (i < data.rare)
                            {
                                rareStar[i].spriteName = rareSprite;
                            }
                            else
                            {
                                rareStar[i].spriteName = GameConfig.RareIconNameDisable;
                            }
                        }
                        else
                        {
                            rareStar[i].enabled = false;
                        }
                    }
                }
            }
            else
            {
                unitName.text = string.Empty;
                unitSubName.text = string.Empty;
                unitNo.text = string.Empty;
                unitBg.enabled = false;
                rareGrid.SetActive(false);
                lngID = data.language;
                text = ed.GetLanguageData(lngID);
            }
            SetLabelBgColor(data.color);
            label.text = text;
            // Empty text makes the label transparent instead of disabling it.
            label.alpha = (string.IsNullOrEmpty(text) ? 0f : 1f);
            // The title sits further right when the back button is shown.
            label.transform.localPosition = (data.isBackButton ? new Vector3(75f, -20f) : new Vector3(-45f, -20f));
            contents.localPosition = data.position;
        }
        else
        {
            // With no entry for the mode, only text is cleared; the label and the other widgets
            // keep their previous state.
            text = string.Empty;
        }
    }

    public void SetLabelBgColor(SceneLabelContentsAsset.LabelColor color)
    {
        // Defaults come first: main background, frame and line on, sub background and mask off,
        // gradient on, white outline. Each case then overrides only what differs.
        labelBg.enabled = true;
        subLabelBg.enabled = false;
        labelBgMask.enabled = false;
        label.applyGradient = true;
        bgFrame.enabled = true;
        line.enabled = true;
        label.effectColor = Color.white;
        switch (color)
        {
            // The White cases do not set labelBg.color, so the background keeps whatever colour an
            // earlier call set.
            case SceneLabelContentsAsset.LabelColor.White:
                labelBg.enabled = true;
                subLabelBg.enabled = true;
                labelBgMask.enabled = true;
                label.applyGradient = false;
                label.effectColor = Color.black;
                break;
            // Same as White, but the main background, frame and line are also hidden.
            case SceneLabelContentsAsset.LabelColor.White_RedFrame:
                labelBg.enabled = false;
                bgFrame.enabled = false;
                line.enabled = false;
                subLabelBg.enabled = true;
                labelBgMask.enabled = true;
                label.applyGradient = false;
                label.effectColor = Color.black;
                break;
            // Gold, Blue, Red and Yellow use the same values as the default case; Violet is the
            // only colour case with its own values.
            case SceneLabelContentsAsset.LabelColor.Gold:
                labelBg.color = new Color(1f, 136f / 255f, 51f / 255f);
                label.gradientTop = new Color(0.39215687f, 0.39215687f, 0.39215687f);
                label.gradientBottom = Color.black;
                break;
            case SceneLabelContentsAsset.LabelColor.Blue:
                labelBg.color = new Color(1f, 136f / 255f, 51f / 255f);
                label.gradientTop = new Color(0.39215687f, 0.39215687f, 0.39215687f);
                label.gradientBottom = Color.black;
                break;
            case SceneLabelContentsAsset.LabelColor.Red:
                labelBg.color = new Color(1f, 136f / 255f, 51f / 255f);
                label.gradientTop = new Color(0.39215687f, 0.39215687f, 0.39215687f);
                label.gradientBottom = Color.black;
                break;
            case SceneLabelContentsAsset.LabelColor.Violet:
                labelBg.color = new Color(0.46666667f, 12f / 45f, 0.6f);
                label.gradientTop = new Color(0.7764706f, 113f / 255f, 1f);
                label.gradientBottom = Color.black;
                break;
            case SceneLabelContentsAsset.LabelColor.Yellow:
                labelBg.color = new Color(1f, 136f / 255f, 51f / 255f);
                label.gradientTop = new Color(0.39215687f, 0.39215687f, 0.39215687f);
                label.gradientBottom = Color.black;
                break;
            default:
                labelBg.color = new Color(1f, 136f / 255f, 51f / 255f);
                label.gradientTop = new Color(0.39215687f, 0.39215687f, 0.39215687f);
                label.gradientBottom = Color.black;
                break;
        }
        // Recorded for IsChangeHeaderText.
        colorType = color;
    }

    public void HelpButtonActive(SceneLabelContentsAsset sceneLabelContentsAsset)
    {
        // A help state outside these three cases leaves the button as it was.
        switch (sm.stm.stpm.HelpButtonState())
        {
            case TransitModeParamData.HelpType.Non:
                helpButton.SetActive(false);
                break;
            case TransitModeParamData.HelpType.Description:
                // The asset's description id is stored on ExternalData so OnClickHelpButton can
                // open that description.
                ed.selectDescriptionIndex = sceneLabelContentsAsset.description_id;
                helpButton.SetActive(true);
                // The button goes to MaintenanceFunc only when both league maintenance checks
                // hold; otherwise it goes to NotMaintenanceFunc.
                if (ed.IsLeagueMaintenanceOnlyUseTeam() && ed.IsOnLeagueMaintenancePage())
                {
                    ed.MaintenanceFunc(helpButton);
                }
                else
                {
                    ed.NotMaintenanceFunc(helpButton);
                }
                break;
            case TransitModeParamData.HelpType.Help:
                helpButton.SetActive(true);
                if (ed.IsLeagueMaintenanceOnlyUseTeam() && ed.IsOnLeagueMaintenancePage())
                {
                    ed.MaintenanceFunc(helpButton);
                }
                else
                {
                    ed.NotMaintenanceFunc(helpButton);
                }
                break;
        }
    }

    public void OnClickHelpButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        // The dialog choice reads the help state from ExternalData, not from the scene manager
        // state that HelpButtonActive uses.
        switch (ed._transitParamHelp.helpButton_state)
        {
            case TransitModeParamData.HelpType.Non:
                break;
            case TransitModeParamData.HelpType.Description:
                sm.tm.OpenDescriptionDialog(ed.selectDescriptionIndex, null);
                break;
            case TransitModeParamData.HelpType.Help:
                sm.cm.OpenHelpPageDialog();
                break;
        }
    }

    public void OnClickBackButton()
    {
        // Back navigation is ignored while a tutorial is playing.
        if (!ed.isNowTutorialPlay)
        {
            sm.BackAction();
        }
    }
}
