/*
 * Serializable focus-hole rectangle plus an emphasis value, converted to and from a Unity Rect by
 * GetRect and SetRect.
 */
using UnityEngine;
using System;

/// <summary>
/// フォーカスホールの設定
/// </summary>
[Serializable]
public class FocusDataParam
{
	public float x;
	public float y;
	public float w;
	public float h;
	public int emphasis;

	public Rect GetRect()
	{
		return new Rect(x, y, w, h);
	}

	public void SetRect(Rect val)
	{
		x = val.x;
		y = val.y;
		w = val.width;
		h = val.height;
	}
}
