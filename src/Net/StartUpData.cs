// The start-up master tables the server sends at login (the m_* tables: gashas, products, banners,
// limited jewels, campaigns), keyed by id as text.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Net
{
	[Serializable]
	public class StartUpData
	{
		public Dictionary<string, GashaRareData> m_gasha_rare = new Dictionary<string, GashaRareData>();
		public Dictionary<string, GashaFriendData> m_gasha_friend = new Dictionary<string, GashaFriendData>();
		// Daily free gashas: free gasha id -> the rare gasha it plays.
		public Dictionary<string, int> m_gasha_free = new Dictionary<string, int>();
		public Dictionary<string, GashaFreeData> m_gasha_free_data = new Dictionary<string, GashaFreeData>();
		public Dictionary<string, StepupRareGashaData> m_gasha_stepup = new Dictionary<string, StepupRareGashaData>();
		public Dictionary<string, GashaTicketOpenData> m_gasha_g_ticket = new Dictionary<string, GashaTicketOpenData>();
		public Dictionary<string, GashaTicketExpireData> m_g_ticket_expire = new Dictionary<string, GashaTicketExpireData>();
		public Dictionary<string, JewelLimitedMasterData> m_jewel_limited_open = new Dictionary<string, JewelLimitedMasterData>();
		// Stage id -> the limited jewel its missions drop.
		public Dictionary<string, uint> m_jewel_limited_mission_stage = new Dictionary<string, uint>();
		public Dictionary<string, ProductData> m_product = new Dictionary<string, ProductData>();
		public Dictionary<string, BannerData> m_banner = new Dictionary<string, BannerData>();
		public Dictionary<string, BackgroundData> m_background = new Dictionary<string, BackgroundData>();
		public Dictionary<string, AchievementOpenData> m_achievement_open = new Dictionary<string, AchievementOpenData>();
		public Dictionary<string, GrowthCampData> m_camp_growth = new Dictionary<string, GrowthCampData>();
		public string url_store;
		public uint friend_list_max_cap;

		public GashaTicketOpenData[] GetGashaTicketOpenDatas()
		{
			return m_gasha_g_ticket == null ? new GashaTicketOpenData[0] : m_gasha_g_ticket.Values.ToArray();
		}

		public List<GashaTicketExpireData> GetGashaTicketExpireDatas()
		{
			return m_g_ticket_expire == null ? new List<GashaTicketExpireData>() : m_g_ticket_expire.Values.ToList();
		}
	}
}
