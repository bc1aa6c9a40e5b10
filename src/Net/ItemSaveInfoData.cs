// What a draw or a result put where: the units added to the list and those sent to the present box.
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	public class ItemSaveInfoData
	{
		public List<ulong> chara_nos;
		public uint box_count;
	}
}
