// The player's present box (u_box rows by box number).
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	public class BoxListData
	{
		public Dictionary<string, BoxData> u_box;
	}
}
