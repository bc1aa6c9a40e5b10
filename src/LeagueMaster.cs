using System;
using System.Collections.Generic;

// The league master data (master/league.json): cycles and their seasons, the leagues, the title
// ladder, the ranking brackets with their rewards, what each season changes, the news shown
// for a season and the battle rules of a season.
[Serializable]
public class LeagueMaster
{
	public List<RTPvPChampCycleData> cycles = new List<RTPvPChampCycleData>();
	public List<RTPvPChampSeasonData> seasons = new List<RTPvPChampSeasonData>();
	public List<RTPvPChampLeagueListData> leagues = new List<RTPvPChampLeagueListData>();
	public List<RTPvPChampTitleData> titles = new List<RTPvPChampTitleData>();
	public List<RTPvPChampRankingData> rankings = new List<RTPvPChampRankingData>();
	public List<LeagueItemInfo> items = new List<LeagueItemInfo>();
	public Dictionary<uint, uint> seasonNews = new Dictionary<uint, uint>();
	public Dictionary<uint, RTPvPChamp.ClientRuleData[]> seasonRules = new Dictionary<uint, RTPvPChamp.ClientRuleData[]>();
}
