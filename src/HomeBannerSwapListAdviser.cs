using UnityEngine;

/// <summary>
/// A banner strip that turns to the next banner every swapInterval seconds; it stops while a finger
/// is on a banner, and after a drag it settles on the banner nearest the centre.
/// </summary>
public class HomeBannerSwapListAdviser : RollListAdviser
{
	public float swapInterval = 5f;

	private float time;
	private bool isPressed;
	private bool isDragged;

	public void OnPress(bool isDown)
	{
		isPressed = isDown;
		time = 0f;
		if (!isDown && isDragged)
		{
			isDragged = false;
			SetCenterChild(GetNearestIndex());
		}
	}

	public void Drag()
	{
		isDragged = true;
		time = 0f;
	}

	private void Update()
	{
		if (isPressed || max < 2)
		{
			return;
		}
		time += Time.deltaTime;
		if (time >= swapInterval)
		{
			time = 0f;
			SetCenterChild((target + 1) % max);
		}
	}

	private int GetNearestIndex()
	{
		int index = Mathf.RoundToInt(-scrollView.localPosition.x / itemSize);
		return Mathf.Clamp(index, 0, Mathf.Max(0, max - 1));
	}
}
