using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A telop: the texts of the added language ids run one after another from right to left across
/// the label's window, in a loop.
/// </summary>
public class UILabelScrollerLangIds : LanguageUtil
{
	public UILabel label;
	// Width of the window the text runs through, and the speed in units per second.
	public float windowWidth = 600f;
	public float speed = 120f;

	private readonly List<string> langIds = new List<string>();
	private int index;

	public void ResetLangId()
	{
		langIds.Clear();
		index = 0;
		label.text = string.Empty;
	}

	public void AddLangId(string langId)
	{
		langIds.Add(langId);
		if (langIds.Count == 1)
		{
			ShowText(0);
		}
	}

	private void Update()
	{
		if (langIds.Count == 0)
		{
			return;
		}
		Vector3 position = label.transform.localPosition;
		position.x -= speed * Time.deltaTime;
		label.transform.localPosition = position;
		if (position.x < -(windowWidth * 0.5f + label.width))
		{
			ShowText((index + 1) % langIds.Count);
		}
	}

	// Puts the text at the right edge of the window.
	private void ShowText(int i)
	{
		index = i;
		label.pivot = UIWidget.Pivot.Left;
		label.text = ed.GetLanguageData(langIds[i]);
		label.transform.localPosition = new Vector3(windowWidth * 0.5f, label.transform.localPosition.y, 0f);
	}
}
