// A gasha played with tickets (m_gasha_g_ticket row).
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	public class GashaTicketOpenData
	{
		public ushort gasha_g_ticket_id;
		public uint g_ticket_id;
		public uint sort_no;
		public string confirm_message;
		public uint[] chara_ids;
		public DateTime op_date;
		public DateTime ed_date;
		// The kinds of ticket the gasha also takes besides g_ticket_id.
		public Sheet[] sheets;

		[Serializable]
		public class Sheet
		{
			public uint type_g_ticket_id;
		}

		// Every kind of ticket the gasha takes: g_ticket_id first, then the sheets.
		public List<Sheet> GetSheets()
		{
			List<Sheet> list = new List<Sheet> { new Sheet { type_g_ticket_id = g_ticket_id } };
			if (sheets != null)
			{
				list.AddRange(sheets);
			}
			return list;
		}
	}
}
