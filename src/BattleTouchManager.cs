using UnityEngine;

// Touches on the battle field: a tap away from the unit icons aims the selected unit there.
public class BattleTouchManager
{
	bool hasPoint;
	Vector2 point;

	bool selectUnit;

	// True while a unit icon is held (the icons take the touch). A touch's first frame reads false, also while a
	// detail view is open and GameManager does not call TouchUpdate.
	public bool isSelectUnit
	{
		get { return selectUnit && InputManager.getInstance.Action != InputManager.TouchAction.Touch; }
	}

	// A touch that starts on a unit (GameManager's touchBuddyUnit) selects it and aims nowhere.
	public void TouchUpdate()
	{
		InputManager im = InputManager.getInstance;
		if (im.Action == InputManager.TouchAction.Touch)
			selectUnit = false;
		else if (GameManager.instance.touchBuddyUnit != null)
			selectUnit = true;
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
		selectUnit = false;
	}
}
