using UnityEngine;

/// <summary>
/// Reads the one touch (or mouse button) each frame and reports it as a TouchAction, with the
/// position from the screen centre and the movement since the last frame, in virtual-screen units.
/// </summary>
public class InputManager : SingleObject<InputManager>
{
	public enum TouchAction
	{
		None,
		Touch,
		Hold,
		Move,
		End,
	}

	public TouchAction Action = TouchAction.None;
	// Position of the touch measured from the screen centre, y up.
	public Vector2 TouchPos_Center;
	// Movement of the touch since the last frame.
	public Vector2 Move;

	// The input manager if one exists, else null (Create makes one).
	public static InputManager getInstance
	{
		get { return isInstance ? instance : null; }
	}

	public static void Create()
	{
		if (!isInstance)
		{
			new GameObject(typeof(InputManager).Name).AddComponent<InputManager>();
		}
	}

	public static void Delete()
	{
		if (isInstance)
		{
			Destroy(instance.gameObject);
		}
	}

	public bool isTouch_End()
	{
		return Action == TouchAction.End;
	}

	private void Update()
	{
		bool pressed = Input.GetMouseButton(0);
		float scale = SystemConfig.virtualScreenHeight / Mathf.Max(1f, Screen.height);
		Vector2 pos = new Vector2(Input.mousePosition.x - Screen.width * 0.5f, Input.mousePosition.y - Screen.height * 0.5f) * scale;
		if (pressed)
		{
			bool wasDown = Action == TouchAction.Touch || Action == TouchAction.Hold || Action == TouchAction.Move;
			Move = wasDown ? pos - TouchPos_Center : Vector2.zero;
			Action = !wasDown ? TouchAction.Touch : (Move.sqrMagnitude > 0f ? TouchAction.Move : TouchAction.Hold);
			TouchPos_Center = pos;
		}
		else
		{
			bool wasDown = Action == TouchAction.Touch || Action == TouchAction.Hold || Action == TouchAction.Move;
			Action = wasDown ? TouchAction.End : TouchAction.None;
			Move = Vector2.zero;
		}
	}
}
