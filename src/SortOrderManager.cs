using UnityEngine;

/// <summary>
/// Keeps exactly one of the two order buttons highlighted.
/// </summary>
public class SortOrderManager : MonoBehaviour
{
	[SerializeField]
	private SortOrderButton m_OrderAscending;
	[SerializeField]
	private SortOrderButton m_OrderDescending;

	/// <summary>
	/// Call before SetSelect so both buttons have ids and cached text colours; a click on either
	/// sends funcName to target.
	/// </summary>
	public void Initialize(GameObject target, string funcName)
	{
		m_OrderAscending.SetEvent(SortOrderButton.Order.Ascending, target, funcName);
		m_OrderDescending.SetEvent(SortOrderButton.Order.Descending, target, funcName);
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
