using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A campaign line with a row of icons after its text (one icon per item kind on sale).
/// </summary>
public class GridCampaignItem : CampaignItemBase
{
	public UIGrid grid;

	public void SetInfo(UIInfoBase _base, List<string> _iconNames, int _iconSize, UISprite _iconPrefab)
	{
		SetInfo(_base, 0f);
		NGUITools.DestroyChildren(grid.transform);
		foreach (string iconName in _iconNames)
		{
			UISprite icon = Instantiate(_iconPrefab, grid.transform);
			icon.gameObject.SetActive(true);
			icon.transform.localScale = Vector3.one;
			icon.spriteName = iconName;
			icon.width = _iconSize;
			icon.height = _iconSize;
		}
		grid.cellWidth = _iconSize;
		grid.Reposition();
	}
}
