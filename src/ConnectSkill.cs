using System;
using System.Collections.Generic;
using UnityEngine;

// Master entry of a connect (combo) skill: which units fit it (stateType, stateParamId, limited) and its effect.
[Serializable]
public class ConnectSkill
{
	public uint id;
	public string nameLangId = string.Empty;
	public string effectLangId = string.Empty;
	public int stateType;
	public string stateParamId = string.Empty;
	public int limited;
	public string secondScript = string.Empty;
}
