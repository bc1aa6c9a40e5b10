// A jewel pack sold through the store (m_product row).
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	public class ProductData
	{
		public ushort product_id;
		public ushort num;
		public ushort icon_id;
		/// <summary>
		/// Nonzero makes this a sale product, which IsOpenProductItem lists only while
		/// IsOpenSaleProductData holds.
		/// </summary>
		public ushort sale_parent_product_id;
		public string platform_product_id;
		public string name;
		public uint sort_no;
		public uint price;
		public byte rookie_flag;
		public byte battle_flag;
		public int bonus_count;
		/// <summary>
		/// Purchases allowed on sale; GetProductSALECount subtracts the player's u_product_sale
		/// count, floored at 0: 3 allowed, 1 bought leaves 2.
		/// </summary>
		public int sale_count;
		public List<BoxData> bonus;
		public DateTime op_date;
		public DateTime ed_date;
	}
}
