using System;
using System.Collections.Generic;

// Master entry of a description window: the screens it opens on, how often and to whom it shows
// (count, day limit, country, app version, sub state) and its pages of text.
[Serializable]
public class DescriptionDisplayData
{
	// Sub states: who the entry is for. The value it compares with is subParam.
	public const int SubStatePlayerRank = 1;
	public const int SubStateLeagueTitle = 2;
	public const int SubStateSeasonType = 3;

	public int id;
	public bool enabled = true;
	// 0 shows once, a positive count that many times, a negative count without limit.
	public int count;
	public int dayLimit;
	public int dayofweek;
	// 0 everywhere, 1 Japan only, 2 outside Japan only.
	public int country;
	public string appVersion = "0.0.0";
	public int subState;
	public int subParam;
	public DescriptionDisplayPageData pageData = new DescriptionDisplayPageData();
	public List<DescriptionDisplayTextData> textData = new List<DescriptionDisplayTextData>();
	// Other descriptions counted as read when this one is shown.
	public List<int> withReadedIds = new List<int>();

	public bool isTransitMode(TransitMode mode)
	{
		return pageData != null && pageData.isTransitMode(mode);
	}

	public bool IsSubState(long playerRank, long leagueTitleId, int seasonType, bool isOpen, bool isInfinite)
	{
		switch (subState)
		{
			case SubStatePlayerRank: return playerRank >= subParam;
			case SubStateLeagueTitle: return leagueTitleId >= subParam;
			case SubStateSeasonType: return seasonType == subParam;
			default: return true;
		}
	}
}
