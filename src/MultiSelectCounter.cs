/*
 * Keeps a selected count between a lower and an upper bound and shows it through two arrows, an
 * optional slider and a "current/possible" label. Initialize must run first: it reads whether the
 * slider is active, sets both bounds and computes rate, the slider distance for one count. Arrow
 * taps change the count and raise isUpdateOnButton, while slider moves only raise
 * isUpdateOnSlider. UpdateSliderOnButton and UpdateCountOnSlider then bring the other control in
 * line and refresh the label.
 */
using UnityEngine;

public class MultiSelectCounter : MonoBehaviour
{
    [SerializeField]
    private UISprite leftArrow;
    [SerializeField]
    private UISprite rightArrow;
    [SerializeField]
    private BoxCollider leftArrowCollider;
    [SerializeField]
    private BoxCollider rightArrowCollider;
    [SerializeField]
    private UISlider uiSlider;
    [SerializeField]
    private UILabel countLabel;
    [SerializeField]
    private BoxCollider sliderCollider;
    [SerializeField]
    private BoxCollider sliderThumbCollider;
    [SerializeField]
    private UISprite sliderThumbSprite;
    [SerializeField]
    private UISprite sliderForegroundSprite;


    /// <summary>
    /// Both flags are set by the input handlers and never cleared inside this class.
    /// </summary>
    [System.NonSerialized]
    public bool isUpdateOnSlider = false;
    [System.NonSerialized]
    public bool isUpdateOnButton = false;

    /// <summary>
    /// Floor for the upper bound. With the slider active, Initialize sets it one above the minimum,
    /// so max minus min is at least 1 and the division in rate stays defined.
    /// </summary>
    private int minMaxSelectableCnt = 2;
    public int maxSelectableCount
    {
        get
        {
            return possibleCount > minMaxSelectableCnt ? possibleCount : minMaxSelectableCnt;
        }
    }
    private int minSelectableCnt = 1;
    private int _currentCnt = 1;
    public int currentCnt
    {
        get
        {
            return _currentCnt;
        }
        set
        {
            // Every assignment is clamped, so IncreaseCnt at the top or DecreaseCnt at the bottom
            // leaves the count unchanged.
            _currentCnt = Mathf.Clamp(value, minSelectableCnt, maxSelectableCount);
        }
    }

    private int possibleCount = 0;

    private bool isSliderActive = false;

    private float rate = 0f;

    public int UpdateCountOnSlider()
    {
        if (isSliderActive)
        {
            // For example, minimum 1 and possibleCount 5 give rate 0.25, and slider value 0.5 maps
            // to RoundToInt(2) + 1 = 3.
            currentCnt = Mathf.RoundToInt(uiSlider.value / rate) + minSelectableCnt;
        }
        UpdateCurrentCount();
        return currentCnt;
    }

    public int UpdateSliderOnButton()
    {
        if (isSliderActive)
        {
            // Inverse of UpdateCountOnSlider: with rate 0.25 and minimum 1, count 4 puts the
            // slider at 0.25 × 3 = 0.75.
            uiSlider.value = rate * (currentCnt - minSelectableCnt);
        }
        UpdateCurrentCount();
        return currentCnt;
    }

    public void Initialize(int maxPossibleCnt, int defaultCnt = 1)
    {
        isSliderActive = uiSlider.gameObject.activeSelf;
        this.minSelectableCnt = defaultCnt;
        this.minMaxSelectableCnt = isSliderActive == false ? this.minSelectableCnt : this.minSelectableCnt + 1;
        possibleCount = maxPossibleCnt;

        leftArrow.color = Color.white;
        rightArrow.color = Color.white;

        ChangeGrayOutModeSlider(false);

        sliderForegroundSprite.gameObject.SetActive(true);

        if (isSliderActive)
        {

            if (possibleCount < minMaxSelectableCnt)
            {
                uiSlider.numberOfSteps = 2;
            }
            else if (possibleCount >= 99)
            {
                // At 99 or more possible counts the slider gets no step count; counts still come
                // out whole through RoundToInt.
                uiSlider.numberOfSteps = 0;
            }
            else
            {
                // One step per selectable count; for example, possibleCount 5 with default 1 gives
                // 5 steps.
                uiSlider.numberOfSteps = possibleCount + (1 - defaultCnt);
            }

            uiSlider.value = 0;
            uiSlider.ForceUpdate();
        }

        currentCnt = defaultCnt;
        if (isSliderActive)
        {
            rate = 1.0f / (maxSelectableCount - minSelectableCnt);
        }

        UpdateCurrentCount();

        // With one or no possible count, every control is grayed out and the thumb is parked
        // mid-track with the foreground hidden.
        if (possibleCount <= 1)
        {
            leftArrow.color = Color.gray;
            rightArrow.color = Color.gray;

            ChangeGrayOutModeSlider(true);
            uiSlider.numberOfSteps = 3;
            uiSlider.value = 0.5f;

            sliderForegroundSprite.gameObject.SetActive(false);
        }

    }

    void ChangeGrayOutModeSlider(bool isGray)
    {
        sliderThumbCollider.enabled = !isGray;
        sliderCollider.enabled = !isGray;
        sliderThumbSprite.color = !isGray ? Color.white : CommonButtonSetting.BgGray;

        leftArrowCollider.enabled = !isGray;
        rightArrowCollider.enabled = !isGray;
        leftArrow.color = !isGray ? Color.white : CommonButtonSetting.BgGray;
        rightArrow.color = !isGray ? Color.white : CommonButtonSetting.BgGray;
    }

    void UpdateCurrentCount()
    {
        // Max(1, …) makes possibleCount 0 display as "1/1".
        countLabel.text = TS.Utility.StringConcat(currentCnt, "/", Mathf.Max(1, possibleCount));

        if (possibleCount > 1)
        {
            leftArrow.color = currentCnt > minSelectableCnt ? Color.white : Color.gray;
            rightArrow.color = currentCnt < maxSelectableCount ? Color.white : Color.gray;
        }
    }

    public bool CanExecute()
    {
        // With possibleCount 0 the count is still at least the minimum, so this returns false.
        return currentCnt <= possibleCount;
    }

    public void IncreaseCnt()
    {
        currentCnt += 1;
        isUpdateOnButton = true;
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_TAB_CHOICE, SingleObject<ExternalData>.instance.getSEVolume);
    }

    public void DecreaseCnt()
    {
        currentCnt -= 1;
        isUpdateOnButton = true;
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_TAB_CHOICE, SingleObject<ExternalData>.instance.getSEVolume);
    }

    public void OnValueChangeOnSlider()
    {
        if (!isSliderActive)
        {
            return;
        }
        isUpdateOnSlider = true;
    }


}
