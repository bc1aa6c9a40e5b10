using UnityEngine;

// Map coordinates run y down, the screen's y up: FlipY turns one into the other.
public static class Vector2Extensions
{
	public static Vector2 FlipY(this Vector2 v)
	{
		return new Vector2(v.x, -v.y);
	}
}
