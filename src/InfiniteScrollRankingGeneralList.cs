/*
 * Shows arena ranking rows in a recycled list. Initialize turns the ranking dictionary into
 * GeneralRanking entries, creates at most table.viewCount row objects, stores the page manager and
 * returns the player's own ranking. After that, each Update calls UpdateList, which assigns
 * entries to rows only when the first visible index changes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Net;

public class InfiniteScrollRankingGeneralList : InfiniteScrollBase {
	ArenaPageManager apm;
	List<InfiniteScrollRankingGeneralListItem> items = null;

	List<InfiniteScrollRankingGeneralListItem.GeneralRanking> generalRankings = null;

    public void Awake()
    {
    }

    public override void Update()
    {
        base.Update();

		// Update does nothing until Initialize has set max and apm.
		if (max < 1) return;
		if (apm != null) UpdateList();
    }
    
    /// <summary>
    /// ランキングリスト初期化(インスタンス生成のみを行い、通信処理は上位クラスで行う)
    /// </summary>
    /// <param name="_apm">arena page manager</param>
    /// <param name="arenaRanks">ranking data</param>
    public ulong Initialize(ArenaPageManager _apm, Dictionary<string, PvPRankingData> arenaRanks)
    {
        // With null or empty data nothing is built, apm isn't assigned and 0 is returned.
        if (arenaRanks == null || arenaRanks.Count < 1)
        {
            return 0;
        }

		max = arenaRanks.Count;
		ulong userRanking = 0;

		string playerIdStr = _apm.ed.getPlayerId.ToString();

		ResetListItems(false);

		generalRankings = new List<InfiniteScrollRankingGeneralListItem.GeneralRanking>();
		int i = 0;
		// Entries are numbered in the dictionary's enumeration order; the returned ranking is the
		// one whose key equals the player id as a string, or 0 when no key matches.
		foreach (var arenaRank in arenaRanks) {
			var generalRanking = new InfiniteScrollRankingGeneralListItem.GeneralRanking(i, arenaRank.Value);
			generalRankings.Add (generalRanking);
			if (arenaRank.Key == playerIdStr) userRanking = generalRanking.ranking;
			i++;
		}

		items = new List<InfiniteScrollRankingGeneralListItem>();
		// Only min(count, table.viewCount) row objects are created, and they are reused for every
		// entry.
		for (var listNo = 0; listNo < max; listNo++) {
			if (listNo >= arenaRanks.Count) break;
			if (listNo >= table.viewCount) break;
			var item = CreateItem(listNo);
			if (item != null)
			{
				items.Add(item);
			}
		}

		apm = _apm;

		UpdateList();

        SetItemSizeParameter(max);

        return userRanking;
    }

	InfiniteScrollRankingGeneralListItem CreateItem(int  listNo)
	{
		var go = NGUITools.AddChild(table.gameObject, listItemPrefab);
		var position = new Vector3 (0.0f, -30.0f + listNo * -(cellHeight + cellPadiding), 0.0f);
		go.transform.localPosition = position;
		go.name = listNo.ToString ();
		var item = go.GetComponent<InfiniteScrollRankingGeneralListItem> ();
		if (item == null)
		{
			DestroyObject(go);
			return null;
		}

		return item;
	}

	void SetItem(ArenaPageManager _apm, int listNo, InfiniteScrollRankingGeneralListItem.GeneralRanking generalRanking)
	{
		if (generalRanking == null) return;

		int idx = NTMath.RotateClamp (listNo, 0, table.viewCount - 1);
		InfiniteScrollRankingGeneralListItem item = items [idx];
		// Rows are stacked downward from y = -30 in steps of cellHeight + cellPadiding, e.g.
		// values of 80 and 10 put listNo 3 at -300.
		Vector3 position = new Vector3 (0.0f, -30.0f + listNo * -(cellHeight + cellPadiding), 0.0f);
		item.gameObject.transform.localPosition = position;
		item.gameObject.name = listNo.ToString();
		item.listNo = listNo;
		item.generalRanking = generalRanking;
		item.mParentTrans = table.transform;
		item.manager = this.gameObject;
		item.scrollList = this;
		item.UpdateTableItem ();
		item.SetItem (_apm);
		item.gameObject.SetActive(true);
	}

	/// <summary>
	/// 表示を更新する
	/// </summary>
	public override void UpdateList()
	{
		int newIdPos = GetIdPos (false);
		if (beforeIdPos == newIdPos) return;

		beforeIdPos = newIdPos;

		int NUM = (table.viewCount >= items.Count) ? items.Count : table.viewCount;
		for (int idx = newIdPos; idx < newIdPos + NUM; idx++) {
			if (idx < 0) continue;
			if (idx > max - 1) continue;
			InfiniteScrollRankingGeneralListItem.GeneralRanking generalRanking = generalRankings [idx];

			// An entry that some pooled row already shows (same listNo) is skipped, so only newly
			// visible indices are assigned.
			bool existed = false;
			foreach (var item in items) {
				if (item.listNo == generalRanking.listNo) {
					existed = true;
				}
			}
			if(existed) continue;
			SetItem(apm, idx, generalRanking);
		}

		base.UpdateList();
	}
}
