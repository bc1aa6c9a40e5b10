/*
 * Builds a recycled scroll list of past league seasons from a dictionary of logs. Initialize sorts
 * the log values by rtpvp2_id, highest first, and wraps each one in a LeagueSeasonRecord carrying
 * this list's two click handlers. It then creates pooled rows and binds the visible ones. The
 * rows' buttons call back with the season's rtpvp2_id. The handlers request either the general
 * ranking log or the player's past detail, and on an OK response move to the matching screen.
 * UpdateList binds the visible window only when GetIdPos changes.
 */
using Net;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class InfiniteScrollLeagueSeasonRecordList : InfiniteScrollBase
{
	private List<InfiniteScrollLeagueSeasonRecordListItem.LeagueSeasonRecord> recordLists;

	private List<InfiniteScrollLeagueSeasonRecordListItem> items;

	public void Initialize(Dictionary<string, RtPvP2LogPastData> log_list)
	{
		// A null dictionary leaves the list untouched. An empty one sets max to 0, so Update never
		// calls UpdateList.
		if (log_list == null)
		{
			return;
		}
		this.max = log_list.Count;
		this.ResetListItems(false);
		this.recordLists = new List<InfiniteScrollLeagueSeasonRecordListItem.LeagueSeasonRecord>();
		int listNo = 0;
		// Only the values are used, and the dictionary keys play no part in ordering.
		List<RtPvP2LogPastData> logs = log_list.Values.ToList<RtPvP2LogPastData>();
		// This sorts in descending order of id. For example, ids 3, 7 and 5 become 7, 5, 3, so
		// listNo 0 is the highest id.
		logs.Sort((RtPvP2LogPastData x, RtPvP2LogPastData y) => (int)(y.rtpvp2_id - x.rtpvp2_id));
		foreach (RtPvP2LogPastData current in logs)
		{
			// The general handler becomes the record's callback and the personal one becomes
			// callback2.
			InfiniteScrollLeagueSeasonRecordListItem.LeagueSeasonRecord item = new InfiniteScrollLeagueSeasonRecordListItem.LeagueSeasonRecord(SingleObject<ExternalData>.instance, listNo, current, new Action<int>(this.OnClickLeagueRecordList_GenericPastRecordButton), new Action<int>(this.OnClickLeagueRecordList_MyPastRecordButton));
			this.recordLists.Add(item);
			listNo++;
		}
		this.items = new List<InfiniteScrollLeagueSeasonRecordListItem>();
		// Rows are created until the record count or viewCount is reached, whichever comes first.
		for (int i = 0; i < this.max; i++)
		{
			if (i >= log_list.Count)
			{
				break;
			}
			if (i >= this.table.viewCount)
			{
				break;
			}
			InfiniteScrollLeagueSeasonRecordListItem infiniteScrollLeagueSeasonRecordListItem = this.CreateItem(i);
			if (infiniteScrollLeagueSeasonRecordListItem != null)
			{
				this.items.Add(infiniteScrollLeagueSeasonRecordListItem);
			}
		}
		this.UpdateList();
		base.SetItemSizeParameter(this.max);
	}

	public void OnClickLeagueRecordList_GenericPastRecordButton(int seasonId)
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		// seasonId is the record's rtpvp2_id, cast back to uint for the request.
		this.ed.nm.RtPvP2RRankingLog((uint)seasonId, delegate (CommonData res)
		{
			if (!NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code, false, false))
			{
				return;
			}
			// The transition only happens when the response status is OK.
			this.sm.TransitTo(TransitMode.League_GeneralPastRecord, false, false);
		});
	}

	public void OnClickLeagueRecordList_MyPastRecordButton(int seasonId)
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		// The same pattern applies, but this requests the player's own past detail for the season.
		this.ed.nm.RtPvP2LogPastDetail((uint)seasonId, delegate (CommonData res)
		{
			if (!NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code, false, false))
			{
				return;
			}
			this.sm.TransitTo(TransitMode.League_MyPastRecord, false, false);
		});
	}

	private InfiniteScrollLeagueSeasonRecordListItem CreateItem(int listNo)
	{
		GameObject gameObject = NGUITools.AddChild(this.table.gameObject, this.listItemPrefab);
		// The row sits at y = -listNo * (cellHeight + cellPadiding).
		gameObject.transform.localPosition = new Vector3(0f, listNo * -(this.cellHeight + this.cellPadiding), 0f);
		gameObject.name = listNo.ToString();
		// This method does not deactivate the new row, so the row keeps the prefab's active state
		// until it is bound.
		InfiniteScrollLeagueSeasonRecordListItem component = gameObject.GetComponent<InfiniteScrollLeagueSeasonRecordListItem>();
		if (component == null)
		{
			// A prefab without the item component is discarded, and the null result is skipped by
			// Initialize.
			UnityEngine.Object.DestroyObject(gameObject);
			return null;
		}
		return component;
	}

	private void SetItem(int listNo, InfiniteScrollLeagueSeasonRecordListItem.LeagueSeasonRecord recordList)
	{
		if (recordList == null)
		{
			return;
		}
		// listNo is brought into the range 0 to viewCount - 1 to pick the pooled row to rebind.
		int slot = NTMath.RotateClamp(listNo, 0, this.table.viewCount - 1);
		InfiniteScrollLeagueSeasonRecordListItem infiniteScrollLeagueSeasonRecordListItem = this.items[slot];
		infiniteScrollLeagueSeasonRecordListItem.gameObject.transform.localPosition = new Vector3(0f, listNo * -(this.cellHeight + this.cellPadiding), 0f);
		infiniteScrollLeagueSeasonRecordListItem.gameObject.name = listNo.ToString();
		infiniteScrollLeagueSeasonRecordListItem.listNo = listNo;
		infiniteScrollLeagueSeasonRecordListItem.recordList = recordList;
		infiniteScrollLeagueSeasonRecordListItem.mParentTrans = this.table.transform;
		infiniteScrollLeagueSeasonRecordListItem.manager = base.gameObject;
		infiniteScrollLeagueSeasonRecordListItem.scrollList = this;
		// recordList is assigned before these calls because SetItem and SetData both return early
		// when it is null.
		infiniteScrollLeagueSeasonRecordListItem.UpdateTableItem();
		infiniteScrollLeagueSeasonRecordListItem.SetItem();
		infiniteScrollLeagueSeasonRecordListItem.SetData();
		infiniteScrollLeagueSeasonRecordListItem.gameObject.SetActive(true);
	}

	public override void Update()
	{
		base.Update();
		if (this.max < 1)
		{
			return;
		}
		this.UpdateList();
	}

	public override void UpdateList()
	{
		int idPos = base.GetIdPos(false);
		// The loop is skipped when GetIdPos matches the previous pass.
		if (this.beforeIdPos == idPos)
		{
			return;
		}
		this.beforeIdPos = idPos;
		// The window is the smaller of viewCount and the pool size.
		int visibleCount = (this.table.viewCount >= this.items.Count) ? this.items.Count : this.table.viewCount;
		for (int i = idPos; i < idPos + visibleCount; i++)
		{
			// Indices outside 0 to max - 1 are ignored.
			if (i >= 0)
			{
				if (i <= this.max - 1)
				{
					InfiniteScrollLeagueSeasonRecordListItem.LeagueSeasonRecord recordList = this.recordLists[i];
					bool isShown = false;
					foreach (InfiniteScrollLeagueSeasonRecordListItem current in this.items)
					{
						if (current.listNo == recordList.listNo)
						{
							isShown = true;
							break;
						}
					}
					// When some row already carries this record number, the pooled slot for index
					// i is reactivated instead of being refilled.
					if (isShown)
					{
						int index = NTMath.RotateClamp(i, 0, this.table.viewCount - 1);
						InfiniteScrollLeagueSeasonRecordListItem infiniteScrollLeagueSeasonRecordListItem = this.items[index];
						infiniteScrollLeagueSeasonRecordListItem.gameObject.SetActive(true);
					}
					else
					{
						this.SetItem(i, recordList);
					}
				}
			}
		}
		base.UpdateList();
	}
}
