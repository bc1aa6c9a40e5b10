using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A row of small icons on a menu entry (e.g. the limited coins a shop takes).
/// </summary>
public class CommonMenuListSubIcon : MonoBehaviour
{
	public GameObject iconPrefab;
	public UIGrid grid;

	public void SetSubIcon(List<string> _spriteNames)
	{
		NGUITools.DestroyChildren(grid.transform);
		foreach (string spriteName in _spriteNames)
		{
			UISprite icon = iconPrefab.Instantiate<UISprite>(grid.transform);
			icon.spriteName = spriteName;
		}
		grid.Reposition();
	}
}
