// A news entry shown on the description pages.
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	public class NewsData
	{
		public uint news_id;
		public string title;
		public string body;
		public DateTime op_date;
		public DateTime ed_date;
	}
}
