using System;
using System.Collections.Generic;
using UnityEngine;

// Master entry of a stage: its category, name, banner and missions.
[Serializable]
public class StageData
{
	public int id;
	public int publicID;
	public int category;
	public int subCategory;
	public string langStageNameId = string.Empty;
	public int imageId;
	public uint descriptionId;
	public bool isUnitDropAdress;
	public List<uint> missionList = new List<uint>();
}
