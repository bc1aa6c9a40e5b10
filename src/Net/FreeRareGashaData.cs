// A daily free gasha joined with the rare gasha it plays.
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	public class FreeRareGashaData
	{
		public GashaFreeData gashaFreeData;
		public GashaRareData gashaRareData;
	}
}
