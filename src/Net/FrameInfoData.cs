// A league frame (the border of the player's plate) and the title that gives it.
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	public class FrameInfoData
	{
		public uint frame_id;
		public uint title_id;
	}
}
