using System;
using System.Collections.Generic;
using UnityEngine;

// The rules of the arena season being played: the life of the teams in percent of normal.
[Serializable]
public class ArenaParamData
{
	public int arenaHp = 100;
}
