using System;
using System.Collections.Generic;

// When the timed contents run (master/schedule.json): the arena seasons, the league cycles with
// their prelim and final periods, and the league campaigns.
[Serializable]
public class Schedule
{
	public List<PvPData> pvp = new List<PvPData>();
	public List<Net.RtPvP2OpenData> league = new List<Net.RtPvP2OpenData>();
	public List<ExternalData.RtPvP2CampaignData> leagueCampaigns = new List<ExternalData.RtPvP2CampaignData>();
}
