using System;
using UnityEngine;
using static GameBattle.GameUtility;

/// <summary>
/// A Color kept as plain floats (so it serializes and clones like data), converting to and from Color.
/// </summary>
[Serializable]
public class SerializeColor : CloneObject<SerializeColor>, IDiff<SerializeColor>
{
	public float r;
	public float g;
	public float b;
	public float a;

	public static implicit operator SerializeColor(Color value)
	{
		return new SerializeColor { r = value.r, g = value.g, b = value.b, a = value.a };
	}

	public static implicit operator Color(SerializeColor value)
	{
		return new Color(value.r, value.g, value.b, value.a);
	}

	public bool Diff(SerializeColor diff)
	{
		return diff.r != r || diff.g != g || diff.b != b || diff.a != a;
	}
}
