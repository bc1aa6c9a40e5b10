using System;
using System.Collections.Generic;
using UnityEngine;

// The stage list of the master data (StageDataBin) and the sub-categories of event and trial stages.
[Serializable]
public class StageInfo
{
	public enum SubCategory
	{
		None,
		Growth,
		Awake,
		GetCoin,
		Boos,
		Event,
		LimitedTimes,
		Extras,
		ExLimit,
		Beginner,
		EventChallenge,
	}

	public List<StageData> stages = new List<StageData>();
}
