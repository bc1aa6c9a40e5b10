using System;
using UnityEngine;

/// <summary>
/// Settings and state of a page that shows the common dialog: the dialog is built once from
/// windowPrefab over the page's placeholder background (windowBg), SetState stores its texts and
/// answers, UpdateUI writes them into the dialog. The page's OnClick handlers (given to
/// CreateWindow) pass the player's answer on with Answer.
/// </summary>
[Serializable]
public class CommonDialogSetting
{
	public enum verticalPoint
	{
		top,
		center,
		bottom,
	}

	// Space between the two buttons of a yes/no dialog.
	private const int buttonSpanX = 32;

	public CommonDialogBase windowPrefab;
	public Tween pageTween;
	public UISprite windowBg;

	protected CommonDialogBase windowObject;
	protected UISprite originalBg;
	protected UILabel headerLabel;
	protected UILabel bodyLabel;
	protected string headerText = string.Empty;
	protected string bodyText = string.Empty;
	protected string yesButtonText = string.Empty;
	protected string noButtonText = string.Empty;
	protected Action<Action> yesCallback;
	protected Action<Action> noCallback;
	protected bool useTitleBox;
	// The labels of the window's buttons as they were made (read at the first UpdateUI).
	protected string[] ownButtonTexts;
	// Set by SetState until UpdateUI has shown the new state.
	[NonSerialized]
	public bool isStateChanged;

	public int originalWidth { get; protected set; }
	public int originalHeight { get; protected set; }

	public CommonDialogBase window
	{
		get { return windowObject; }
	}

	protected ExternalData ed
	{
		get { return SingleObject<ExternalData>.instance; }
	}

	/// <summary>
	/// Builds the dialog under root (once). label, when given, is a body label of the page that
	/// is used instead of the dialog's own body.
	/// </summary>
	public CommonDialogBase CreateWindow(Transform root, UILabel label = null)
	{
		if (windowObject != null || windowPrefab == null || windowBg == null)
		{
			return windowObject;
		}
		windowObject = ResourceManager.CreateObject<CommonDialogBase>(windowPrefab.gameObject, root);
		if (originalBg == null)
		{
			originalBg = windowBg;
			originalWidth = originalBg.width;
			originalHeight = originalBg.height;
			// The page's own background only gives the size; the dialog's background is shown.
			originalBg.enabled = false;
		}
		windowBg = windowObject.baseBg;
		windowBg.transform.localPosition = originalBg.transform.localPosition;
		windowBg.width = originalWidth;
		windowBg.height = originalHeight;
		windowBg.depth = originalBg.depth;
		if (windowObject.contents != null)
		{
			windowObject.contents.depth = windowBg.depth + 1;
		}
		headerLabel = windowObject.titleLabel;
		bodyLabel = windowObject.bodyLabel;
		if (label != null)
		{
			if (bodyLabel != null)
			{
				bodyLabel.gameObject.SetActive(false);
			}
			bodyLabel = label;
		}
		if (pageTween != null && pageTween.isAutoColors)
		{
			AddTweenAlpha(windowObject.gameObject);
		}
		return windowObject;
	}

	public CommonDialogBase CreateWindow(Transform root, Action onYesClick, Action onNoClick = null, UILabel label = null)
	{
		CreateWindow(root, label);
		CreateButton(onYesClick, onNoClick);
		return windowObject;
	}

	/// <summary>
	/// One centred button (yes only) or two (no on the left, yes on the right); buttons[0] is
	/// always the yes button (CommonDialogBase.WindowButton.Ok).
	/// </summary>
	public void CreateButton(Action onYesClick, Action onNoClick)
	{
		if (windowObject == null || windowObject.buttons.Length > 0 || windowObject.buttonPrefab == null)
		{
			return;
		}
		CommonButton[] buttons = windowObject.CreateButton(onNoClick == null ? 1 : 2);
		buttons[0].setting.SetButtonType(CommonButtonSetting.ButtonType.orange);
		buttons[0].callback = onYesClick;
		if (buttons.Length == 1)
		{
			SetAnchorPoint(buttons[0].baseBg, windowBg.transform, buttons[0].originalWidth, buttons[0].originalHeight, verticalPoint.bottom, 0, windowObject.buttonOffsetY);
		}
		else
		{
			int offsetX = buttons[0].baseBg.width / 2 + buttonSpanX;
			SetAnchorPoint(buttons[0].baseBg, windowBg.transform, buttons[0].originalWidth, buttons[0].originalHeight, verticalPoint.bottom, offsetX, windowObject.buttonOffsetY);
			buttons[1].setting.SetButtonType(CommonButtonSetting.ButtonType.green);
			buttons[1].callback = onNoClick;
			SetAnchorPoint(buttons[1].baseBg, windowBg.transform, buttons[1].originalWidth, buttons[1].originalHeight, verticalPoint.bottom, -offsetX, windowObject.buttonOffsetY);
		}
		if (pageTween != null && pageTween.isAutoColors)
		{
			for (int i = 0; i < buttons.Length; i++)
			{
				AddTweenAlpha(buttons[i].gameObject);
			}
		}
	}

