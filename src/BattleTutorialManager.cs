using System.Collections.Generic;
using UnityEngine;

// The guided first battle: which controls the player may use yet, what is highlighted and where
// the pointing cursor goes. Outside the tutorial every control is open.
public class BattleTutorialManager
{
	[System.Flags]
	public enum ControlMask
	{
		None = 0,
		BuddyChange = 1 << 0,
		SkillChange = 1 << 1,
		ChakraMax = 1 << 2,
		All = BuddyChange | SkillChange,
	}

	public enum CheckPoint
	{
		ChangeSkill,
	}

	public enum FocusType
	{
		None,
		Target,
		HpBar,
		CurrentIcon,
		IconAttribute,
		Attribute,
	}

	public enum CursorType
	{
		None,
		ToTarget,
		ToFriend,
		ToSkill,
		IconSlide,
		IconTouch,
	}

	// One step of the tutorial: the help shown, what is highlighted, where the cursor points
	// (target: how many enemies a skill's aim is averaged over).
	public class BattleTutorialEvent
	{
		public BattleHelpMessage.MessageType help;
		public FocusType focus;
		public CursorType cursor;
		public int target;
	}

	public bool isTutorial;
	ControlMask mask = ControlMask.All;
	readonly List<CheckPoint> passed = new List<CheckPoint>();
	readonly List<Transform> focuses = new List<Transform>();
	Transform cursorFrom;
	Vector2 cursorTo;

	public bool isCtrlMask(ControlMask control)
	{
		return (mask & control) != 0;
	}

	public void CheckPointPass(CheckPoint point)
	{
		if (isTutorial && !passed.Contains(point))
			passed.Add(point);
	}

	public void AddCharaFocus(CharacterUnit unit)
	{
		focuses.Add(unit.cacheTrans);
	}

	public void AddHPBarFocus(CharacterUnit unit)
	{
		if (unit.hpBar)
			focuses.Add(unit.hpBar.cachedTransform);
	}

	public void AddIconFocus(GameManager.BuddyUnit buddy)
	{
		if (buddy.isFront)
			focuses.Add(buddy.front.cacheTrans);
	}

	public void AddIconAttributeFocus(GameManager.BuddyUnit buddy)
	{
		AddIconFocus(buddy);
	}

	public void AddAttributeFocus(GameObject attributeIcon)
	{
		if (attributeIcon)
			focuses.Add(attributeIcon.transform);
	}

	public void SetCursorTarget(CharacterUnit from, CharacterUnit to)
	{
		SetCursorTarget(from, to.viewPosition);
	}

	public void SetCursorTarget(CharacterUnit from, Vector2 to)
	{
		cursorFrom = from.cacheTrans;
		cursorTo = to;
	}

	public void SetCursorIconSlide(GameManager.BuddyUnit buddy)
	{
		if (buddy.isFront)
			SetCursorTarget(buddy.front, (Vector2)buddy.backIconP);
	}

	public void SetCursorIconTouch(GameManager.BuddyUnit buddy)
	{
		if (buddy.isFront)
			SetCursorTarget(buddy.front, (Vector2)buddy.frontIconP);
	}

	public void ViewClose()
	{
		focuses.Clear();
		cursorFrom = null;
		cursorTo = Vector2.zero;
	}
}
