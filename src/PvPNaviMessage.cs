using UnityEngine;

/// <summary>
/// The arena guide's speech bubble: shows its messages one after another, each for interval seconds.
/// </summary>
public class PvPNaviMessage : LanguageUtil
{
	public UILabel messageLabel;
	public string[] messageLangIds = new string[0];
	public float interval = 5f;

	private int index;
	private float time;

	public void Initialize()
	{
		index = 0;
		time = 0f;
		ShowMessage();
	}

	private void Update()
	{
		if (messageLangIds.Length < 2)
		{
			return;
		}
		time += Time.deltaTime;
		if (time >= interval)
		{
			time = 0f;
			index = (index + 1) % messageLangIds.Length;
			ShowMessage();
		}
	}

	private void ShowMessage()
	{
		bool any = messageLangIds.Length > 0;
		gameObject.SetActive(any);
		if (any)
		{
			messageLabel.text = ed.GetLanguageData(messageLangIds[index]);
		}
	}
}
