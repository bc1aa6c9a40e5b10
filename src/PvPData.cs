using System;
using System.Collections.Generic;

// An arena (PvP) season on the schedule: when it runs and the point campaigns it holds.
[Serializable]
public class PvPData
{
	public uint pvp_id;
	public DateTime op_date;
	public DateTime ed_date;
	public Dictionary<GameConfig.PvPCampaignType, float> campaigns = new Dictionary<GameConfig.PvPCampaignType, float>();
}
