using System;
using System.Collections.Generic;
using UnityEngine;

// Master entry of an attack range (circle) with its name and width.
[Serializable]
public class CircleData
{
	public uint id;
	public string langId = string.Empty;
	public int width;
	// Where the circle sits from the unit's centre.
	public float offsetX;
	public float offsetY;

	public Vector2 OffsetToVector2()
	{
		return new Vector2(offsetX, offsetY);
	}
}
