using System;
using System.Collections.Generic;
using UnityEngine;

// Settings of the beginner sign shared by every entry: up to which rank and mission difficulty it
// shows, and its size and animation.
[Serializable]
public class CommonParameters
{
	public uint beginnerMaxPlayerRank = 10;
	public int difficulty = 1;
	public int uiSizeX = 64;
	public int uiSizeY = 64;
	public float uiAnimDuration = 1f;
}
