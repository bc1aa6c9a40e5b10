using UnityEngine;

/// <summary>
/// The common dialog prefab: background, title, body and the buttons that the dialog settings
/// (CommonDialogSetting) create from buttonPrefab.
/// </summary>
public class CommonDialogBase : MonoBehaviour
{
	// Index of each button in buttons: Ok is the yes/OK button, Cancel the no button.
	public enum WindowButton
	{
		Ok,
		Cancel,
	}

	public UISprite baseBg;
	public UIWidget contents;
	public UISprite titleBg;
	public UILabel titleLabel;
	public UILabel bodyLabel;
	public GameObject buttonPrefab;
	// Distance of the buttons' bottom from the background's bottom edge.
	public int buttonOffsetY = 40;
	[HideInInspector]
	public CommonButton[] buttons = new CommonButton[0];

	// Creates count buttons from buttonPrefab inside the dialog (once; later calls return them).
	public CommonButton[] CreateButton(int count)
	{
		if (buttons.Length > 0 || buttonPrefab == null)
		{
			return buttons;
		}
		Transform parent = contents != null ? contents.transform : transform;
		buttons = new CommonButton[count];
		for (int i = 0; i < count; i++)
		{
			buttons[i] = ResourceManager.CreateObject<CommonButton>(buttonPrefab, parent);
			buttons[i].Init(gameObject);
		}
		return buttons;
	}
}
