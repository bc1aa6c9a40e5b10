using System;
using UnityEngine;
using static GameBattle.GameUtility;

/// <summary>
/// A Vector4 kept as plain floats (so it serializes and clones like data), converting to and from Vector4.
/// </summary>
[Serializable]
public class SerializeVector4 : CloneObject<SerializeVector4>, IDiff<SerializeVector4>
{
	public float x;
	public float y;
	public float z;
	public float w;

	public static implicit operator SerializeVector4(Vector4 value)
	{
		return new SerializeVector4 { x = value.x, y = value.y, z = value.z, w = value.w };
	}

	public static implicit operator Vector4(SerializeVector4 value)
	{
		return new Vector4(value.x, value.y, value.z, value.w);
	}

	// A border (left, bottom, right, top, as fractions of the widget) as the uv transform (scale x, y,
	// offset x, y) that maps the inside of the border onto 0..1; no border gives (1, 1, 0, 0).
	public Vector4 BorderToTrans()
	{
		float width = 1f - x - z;
		float height = 1f - y - this.w;
		float sx = width > 0f ? 1f / width : 1f;
		float sy = height > 0f ? 1f / height : 1f;
		return new Vector4(sx, sy, -x * sx, -y * sy);
	}

	public bool Diff(SerializeVector4 diff)
	{
		return diff.x != x || diff.y != y || diff.z != z || diff.w != w;
	}
}
