using UnityEngine;

/// <summary>
/// The look of a common button: its colour type (the base sprite and the label style), its
/// grayed-out (disabled) state and its size. Sits on the button's base sprite.
/// </summary>
public class CommonButtonSetting : MonoBehaviour
{
	public enum ButtonType
	{
		orange,
		green,
		yellow,
		blueGray,
		beige,
		wineRed,
		yellowGreen,
		panelOn,
		panelOff,
		TabSelect,
		TabNormal,
		Special03,
		Special04,
	}

	// Tint of a grayed-out button.
	public static readonly Color BgGray = new Color(0.5f, 0.5f, 0.5f, 1f);

	public ButtonType buttonType = ButtonType.orange;
	// The button this setting belongs to (set by CommonButton.Init).
	[HideInInspector]
	public CommonButton buttonPrefabBody;
	// Apply the type's sprite even when the prefab already shows one / restyle the label too.
	[HideInInspector]
	public bool forceOverride;
	[HideInInspector]
	public bool forceOverrideLabel;
	[HideInInspector]
	public bool isGrayOut;

	private UISprite baseSprite;
	private UILabel label;
	private BoxCollider boxCollider;

	public int width { get { Setup(); return baseSprite != null ? baseSprite.width : 0; } }

	public int height { get { Setup(); return baseSprite != null ? baseSprite.height : 0; } }

	// Finds the base sprite, the label and the collider of the button.
	public void Setup()
	{
		if (baseSprite != null)
		{
			return;
		}
		baseSprite = buttonPrefabBody != null ? buttonPrefabBody.baseBg : GetComponent<UISprite>();
		label = buttonPrefabBody != null ? buttonPrefabBody.label : GetComponentInChildren<UILabel>(true);
		boxCollider = GetComponent<BoxCollider>();
	}

	private void Start()
	{
		Setup();
		Apply();
	}

	// isSelected: a selected (tab) button takes no touches; labelText, when given, replaces the caption.
	public void SetButtonType(ButtonType type, bool isSelected = false, string labelText = null)
	{
		buttonType = type;
		Setup();
		if (boxCollider != null)
		{
			boxCollider.enabled = !isSelected && !isGrayOut;
		}
		if (labelText != null)
		{
			SetLabelText(labelText);
		}
		Apply();
	}

	// A grayed-out button is tinted and takes no touches.
	public void ChangeGrayOutMode(bool isGray)
	{
		isGrayOut = isGray;
		Setup();
		if (boxCollider != null)
		{
			boxCollider.enabled = !isGray;
		}
		Apply();
	}

	public void SetLabelText(string text)
	{
		Setup();
		if (label != null)
		{
			label.text = text;
		}
	}

	public void ResetSize(int w, int h)
	{
		Setup();
		if (baseSprite != null)
		{
			baseSprite.SetDimensions(w, h);
		}
		if (boxCollider != null)
		{
			boxCollider.size = new Vector3(w, h, 1f);
		}
	}

	private void Apply()
	{
		if (baseSprite != null)
		{
			if (forceOverride || string.IsNullOrEmpty(baseSprite.spriteName) || baseSprite.spriteName.StartsWith("btn_"))
			{
				baseSprite.spriteName = "btn_" + buttonType;
			}
			baseSprite.color = isGrayOut ? BgGray : Color.white;
		}
		CommonLabelSetting labelSetting = label != null ? label.GetComponent<CommonLabelSetting>() : null;
		if (labelSetting != null && (forceOverrideLabel || labelSetting.labelType == buttonType))
		{
			labelSetting.labelType = buttonType;
			labelSetting.ChangeGrayOutMode(isGrayOut);
		}
		else if (label != null)
		{
			label.color = isGrayOut ? new Color(0.8f, 0.8f, 0.8f) : Color.white;
		}
	}
}
