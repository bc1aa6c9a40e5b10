using System;
using UnityEngine;

/// <summary>
/// How a unit's card picture is placed for one kind of display: its offset and scale inside the
/// display's frame.
/// </summary>
[Serializable]
public class DataCardTrimming
{
	public float x;
	public float y;
	public float scale = 1f;

	public Vector3 GetPosition()
	{
		return new Vector3(x, y, 0f);
	}

	public Vector3 GetScalef()
	{
		return new Vector3(scale, scale, 1f);
	}
}
