// When a kind of gasha ticket expires (m_g_ticket_expire row).
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	public class GashaTicketExpireData
	{
		public uint g_ticket_id;
		public DateTime expire_date;
	}
}