	// Fades every widget of obj with the page's tween.
	public void AddTweenAlpha(GameObject obj)
	{
		if (pageTween == null)
		{
			return;
		}
		foreach (UIWidget widget in obj.GetComponentsInChildren<UIWidget>(true))
		{
			pageTween.AddAlphaList(widget);
		}
	}

	public void SetState(string title, string body, string yesButton, Action<Action> yes)
	{
		SetState(title, body, yesButton, yes, false);
	}

	// A one-button dialog.
	public void SetState(string title, string body, string yesButton, Action<Action> yes, bool _useTitleBox)
	{
		SetState(title, body, yesButton, null, yes, null, _useTitleBox);
	}

	// Empty button texts get the common "OK" / "cancel" texts.
	public void SetState(string title, string body, string yesButton, string noButton, Action<Action> yes = null, Action<Action> no = null, bool _useTitleBox = false)
	{
		headerText = title ?? string.Empty;
		bodyText = body ?? string.Empty;
		yesButtonText = string.IsNullOrEmpty(yesButton) ? ed.GetLanguageData("common_name_372") : yesButton;
		noButtonText = string.IsNullOrEmpty(noButton) ? ed.GetLanguageData("ui_other_0052") : noButton;
		yesCallback = yes;
		noCallback = no;
		useTitleBox = _useTitleBox;
		isStateChanged = true;
	}

	// Runs the stored answer with the action that closes the dialog (just closes without one).
	public void Answer(bool yes, Action close)
	{
		Action<Action> callback = yes ? yesCallback : noCallback;
		if (callback != null)
		{
			callback(close);
		}
		else
		{
			close();
		}
	}

	/// <summary>
	/// Writes the texts into the dialog; the background grows with the body beyond its original
	/// height.
	/// </summary>
	public void UpdateUI()
	{
		if (windowObject == null)
		{
			return;
		}
		isStateChanged = false;
		if (headerLabel != null)
		{
			headerLabel.text = headerText;
		}
		if (windowObject.titleBg != null)
		{
			windowObject.titleBg.gameObject.SetActive(useTitleBox || !string.IsNullOrEmpty(headerText));
		}
		CommonWindowBase titled = windowObject as CommonWindowBase;
		if (titled != null && titled.titleBox != null)
		{
			titled.titleBox.SetActive(useTitleBox);
		}
		int extra = 0;
		if (bodyLabel != null)
		{
			int oneHeight = bodyLabel.height;
			bodyLabel.text = bodyText;
			bodyLabel.ProcessText();
			extra = Mathf.Max(0, bodyLabel.height - oneHeight);
		}
		// A dialog without yes/no texts shows the labels its window's buttons were made with.
		CommonButton[] buttons = windowObject.buttons;
		if (ownButtonTexts == null && buttons.Length > 0)
		{
			ownButtonTexts = Array.ConvertAll(buttons, button => button.label.text);
		}
		if (buttons.Length > 0)
		{
			buttons[0].label.text = string.IsNullOrEmpty(yesButtonText) ? ownButtonTexts[0] : yesButtonText;
		}
		if (buttons.Length > 1)
		{
			buttons[1].label.text = string.IsNullOrEmpty(noButtonText) ? ownButtonTexts[1] : noButtonText;
		}
		windowBg.height = originalHeight + extra;
		originalBg.height = windowBg.height;
	}

	/// <summary>
	/// Anchors widget to target: horizontally centred plus offsetX, vertically offsetY from the
	/// target's bottom or top edge (or its centre), keeping the given size.
	/// </summary>
	public static void SetAnchorPoint(UIWidget widget, Transform target, int width, int height, verticalPoint point, int offsetX, int offsetY)
	{
		widget.leftAnchor.target = widget.rightAnchor.target = widget.bottomAnchor.target = widget.topAnchor.target = target;
		widget.leftAnchor.relative = widget.rightAnchor.relative = 0.5f;
		widget.leftAnchor.absolute = offsetX - width / 2;
		widget.rightAnchor.absolute = offsetX + width / 2;
		float relative = point == verticalPoint.bottom ? 0f : (point == verticalPoint.top ? 1f : 0.5f);
		widget.bottomAnchor.relative = widget.topAnchor.relative = relative;
		int bottom = point == verticalPoint.top ? -offsetY - height : (point == verticalPoint.bottom ? offsetY : offsetY - height / 2);
		widget.bottomAnchor.absolute = bottom;
		widget.topAnchor.absolute = bottom + height;
		widget.width = width;
		widget.height = height;
	}
}
