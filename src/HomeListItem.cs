using UnityEngine;

/// <summary>
/// One entry of the home carousel (story, trial, arena, tower, league).
/// </summary>
public class HomeListItem : MonoBehaviour
{
	public enum ItemType
	{
		Story,
		Trial,
		Arena,
		Tower,
		League,
	}

	// The entry's background and title; both are greyed while the mode is closed.
	public UISprite bg;
	public TextureString textureString;
	// The entry's panel (its effects draw just above it).
	public UIPanel panel;
	[HideInInspector]
	public int index;
	[HideInInspector]
	public HomeRollListAdviser rollListAdviser;
	protected HomeManager hm;
	protected bool isInitialize;

	// The entry is the one centred in the carousel.
	public bool isOn
	{
		get { return rollListAdviser != null && rollListAdviser.target == index; }
	}

	public virtual ItemType GetItemType()
	{
		return ItemType.Story;
	}

	public virtual void Initialize(HomeRollListAdviser _rollListAdviser, HomeManager _hm)
	{
		rollListAdviser = _rollListAdviser;
		hm = _hm;
		isInitialize = true;
	}
}
