// One present in the present box (u_box row), also used for shop bonuses and rewards.
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	public class BoxData
	{
		public ulong box_no;
		public uint type;
		public uint id;
		public uint num;
		public uint chara_id;
		public uint g_ticket_id;
		public uint jewel_limited_id;
		public int sort_no;
		public byte pflag;
		public string message;
		public string message_detail;
		public DateTime create_date;
		public DateTime expire_date;

		public BoxData()
		{
		}

		// The item an event reward gives, as a present.
		public BoxData(EventInfoData info)
		{
			if (info.boxData != null)
			{
				type = info.boxData.type;
				id = info.boxData.id;
				num = info.boxData.num;
				chara_id = info.boxData.chara_id;
				g_ticket_id = info.boxData.g_ticket_id;
				jewel_limited_id = info.boxData.jewel_limited_id;
			}
		}

		// The item's id within its kind (the ticket for gasha tickets, the gem for limited gems).
		public uint SeqId
		{
			get
			{
				switch ((GameConfig.PresentItemType)type)
				{
				case GameConfig.PresentItemType.GashaTicket:
					return g_ticket_id;
				case GameConfig.PresentItemType.Gem_Limited:
					return jewel_limited_id;
				default:
					return id;
				}
			}
		}
	}
}
