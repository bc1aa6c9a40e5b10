using System;
using System.Collections.Generic;
using UnityEngine;

// Where the beginner sign (the "start here" mark) shows on a stage or mission list.
[Serializable]
public class BeginnerSignData
{
	public int categoryId;
	public int stageId;
	public bool isEnabld;
	public float signPosX;
	public float signPosY;
	public float signMissionPosX;
	public float signMissionPosY;
}
