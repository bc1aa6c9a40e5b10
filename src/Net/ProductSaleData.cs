// How often the player bought a product on sale (u_product_sale row).
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	public class ProductSaleData
	{
		public ushort product_id;
		public int count;
	}
}
