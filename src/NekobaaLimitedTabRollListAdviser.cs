using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The sideways strip of limited-coin shop tabs: lays the tabs out tabSize apart, marks the selected
/// one and keeps it in view.
/// </summary>
public class NekobaaLimitedTabRollListAdviser : RollListAdviser
{
	public Vector3 tabButtonScale = Vector3.one;
	[HideInInspector]
	public List<NekobaaLimitedTabButton> nekobaaTabButtons = new List<NekobaaLimitedTabButton>();

	/// <summary>
	/// Places the tabs side by side, one itemSize apart, and sets the count the strip scrolls over.
	/// </summary>
	public void TabButtonSetPalam(List<NekobaaLimitedTabButton> _buttons)
	{
		max = _buttons.Count;
		for (int i = 0; i < _buttons.Count; i++)
		{
			_buttons[i].transform.localPosition = new Vector3(i * itemSize, 0f, 0f);
		}
		SelectTabButtonUiActive(target);
	}

	/// <summary>
	/// Frames the selected tab and scrolls the strip to it.
	/// </summary>
	public void SelectTabButtonUiActive(int _index)
	{
		for (int i = 0; i < nekobaaTabButtons.Count; i++)
		{
			nekobaaTabButtons[i].selectFrame.enabled = i == _index;
		}
		if (_index >= 0 && _index < nekobaaTabButtons.Count)
		{
			SetCenterChild(_index);
		}
	}
}
