// The friend-point gasha (m_gasha_friend row).
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	public class GashaFriendData
	{
		/// <summary>
		/// Rows arrive in the login answer's start_up and sit in StartUpData.m_gasha_friend, keyed
		/// by id as text.
		/// </summary>
		public uint gasha_friend_id;
		public uint price;
		public uint sort_no;
		public string confirm_message;
		public uint[] chara_ids;
		public DateTime op_date;
		public DateTime ed_date;
	}
}
