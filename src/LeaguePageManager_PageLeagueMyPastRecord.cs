/*
 * Shows the player's own past league results, with a preliminary list and a final list built from
 * stored log data. Update watches the scene's target transit mode. On a change while the page is
 * on, it rebuilds the page unless the old or new mode is the team detail view, reopening when the
 * old mode also belonged to this page and resetting otherwise. SetPage clears both lists, then
 * fills each one and hides its no-data message only when its data is present.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class LeaguePageManager
{
	[System.Serializable]
	public class DataPageLeagueMyPastRecord
	{
		public LeagueMyPastItemCreate prelimItemCreate;
		public LeagueMyPastItemCreate finalItemCreate;

		public GameObject prelimNodataMessage;
		public GameObject finalNodataMessage;
	}

	[System.Serializable]
	public class PageLeagueMyPastRecord : PageLeagueScrollBase
	{
		/// <summary>
		/// Starts at the enum's default value, so the first Update whose target differs counts as a
		/// change.
		/// </summary>
		TransitMode transitMode;

		List<ExternalData.LeagueRankingInfo> rankingInfos = new List<ExternalData.LeagueRankingInfo>();
		DataPageLeagueMyPastRecord dataPageLeagueMyPastRecord
		{
			get { return lgpm.dataPageLeagueMyPastRecord; }
		}

		public PageLeagueMyPastRecord(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		public override void Update()
		{
			base.Update();
			if((int)mpb.sm.nowScene.to != (int)transitMode)
			{
				bool isOnOldMode = isOnTransitMode(transitMode);
				bool isTdOrMpr = !IsTeamDetail(transitMode) && !IsTeamDetail((TransitMode)mpb.sm.nowScene.to);  

				transitMode = (TransitMode)mpb.sm.nowScene.to;
				if(isOn)
				{
					// チームの詳細のページが絡んでいたら更新しない
					if(isTdOrMpr)
					{
						if(isOnOldMode)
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
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.League_MyPastRecord || transitMode == TransitMode.League_TeamDetailMyPastRankingTotal;
		}

		protected override void SetPage()
		{
			ResetListItems(dataPageLeagueMyPastRecord.prelimItemCreate.transform);
			ResetListItems(dataPageLeagueMyPastRecord.finalItemCreate.transform);

			var prileimRankingInfo = new ExternalData.LeagueRankingInfo(mpb.ed.getPlayerId, mpb.ed.rtPvP2LogPrelimPastDetailData);
			dataPageLeagueMyPastRecord.prelimNodataMessage.SetActive(true);

			var finalRankingInfo = new ExternalData.LeagueRankingInfo(mpb.ed.getPlayerId, mpb.ed.rtPvP2LogFinalPastDetailData);
			dataPageLeagueMyPastRecord.finalNodataMessage.SetActive(true);

			// 現在保存しているデータに空を受け取ることがあるのでチェックする
			if(prileimRankingInfo != null && mpb.ed.rtPvP2LogPrelimPastDetailData.rtpvp2_info != string.Empty)
			{
				dataPageLeagueMyPastRecord.prelimItemCreate.Initialize(prileimRankingInfo, dataPageLeagueMyPastRecord.prelimItemCreate.transform, false);
				dataPageLeagueMyPastRecord.prelimNodataMessage.SetActive(false);
			}

			// The final list is filled only after the preliminary list was, so with no preliminary
			// data the final section shows its no-data message even if final data exists.
			if(finalRankingInfo != null && dataPageLeagueMyPastRecord.prelimNodataMessage.activeSelf == false && mpb.ed.rtPvP2LogFinalPastDetailData.rtpvp2_info != string.Empty)
			{
				dataPageLeagueMyPastRecord.finalItemCreate.Initialize(finalRankingInfo, dataPageLeagueMyPastRecord.finalItemCreate.transform, true);
				dataPageLeagueMyPastRecord.finalNodataMessage.SetActive(false);
			}
		}

		// TransitModeがチームの詳細かどうかを判定します
		bool IsTeamDetail(TransitMode transitMode)
		{
			switch(transitMode)
			{
				case TransitMode.League_TeamDetailMyPastRankingTotal:
				return true;
			}
			return false;
		}

		public void ResetListItems(Transform transform)
		{
			foreach( Transform child in transform )
			{
				Destroy(child.gameObject);
			}
			NGUITools.DestroyChildren(transform);
		}
	}
}
