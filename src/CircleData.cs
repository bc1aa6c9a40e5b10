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
}
