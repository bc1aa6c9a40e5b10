/*
 * Keeps one of two order buttons highlighted: Initialize assigns their Order ids, and
 * SetSelect(true) highlights descending while dimming ascending, false the reverse.
 */
using UnityEngine;

public class SortOrderManager : MonoBehaviour
{
	[SerializeField]
	private SortOrderButton m_OrderAscending;
	[SerializeField]
	private SortOrderButton m_OrderDescending;

	public void Initialize()
	{
		m_OrderAscending.SetId(SortOrderButton.Order.Ascending);
		m_OrderDescending.SetId(SortOrderButton.Order.Descending);
	}

	public void SetSelect(bool isReverse)
	{
		if(isReverse)
		{
			m_OrderAscending.UnSelect();
			m_OrderDescending.Select();
		}
		else
		{
			m_OrderAscending.Select();
			m_OrderDescending.UnSelect();
		}
	}
}
