using System;
using System.Collections.Generic;
using UnityEngine;

// One character of a special-attack bonus with its rates.
[Serializable]
public class SpecialAttackInputParam
{
	public uint charaId;
	public float attackRate = 1f;
	public float hpRate = 1f;
	public float dropRate = 1f;
	public float coinRate = 1f;
}
