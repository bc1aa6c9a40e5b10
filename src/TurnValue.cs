using System;
using System.Collections.Generic;
using UnityEngine;

// A value that lasts a number of turns (a first-attack rise and the like).
[Serializable]
public class TurnValue
{
	public int turn;
	public float value;
}
