// The step the player reached in a step-up gasha (u_gasha_stepup row).
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	public class GashaUserStepupData
	{
		public ushort gasha_stepup_id;
		public ushort stepup_count;
	}
}
