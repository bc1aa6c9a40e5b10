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
		// How many times it shows (0: once).
		public int count;
		// The screen (transit mode) it opens on; 0: the news of the home (event news or not).
		public uint transit_to;
		public bool is_event;
		public DateTime op_date;
		public DateTime ed_date;
	}
}
