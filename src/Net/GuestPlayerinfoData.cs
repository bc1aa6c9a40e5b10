// A guest of a multi mission and its drops, from the host's start answer.
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	public class GuestPlayerinfoData
	{
		public ulong player_id;
		public List<DropUnitData> drop_units;
		public List<DropGemData> drop_gems;
	}
}
