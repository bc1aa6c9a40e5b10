// A stack of material units the player owns (u_chara_material row).
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	public class CharaMaterialData
	{
		public ulong chara_no;
		public uint chara_id;
		public uint num;
		public byte favorite_flag;
	}
}
