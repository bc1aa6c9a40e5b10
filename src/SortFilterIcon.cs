/*
 * Filter button drawn as an icon: SetEvent stores the id and callback, calls the subclass's
 * OnInialize to choose the sprite through SetSpriteName, then enables the button; selection tints
 * the icon and optional background white, unselection gray.
 */
using UnityEngine;

public abstract class SortFilterIcon : SortFilter
{
	[SerializeField]
	private UISprite m_IconSprite;

	protected abstract void OnInialize();

	public void SetEvent(int id, GameObject target, string funcName)
	{
		m_Id = id;
		SetFunc(target, funcName);
		OnInialize();
		SetEnable(true);
	}

	protected void SetSpriteName(string spriteName)
	{
		m_IconSprite.spriteName = spriteName;
	}

	public override void Select()
	{
		if(m_Bg)
		{
			m_Bg.color = Color.white;
		}
		m_IconSprite.color = Color.white;
	}

	public override void UnSelect()
	{
		if(m_Bg)
		{
			m_Bg.color = Color.gray;
		}
		m_IconSprite.color = Color.gray;
	}
}
