// How often the player bought a jewel shop product (u_jewel_shop row).
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	public class JewelShopUserData
	{
		public ushort jewel_shop_id;
		public ushort get_count;
	}
}
