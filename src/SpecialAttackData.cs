using System;
using System.Collections.Generic;
using UnityEngine;

// Master entry of a special-attack (tokkou) bonus: the stage category and target it holds in, and its characters.
[Serializable]
public class SpecialAttackData
{
	public int specialId;
	public int category;
	public int targetId;
	public List<SpecialAttackInputParam> specialAttackInputParamList = new List<SpecialAttackInputParam>();
}
