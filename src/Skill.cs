using System;
using System.Collections.Generic;
using UnityEngine;

// Master entry of an active skill.
[Serializable]
public class Skill
{
	public uint id;
	public string langNameID = string.Empty;
	public string langInfoID = string.Empty;
	public uint circleId;
	public int turn;
	// Chakra a secret technique uses (0 for a skill, which waits its turns instead).
	public uint chakra;
	public string script = string.Empty;
}
