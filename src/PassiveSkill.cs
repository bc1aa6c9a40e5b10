using System;
using System.Collections.Generic;
using UnityEngine;

// Master entry of a passive (buddy, field or ability) skill: its script and the state it needs.
[Serializable]
public class PassiveSkill
{
	public uint id;
	public string nameLangId = string.Empty;
	public string infoLangId = string.Empty;
	public uint circleId;
	public string script = string.Empty;
	// Masks of the attributes and types the skill works on.
	public int stateParam;
	public int stateParam2;
}
