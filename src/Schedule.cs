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
	// The special-attack bonuses open (special_id) and the mission and growth campaigns.
	public List<TokkouCharaData> tokkou = new List<TokkouCharaData>();
	public List<ExternalData.CampaignData> missionCampaigns = new List<ExternalData.CampaignData>();
	public List<ExternalData.CampaignData> growthCampaigns = new List<ExternalData.CampaignData>();
}
