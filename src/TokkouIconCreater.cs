using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The bonus (tokkou) marks of a unit or stage: one icon per bonus kind (0 main bonus, 1 slip-through
/// bonus, 2 both), shown for the kinds that apply.
/// </summary>
public class TokkouIconCreater : MonoBehaviour
{
	protected static readonly string[] iconSpriteNames = { "icon_tokkou_main", "icon_tokkou_sub", "icon_tokkou_all" };

	public GameObject iconPrefab;
	public UIGrid grid;

	protected List<UISprite> icons = new List<UISprite>();

	/// <summary>
	/// Makes the icons once; later calls keep them.
	/// </summary>
	public void CreateIcon()
	{
		if (icons.Count > 0)
		{
			return;
		}
		foreach (string spriteName in iconSpriteNames)
		{
			UISprite icon = iconPrefab.Instantiate<UISprite>(grid.transform);
			icon.spriteName = spriteName;
			icon.gameObject.SetActive(false);
			icons.Add(icon);
		}
	}

	public virtual void SetIcon(bool[] _validTokkou)
	{
		for (int i = 0; i < icons.Count; i++)
		{
			icons[i].gameObject.SetActive(_validTokkou != null && i < _validTokkou.Length && _validTokkou[i]);
		}
		grid.Reposition();
	}
}
