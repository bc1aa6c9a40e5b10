// A product of a limited jewel shop (limited jewel shop list row).
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	public class JewelShopLimitedMasterData
	{
		public ushort jewel_shop_limited_id;
		public ushort jewel_limited_id;
		public ushort get_count;
		public ushort sale_parent_jewel_shop_limited_id;
		public ushort discount_rate;
		public string consume_item_package;
		public string get_item_package;
		public string new_withdraw_date;
		public byte limited_time_flag;
		public byte sale_flag;
		public uint sort_no;
		public uint stock;
		public DateTime op_date;
		public DateTime ed_date;
	}
}
