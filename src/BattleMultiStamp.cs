using UnityEngine;

/// <summary>
/// The stamp panel of multiplayer battles, kept in the common layer: shown or hidden as the
/// battle pages change, reset each time the stamp page opens.
/// </summary>
public class BattleMultiStamp : MonoBehaviour
{
	public UIGrid stampGrid;

	public void SetActive(bool isActive)
	{
		gameObject.SetActive(isActive);
	}

	public void Initialize()
	{
		if (stampGrid != null)
		{
			stampGrid.Reposition();
		}
	}
}
