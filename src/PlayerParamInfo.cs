/*
 * Serializable defaults for game-wide parameters, with nested groups for league matching timings,
 * the limited-item dialog's size and named track-event tokens. Two lookups search its lists by key
 * and return an empty value rather than null when nothing matches, and the dialog group derives a
 * height from an item count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// The game's tunable parameters (master/playerparaminfo.json): caps, time limits, text keys of
// menus, banner file formats, league matching ranges and the Photon regions.
[Serializable]
public class PlayerParamInfo
{
	[Serializable]
	public class LeagueMatchingRange
	{
		public int min;
		public int max;

		public LeagueMatchingRange()
		{
		}

		public LeagueMatchingRange(int min, int max)
		{
			this.min = min;
			this.max = max;
		}
	}

	// The league matching timings (seconds).
	[Serializable]
	public class League
	{
		public float leagueMatchingTime = 30f;
		public float leagueMatchingHostPhaseInterval_min = 3f;
		public float leagueMatchingHostPhaseInterval_max = 6f;
		public float leagueMatchingGuestPhaseInterval_min = 3f;
		public float leagueMatchingGuestPhaseInterval_max = 6f;
	}

	// The size of the limited-item dialog: its height grows with the rows of icons and names.
	[Serializable]
	public class LimitedDialogParam
	{
		public int baseHeight = 200;
		public int iconRowHeight = 110;
		public int iconsPerRow = 5;
		public int lineHeight = 30;
		public int stringSpace = 10;

		/// <summary>
		/// Rows are the count divided by iconsPerRow, rounded up, with at least one: 7 icons at 5
		/// per row give (7+4)/5 = 2 rows, 220; 0 icons still give one row, 110.
		/// </summary>
		public int GetIconHeight(int count)
		{
			return iconRowHeight * Mathf.Max(1, (count + iconsPerRow - 1) / iconsPerRow);
		}

		public int GetDialogHeight(List<uint> ids)
		{
			// One text line is added per id: 7 ids with the defaults give 200 + 220 + 30*7 = 630.
			return baseHeight + GetIconHeight(ids.Count) + lineHeight * ids.Count;
		}
	}

	[Serializable]
	public class TrackEvent
	{
		public string name;
		public string token;
	}

	public uint friendPointLimit = 99999;
	public uint gashaTicketLimit = 999;
	public uint charaListLimit = 1000;
	public uint friendListMax = 50;
	public uint teamCostLimit;
	public uint pvpEnergyRecoverySeconds = 1800;
	public int gashaEndTokkouNotice = 86400;
	public double gashaExpireCaution = 259200;
	public double gemLimitedExpireCaution = 259200;
	public bool usePvPGlobalRankingReward;
	public bool isJapanSideStory = true;
	public bool isOverseasSideStory;
	public string useDownLoadBannerFormat = "event_{0}";
	public string useDownLoadLeagueBannerFormat = "league_{0}";
	public string useDownLoadTowerBannerFormat = "tower_{0}";
	public List<string> mailMessageList = new List<string>();
	public List<string> GashaCategoryNameLangId = new List<string>();
	public List<RankTableData> rankTable = new List<RankTableData>();
	public List<MenuListItemData> getShopMenuDataList = new List<MenuListItemData>();
	public GameConfig.HomeReelButtonTypes homeReelButtonType;
	public List<GameConfig.HomeReelButtonTypes> useHomeReelButtonTypeList = new List<GameConfig.HomeReelButtonTypes>();
	public string[] photonRegionsCodes = new string[] { "jp", "us" };
	// Index into photonRegionsCodes of the region friend battles use outside Japan.
	public int photonDefaultRegionGlobal = 1;
	public List<TrackEvent> trackEvents = new List<TrackEvent>();
	public League league = new League();
	public LimitedDialogParam limitedDialogParam = new LimitedDialogParam();

	public MenuListItemData GetShopMenuData(int menuId)
	{
		// A missing menuId gives a new empty entry instead of null; with duplicates Find returns
		// the first in list order.
		return getShopMenuDataList.Find(m => m.menuId == menuId) ?? new MenuListItemData();
	}

	public string GetTrackEventToken(string name)
	{
		// Same rule as above: the first event with a matching name wins, and an unknown name gives
		// an empty token.
		TrackEvent e = trackEvents.Find(t => t.name == name);
		return e == null ? string.Empty : e.token;
	}
}
