// A starter pack the player may still buy, and until when (u_product_rookie row).
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	public class ProductRookieData
	{
		public ushort product_id;
		public DateTime limit_date;
	}
}
