using UnityEngine;

/// <summary>
/// Knows the device's screen shape, for layouts that differ on rounded-corner tablets.
/// </summary>
public class SetCanvasBounds : SingleObject<SetCanvasBounds>
{
	// iPad Pro 3rd generation: 11" 2388x1668 and 12.9" 2732x2048.
	public bool IsIpadPro3rd()
	{
		int longSide = Mathf.Max(Screen.width, Screen.height);
		int shortSide = Mathf.Min(Screen.width, Screen.height);
		return (longSide == 2388 && shortSide == 1668) || (longSide == 2732 && shortSide == 2048);
	}
}
