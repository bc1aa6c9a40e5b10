using UnityEngine;

// Touches on the battle field: a tap away from the unit icons aims the selected unit there.
public class BattleTouchManager
{
	bool hasPoint;
	Vector2 point;

	// True while a unit icon is held (the icons take the touch).
	public bool isSelectUnit { get; private set; }

	// A touch that starts on a unit (GameManager's touchBuddyUnit) selects it and aims nowhere.
	public void TouchUpdate()
	{
		InputManager im = InputManager.getInstance;
		if (im.Action == InputManager.TouchAction.Touch)
			isSelectUnit = false;
		else if (GameManager.instance.touchBuddyUnit != null)
			isSelectUnit = true;
		if (im.Action != InputManager.TouchAction.End || isSelectUnit)
			return;
		// Screen to map: the map's y grows downwards from the screen centre.
		Vector2 p = im.TouchPos_Center;
		if (GameBattle.GameUtility.mirrorWorld)
			p.x = -p.x;
		point = p.FlipY();
		hasPoint = true;
	}

	public bool TakeFieldPoint(out Vector2 p)
	{
		p = point;
		if (!hasPoint)
			return false;
		hasPoint = false;
		return true;
	}

	public void Reset()
	{
		hasPoint = false;
		isSelectUnit = false;
	}
}
