using System;
using UnityEngine;
using static GameBattle.GameUtility;

/// <summary>
/// A Vector2 kept as plain floats (so it serializes and clones like data), converting to and from Vector2.
/// </summary>
[Serializable]
public class SerializeVector2 : CloneObject<SerializeVector2>, IDiff<SerializeVector2>
{
	public float x;
	public float y;

	public static implicit operator SerializeVector2(Vector2 value)
	{
		return new SerializeVector2 { x = value.x, y = value.y };
	}

	public static implicit operator Vector2(SerializeVector2 value)
	{
		return new Vector2(value.x, value.y);
	}

	public bool Diff(SerializeVector2 diff)
	{
		return diff.x != x || diff.y != y;
	}
}
