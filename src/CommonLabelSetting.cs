/*
 * Sizes a UILabel inside its frame and gives it either a grayed or a normal look. Start caches the
 * label, fits it to the frame and applies the stored isGray flag through ChangeGrayOutMode.
 * ChangeGrayOutMode can be called again later to switch looks, and in the normal look the gradient
 * depends on labelType.
 */
using UnityEngine;

public class CommonLabelSetting : MonoBehaviour
{
    /// <summary>
    /// Inset added to the smaller of the frame size and the configured size. With frame width 200
    /// and width 180, the label width becomes 180 - 10 = 170.
    /// </summary>
    private int Margin => -10;

    public CommonButtonSetting.ButtonType labelType;

    public bool isGray;

    public int depth = 0;

    public int width = 0;

    public int height = 0;

    public bool isButtonLabel = false;

    private UILabel label;

    public UISprite frame;

    private void Start()
    {
        label = GetComponent<UILabel>();
        // Both the label and the frame must be present; otherwise no depth, sizing or styling is
        // applied at start.
        if (label == null || frame == null)
        {
            return;
        }
        label.pivot = UIWidget.Pivot.Center;
        label.depth = depth;
        if (frame != null)
        {
            // A configured size of 0 keeps the label's current size on that axis.
            if (width != 0)
            {
                // Max(1, ...) keeps the size positive. Frame width 5 and width 8 give min 5, then
                // 5 - 10 = -5, which is clamped to 1.
                label.width = Mathf.Max(1, Mathf.Min(frame.width, width) + Margin);
            }

            if (height != 0)
            {
                label.height = Mathf.Max(1, Mathf.Min(frame.height, height) + Margin);
            }
        }
        else
        {
            label.width = width;
            label.height = height;
        }
        ChangeGrayOutMode(isGray);
    }

    /// <summary>
    /// The flag is stored even when no label is cached yet, so Start's later call applies it.
    /// </summary>
    public void ChangeGrayOutMode(bool _isGray)
    {
        isGray = _isGray;
        if (!(label == null))
        {
            if (isGray)
            {
                Color red3 = new Color(0.8f, 0.8f, 0.8f);
                label.color = red3;
                label.effectStyle = UILabel.Effect.Outline8;
                label.effectColor = new Color(0f, 0f, 0f);
                label.effectDistance = new Vector2(1f, 1f);
                label.applyGradient = true;
                // The gradient runs from the label colour just set down to mid gray.
                label.gradientTop = label.color;
                label.gradientBottom = new Color(0.5019608f, 0.5019608f, 0.5019608f);
            }
            else
            {
                label.color = new Color(1f, 1f, 1f);
                label.effectStyle = UILabel.Effect.Outline8;
                label.effectColor = new Color(0f, 0f, 0f);
                label.effectDistance = new Vector2(2f, 2f);
                // Types not listed here leave applyGradient and the gradient colours as they were,
                // including the gray values left by an earlier grayed call.
                switch (labelType)
                {
                    case CommonButtonSetting.ButtonType.beige:
                    case CommonButtonSetting.ButtonType.orange:
                    case CommonButtonSetting.ButtonType.wineRed:
                    case CommonButtonSetting.ButtonType.yellow:
                    case CommonButtonSetting.ButtonType.green:
                    case CommonButtonSetting.ButtonType.blueGray:
                    case CommonButtonSetting.ButtonType.yellowGreen:
                        label.applyGradient = true;
                        label.gradientTop = label.color;
                        // The top stays at the label colour and only the bottom colour is fixed
                        // for these types.
                        label.gradientBottom = new Color(1f, 224f / 255f, 32f / 255f);
                        break;
                    case CommonButtonSetting.ButtonType.panelOn:
                    case CommonButtonSetting.ButtonType.panelOff:
                        label.applyGradient = false;
                        break;
                }
            }
            // The position offset is applied on every call, in both looks.
            if (isButtonLabel)
            {
                label.transform.localPosition = new Vector3(-4f, 6f, 0f);
            }
        }
    }
}
