/*
 * One row of the past-season list. Awake builds a LeagueSeasonRecordItem child view. After the
 * list assigns recordList, SetItem fills the view and SetData hands it the two button callbacks.
 * Update hides the row once it scrolls out of the visible band. LeagueSeasonRecord holds the
 * season id, display name, badge and ranking infos, plus two Action<int> callbacks that receive
 * the season's rtpvp2_id.
 */
using Net;
using System;
using System.Collections.Generic;
using UnityEngine;

public class InfiniteScrollLeagueSeasonRecordListItem : InfiniteScrollItemBase
{
	public GameObject recordListItemPrefab;

	private LeagueSeasonRecordItem recordListItem;

	[NonSerialized]
	public InfiniteScrollLeagueSeasonRecordList scrollList;

	[NonSerialized]
	public InfiniteScrollLeagueSeasonRecordListItem.LeagueSeasonRecord recordList;

	public override void Awake()
	{
		base.Awake();
		// -1 marks the row as bound to no record number yet.
		this.listNo = -1;
		this.recordListItem = this.recordListItemPrefab.Instantiate<LeagueSeasonRecordItem>(base.transform);
	}

	public override void Update()
	{
		if (this.mParentTrans == null)
		{
			return;
		}
		if (this.scroller == null)
		{
			// The scroller is fetched lazily because mParentTrans is only set when the list binds
			// the row.
			this.scroller = this.mParentTrans.GetComponent<EndlessScroller>();
		}
		Vector3 v = this.mParentTrans.localPosition + this.mTrans.localPosition;
		// The row is hidden when its y is above cellHeight * 2 or below -cellHeight * viewCount.
		if (v.y > this.scroller.cellHeight * 2f || v.y < this.scroller.cellHeight * -this.scroller.viewCount)
		{
			base.gameObject.SetActive(false);
		}
	}

	public void SetItem()
	{
		if (this.recordList == null)
		{
			return;
		}
		this.recordListItem.SetSeasonRecordItem(this.recordList);
	}

	public void SetData()
	{
		if (this.recordList == null)
		{
			return;
		}
		// The personal-record callback is passed before the general one.
		this.recordListItem.SetData(this.recordList, new Action(this.OnClickMyRecordButtonCallback), new Action(this.OnClickGeneralRecordButtonCallback));
	}

	public void OnClickRecordButton()
	{
		if (this.recordList != null)
		{
			// This routes to the general callback (callback) with the season id.
			this.recordList.callback((int)this.recordList.rtpvp2_id);
		}
	}

	public void OnClickMyRecordButtonCallback()
	{
		// Both callbacks are null-checked because a record built from a null log never sets them.
		if (this.recordList != null && this.recordList.callback2 != null)
		{
			this.recordList.callback2((int)this.recordList.rtpvp2_id);
		}
	}

	public void OnClickGeneralRecordButtonCallback()
	{
		if (this.recordList != null && this.recordList.callback != null)
		{
			this.recordList.callback((int)this.recordList.rtpvp2_id);
		}
	}

	[Serializable]
	public class LeagueSeasonRecord
	{
		public int listNo;

		public int rtpvp2_id;

		public List<ExternalData.LeagueRankingInfo> pastRankingInfos = new List<ExternalData.LeagueRankingInfo>();

		public string name;

		public int league_badge;

		public Action<int> callback;

		public Action<int> callback2;

		/// <summary>
		/// A null log yields a record with only listNo and an empty name. In that case rtpvp2_id
		/// stays 0 and both callbacks stay null.
		/// </summary>
		public LeagueSeasonRecord(ExternalData _ed, int listNo, RtPvP2LogPastData rtPvP2LogPastData, Action<int> callback, Action<int> callback2)
		{
			if (rtPvP2LogPastData != null)
			{
				RTPvPChampCycleData leagueCycleData = _ed.GetLeagueCycleData(rtPvP2LogPastData.rtpvp2_id);
				this.rtpvp2_id = (int)rtPvP2LogPastData.rtpvp2_id;
				this.name = string.Empty;
				if (leagueCycleData != null)
				{
					// The name stays empty unless cycle data is found, in which case it is
					// formatted from a language entry using the short season number.
					this.name = string.Format(_ed.GetLanguageData("common_name_819"), this.CreateSeasonNumber(leagueCycleData.cycleNo));
				}
				this.league_badge = rtPvP2LogPastData.league_badge;
				this.callback = callback;
				this.callback2 = callback2;
				// These ranking infos are taken from ExternalData's WorldTotal ranking, not from
				// the log passed in.
				this.pastRankingInfos = _ed.GetLeagueRankingInfos(ExternalData.LeagueRankingType.WorldTotal);
			}
			else
			{
				this.name = string.Empty;
			}
			this.listNo = listNo;
		}

		public int CreateSeasonNumber(uint cycleNo)
		{
			// Only the last two digits are kept. For example, cycle 123 gives 23 and cycle 100
			// gives 0.
			cycleNo %= 100u;
			return (int)cycleNo;
		}
	}
}
