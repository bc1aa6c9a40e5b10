using System;
using System.Collections.Generic;
using UnityEngine;

// A stage kept as an asset (the in-app game stage).
public class StageDataAsset : ScriptableObject
{
	public StageData data = new StageData();
}
