using System;
using System.Collections.Generic;
using UnityEngine;

// A unit with the level it has, as the growth helpers read it.
[Serializable]
public class CharaUnitData
{
	public uint chara_id;
	public uint chara_level;

	public static implicit operator CharaUnitData(Net.CharaData chara)
	{
		return chara == null ? null : new CharaUnitData { chara_id = chara.chara_id, chara_level = chara.chara_level };
	}
}
