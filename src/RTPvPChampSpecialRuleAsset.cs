using System;
using System.Collections.Generic;
using UnityEngine;

public class RTPvPChampSpecialRuleAsset : ScriptableObject
{
	// What a special rule of a league season restricts the team by.
	public enum StateType
	{
		None,
		Range,
		Attribte,
		Affiliation,
		Name2,
	}
}
