using UnityEngine;

/// <summary>
/// The gacha top's vertical list of gachas: items stand itemSize apart downwards; after a drag the
/// list snaps to the nearest item, target is the centred one, and the arrows show where more follow.
/// </summary>
public class GashaRollListAdviser : RollListAdviser
{
	public Transform contents;
	public UIWrapContent wrapContent;
	[HideInInspector]
	public GameObject topArrowButton;
	[HideInInspector]
	public GameObject bottomArrowButton;

	private int shownTarget = -1;

	public override void Initialize(int _setIndex = 0)
	{
		target = _setIndex;
		Vector3 position = scrollView.localPosition;
		position.y = _setIndex * itemSize;
		scrollView.localPosition = position;
		panel.clipOffset = new Vector2(panel.clipOffset.x, -_setIndex * itemSize);
		springPanel.target = position;
	}

	public override void SetCenterChild(int _setIndex = 0)
	{
		target = _setIndex;
		springPanel.target = new Vector3(scrollView.localPosition.x, _setIndex * itemSize, scrollView.localPosition.z);
		springPanel.enabled = true;
	}

	/// <summary>
	/// Counts the items now in the list.
	/// </summary>
	public void SetWrapCount()
	{
		max = contents.childCount;
		shownTarget = -1;
	}

	private void Update()
	{
		if (max < 1)
		{
			return;
		}
		// While no spring runs, the list was dragged: snap to the nearest item.
		if (!springPanel.enabled)
		{
			int nearest = Mathf.Clamp(Mathf.RoundToInt(scrollView.localPosition.y / itemSize), 0, max - 1);
			if (Mathf.Abs(scrollView.localPosition.y - nearest * itemSize) > 0.5f)
			{
				SetCenterChild(nearest);
			}
			target = nearest;
		}
		if (shownTarget != target && topArrowButton != null && bottomArrowButton != null)
		{
			shownTarget = target;
			topArrowButton.SetActive(target > 0);
			bottomArrowButton.SetActive(target < max - 1);
		}
	}
}
