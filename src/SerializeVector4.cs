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

	public bool Diff(SerializeVector4 diff)
	{
		return diff.x != x || diff.y != y || diff.z != z || diff.w != w;
	}
}
