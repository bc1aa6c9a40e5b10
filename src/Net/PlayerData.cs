// The player's data as the server keeps it: the u_* tables, sent whole at login and again whenever a
// request changes one of them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Net
{
	[Serializable]
	public class PlayerData
	{
		public UserStatusData u_status;
		public Dictionary<string, CharaData> u_chara;
		public Dictionary<string, CharaMaterialData> u_chara_material;
		public Dictionary<string, CharaTeamMissionData> u_chara_team_mission;
		public Dictionary<string, CharaTeamPvPData> u_chara_team_pvp;
		public Dictionary<string, GashaTicketPossessData> u_g_ticket;
		public Dictionary<string, GashaUserFreeData> u_gasha_free;
		public Dictionary<string, GashaUserStepupData> u_gasha_stepup;
		public Dictionary<string, GashaRareCounterEachData> u_gasha_rare_counter_each;
		public Dictionary<string, JewelLimitedData> u_jewel_limited;
		public Dictionary<string, JewelShopUserData> u_jewel_shop;
		public Dictionary<string, ProductRookieData> u_product_rookie;
		public Dictionary<string, ProductSaleData> u_product_sale;
		public Dictionary<string, AchievementData> u_achievement;
		public Dictionary<string, MissionData> u_mission;
		public PlayerPvPData u_pvp;
		public Dictionary<string, LotteryData> u_lottery;
		// A lottery the player won and has not yet been told of.
		public ExternalData.LotteryWinData u_lottery_win;
		public DateTime tutorial_end_date;

		public List<GashaTicketPossessData> GetGashaTicketPossessDatas()
		{
			return u_g_ticket == null ? new List<GashaTicketPossessData>() : u_g_ticket.Values.ToList();
		}
	}
}
