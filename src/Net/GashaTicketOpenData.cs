// A gasha played with tickets (m_gasha_g_ticket row).
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	public class GashaTicketOpenData
	{
		public uint gasha_g_ticket_id;
		public uint g_ticket_id;
		public uint sort_no;
		public string confirm_message;
		public uint[] chara_ids;
		public DateTime op_date;
		public DateTime ed_date;
	}
}
