// A jewel gasha (m_gasha_rare row).
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	public class GashaRareData
	{
		/// <summary>
		/// GetGashaRare finds a row by this id as text in m_gasha_rare; step-up and daily free
		/// gashas reach it through their gasha_rare_id.
		/// </summary>
		public ushort gasha_rare_id;
		public ushort gasha_rare_type;
		public uint gasha_g_ticket_id;
		public uint price;
		public uint continuity_count;
		public ushort continuity_count_limit;
		public uint first_free_count;
		public uint bonus_count;
		public uint sort_no;
		public uint counter_daily_limit;
		public byte bonus_flag;
		public byte first_free_flag;
		public string confirm_message;
		public uint[] chara_ids;
		public uint[] tokkou_chara_ids;
		public DateTime op_date;
		public DateTime ed_date;

		// The units this gasha draws with a raised rate.
		public List<uint> GetTokkouCharaIds()
		{
			// A null array gives an empty list, and any other gives a new list built from it, so
			// callers may change the list without changing this row.
			return tokkou_chara_ids == null ? new List<uint>() : new List<uint>(tokkou_chara_ids);
		}
	}
}
