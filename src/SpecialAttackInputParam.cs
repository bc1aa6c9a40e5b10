using System;
using System.Collections.Generic;
using UnityEngine;

// One character of a special-attack bonus: its rates (thousandths), skills and kind of bonus.
[Serializable]
public class SpecialAttackInputParam
{
	public uint charaId;
	public float attackRate = 1000f;
	public float hpRate = 1000f;
	// Skills the character uses instead of its own while the bonus holds (0: its own).
	public uint skillId;
	public uint sskillId;
	public uint fieldSkillID;
	public uint buddySkillID;
	// Which bonus stone it is: 0 main bonus, 1 slip-through (gasha) bonus, 2 both.
	public int tokkouType;

	// Flags in the order of the bonus icons: main, slip-through, all.
	public bool[] GetValidTokkouType()
	{
		bool[] valid = new bool[3];
		valid[Math.Max(0, Math.Min(2, tokkouType))] = true;
		return valid;
	}
}
