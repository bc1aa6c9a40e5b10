// An arena ranking: rows by player id.
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	public class PvPRankingListData : CommonData 
	{
		public Dictionary<string, PvPRankingData> ranking_list;
	}
}
