// One item of a shop package (the JSON in get_item_package / consume_item_package).
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	public class ItemPackageData
	{
		public uint type;
		public uint id;
		public uint num;
		public uint g_ticket_id;
		public uint[] chara_id;
		public byte pflag;

		[System.Runtime.Serialization.IgnoreDataMember]
		public uint Num
		{
			get { return num; }
		}
	}
}
