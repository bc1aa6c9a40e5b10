/*
 * Chooses whether the ranking-plate scroller shows league or title plates, based on the scene's
 * target transit mode. The constructor starts with League and Transit_NONE. Update reacts when the
 * target changes while the page is on: it picks Title only for the title-select mode, then reopens
 * if the old mode belonged to this page and resets otherwise.
 */
using UnityEngine;

public partial class LeaguePageManager
{
	[System.Serializable]
	public class DataPageLeagueRankingPlateScroller
	{
		public InfiniteScrollLeagueRankingPlateList scrollList;
	}

	[System.Serializable]
	public partial class PageLeagueRankingPlateScroller : PageLeagueScrollBase
	{
		TransitMode transitMode;

		ExternalData.LeagueRankingPlateType rankingPlateType;

		public PageLeagueRankingPlateScroller(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
			rankingPlateType = ExternalData.LeagueRankingPlateType.League;
			transitMode = TransitMode.Transit_NONE;
		}

		DataPageLeagueRankingPlateScroller dataPageLeagueRankingPlateScroller
		{
			get { return lgpm.dataPageLeagueRankingPlateScroller; }
		}

		public override void Update()
		{
			base.Update();
			if((int)mpb.sm.nowScene.to != (int)transitMode)
			{
				bool isOnOldMode = isOnTransitMode(transitMode);
				transitMode = (TransitMode)mpb.sm.nowScene.to;
				if(isOn)
				{
					switch (transitMode)
					{
						case TransitMode.League_RankingTitleSelectLeague:
						// Default shares this case, so any other mode falls back to League.
						default:
							rankingPlateType = ExternalData.LeagueRankingPlateType.League;
							break;

						case TransitMode.League_RankingTitleSelectTitle:
							rankingPlateType = ExternalData.LeagueRankingPlateType.Title;
							break;
					}

					if (isOnOldMode)
					{
						ReopenPage();
					}
					else
					{
						ResetPage();
					}
				}
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.League_RankingTitleSelectLeague || transitMode == TransitMode.League_RankingTitleSelectTitle;
		}
	}
}
