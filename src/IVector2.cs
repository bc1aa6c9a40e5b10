using System;
using UnityEngine;

// A cell of the battle map's grid.
[Serializable]
public struct IVector2
{
	public int x;
	public int y;

	public IVector2(int x, int y)
	{
		this.x = x;
		this.y = y;
	}
}
