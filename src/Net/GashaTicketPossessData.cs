// The tickets of one kind the player holds (u_g_ticket row).
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	public class GashaTicketPossessData
	{
		public uint g_ticket_id;
		public uint g_ticket_num;
	}
}
