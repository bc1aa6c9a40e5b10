// A banner of the home, title, gasha and event screens (m_banner row).
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	public class BannerData
	{
		public uint banner_id;
		public int banner_division;
		public string banner_img_url;
		public string popup;
		public string url;
		public string crc;
		public uint sort_no;
		public string scene;
		public uint gasha_id;
		// The kind (SelectGashaData.GashaType) of the gacha gasha_id names: rare, friend and ticket gachas each number theirs from 1.
		public uint gasha_type;
		public DateTime op_date;
		public DateTime ed_date;
	}
}
