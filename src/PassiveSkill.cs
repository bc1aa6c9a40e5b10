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
	public string stateParam = string.Empty;
	public string stateParam2 = string.Empty;
}
