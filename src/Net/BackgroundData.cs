// A home background image (m_background row).
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	public class BackgroundData
	{
		public uint background_id;
		public uint sort_no;
		public string crc;
		public string background_img_url;
		public DateTime op_date;
		public DateTime ed_date;
	}
}
