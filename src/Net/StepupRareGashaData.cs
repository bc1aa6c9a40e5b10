// A step-up gasha: its steps and the rare gasha it plays.
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	public class StepupRareGashaData
	{
		public ushort gasha_stepup_id;
		public uint gasha_rare_id;
		public uint[] step_prices;
		public GashaRareData gashaRareData;
	}
}
