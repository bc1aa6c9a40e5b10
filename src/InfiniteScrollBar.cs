using UnityEngine;

/// <summary>
/// The scroll bar of an endless list: a knob in a track as tall as the list's window, the knob's
/// length the visible part of the list and its place the table's scroll.
/// </summary>
public class InfiniteScrollBar : MonoBehaviour
{
	public UISprite track;
	public UISprite knob;
	public int minKnobHeight = 40;

	private EndlessScroller table;
	private float height;

	public void Initalize(EndlessScroller _table, float _height)
	{
		table = _table;
		height = _height;
		track.height = (int)_height;
		float visible = table.totalHeight > 0f ? Mathf.Clamp01(table.windowHeight / table.totalHeight) : 1f;
		knob.height = Mathf.Max(minKnobHeight, (int)(_height * visible));
		NobPosReset();
	}

	// Puts the knob back at the top.
	public void NobPosReset()
	{
		SetKnobY(0f);
	}

	private void Update()
	{
		if (table == null)
		{
			return;
		}
		float range = table.totalHeight - table.windowHeight;
		SetKnobY(range > 0f ? Mathf.Clamp01(table.transform.localPosition.y / range) : 0f);
	}

	private void SetKnobY(float rate)
	{
		Vector3 position = knob.transform.localPosition;
		position.y = -rate * (height - knob.height);
		knob.transform.localPosition = position;
	}
}
