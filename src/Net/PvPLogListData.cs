// The past arena seasons.
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	public class PvPLogListData : CommonData 
	{
		public Dictionary<string, PvPLogData> m_pvp;
	}
}
