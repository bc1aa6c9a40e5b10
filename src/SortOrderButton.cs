/*
 * Sort-direction button whose id is its Order value; SetId must run first because it caches the
 * label colour that Select restores and UnSelect halves, and IsReverse checks id 1, the Descending
 * value.
 */
using UnityEngine;

public class SortOrderButton : SortFilter
{
	public enum Order
	{
		Ascending,
		Descending
	}

	private Color m_CacheColor;

	public void SetId(Order order)
	{
		m_Id = (int)order;
		m_CacheColor = m_ButtonText.color;
	}

	public bool IsReverse()
	{
		return CheckType(1);
	}

	public override void Select()
	{
		m_Bg.color = Color.white;
		m_ButtonText.color = m_CacheColor;
	}

	public override void UnSelect()
	{
		m_Bg.color = Color.gray;
		m_ButtonText.color = new Color(m_CacheColor.r * 0.5f, m_CacheColor.g * 0.5f, m_CacheColor.b * 0.5f, 1f);
	}
}
