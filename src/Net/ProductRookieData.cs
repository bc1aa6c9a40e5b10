// A starter pack the player has bought (u_product_rookie row), and until when it was offered.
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
