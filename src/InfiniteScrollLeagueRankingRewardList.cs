/*
 * Builds a recycled scroll list of league ranking rewards. Initialize turns the reward dictionary
 * into LeagueRankingReward records numbered in enumeration order, keeping each key as rankingId,
 * and then creates a small pool of rows. Each frame Update calls UpdateList, which only does work
 * when GetIdPos reports a new position. It then binds each visible record to a pooled row through
 * SetItem, unless a row already carries that record number. Rows deactivate themselves when
 * scrolled away, so a row that matches but is inactive is simply reactivated.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InfiniteScrollLeagueRankingRewardList : InfiniteScrollBase
{
  private List<InfiniteScrollLeagueRankingRewardListItem> items;
  private List<InfiniteScrollLeagueRankingRewardListItem.LeagueRankingReward> leagueRewards;

  public void Initialize(Dictionary<uint, ExternalData.LeagueRewardInfo> rewards)
  {
    try
    {
      // Existing rows are reset before max and the record list are rebuilt from the new
      // dictionary.
      this.ResetListItems(false);
      this.max = rewards.Count;
      this.leagueRewards = new List<InfiniteScrollLeagueRankingRewardListItem.LeagueRankingReward>();
      int listNo = 0;
      using (Dictionary<uint, ExternalData.LeagueRewardInfo>.Enumerator enumerator = rewards.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          KeyValuePair<uint, ExternalData.LeagueRewardInfo> current = enumerator.Current;
          // Records are numbered from 0 in the dictionary's enumeration order, and that number is
          // the index UpdateList uses into leagueRewards.
          InfiniteScrollLeagueRankingRewardListItem.LeagueRankingReward leagueRankingReward = new InfiniteScrollLeagueRankingRewardListItem.LeagueRankingReward(listNo++, current.Value, current.Key);
          this.leagueRewards.Add(leagueRankingReward);
        }
      }
      this.items = new List<InfiniteScrollLeagueRankingRewardListItem>();
      // The pool size is the smallest of the record count and viewCount. For example, 12 rewards
      // with viewCount 6 give 6 rows that are reused while scrolling.
      for (int index = 0; index < this.max && index < rewards.Count && index < this.table.viewCount; ++index)
      {
        InfiniteScrollLeagueRankingRewardListItem item = this.CreateItem(index);
        if (item != null)
          this.items.Add(item);
      }
      // The scroll position and the pending scroll delta are reset before the first UpdateList, so
      // a re-initialized list binds rows from its reset position.
      this.ResetScrollPosition();
      this.table.mDeltaScrollY = 0.0f;
      this.UpdateList();
      this.SetItemSizeParameter(this.max);
    }
    catch (UnityException ex)
    {
    }
  }

  public override void Update()
  {
    base.Update();
    if (this.max < 1)
      return;
    this.UpdateList();
  }

  private InfiniteScrollLeagueRankingRewardListItem CreateItem(int listNo)
  {
    GameObject go = NGUITools.AddChild(this.table.gameObject, this.listItemPrefab);
    // Row i sits at y = -i * (cellHeight + cellPadiding). With cellHeight 100 and padding 10, row
    // 3 sits at -330.
    go.transform.localPosition = new Vector3(0.0f, listNo * -(this.cellHeight + this.cellPadiding), 0.0f);
    go.name = listNo.ToString();
    // New rows start hidden, and SetItem activates them once a reward is bound.
    go.SetActive(false);
    InfiniteScrollLeagueRankingRewardListItem component = go.GetComponent<InfiniteScrollLeagueRankingRewardListItem>();
    // If the prefab has no item component, the object is destroyed and null is returned.
    // Initialize skips nulls, so the pool can end up smaller than viewCount.
    if (component == null)
    {
      UnityEngine.Object.DestroyObject(go);
      return null;
    }
    return component;
  }

  private void SetItem(int listNo, InfiniteScrollLeagueRankingRewardListItem.LeagueRankingReward reward)
  {
    if (reward == null)
      return;
    // The pooled row is chosen by bringing listNo into the range 0 to viewCount - 1, so one row is
    // rebound to records further down the list.
    InfiniteScrollLeagueRankingRewardListItem leagueRankingRewardListItem = this.items[NTMath.RotateClamp(listNo, 0, this.table.viewCount - 1)];
    leagueRankingRewardListItem.gameObject.transform.localPosition = new Vector3(0.0f, listNo * -(this.cellHeight + this.cellPadiding), 0.0f);
    leagueRankingRewardListItem.gameObject.name = listNo.ToString();
    leagueRankingRewardListItem.listNo = listNo;
    leagueRankingRewardListItem.reward = reward;
    leagueRankingRewardListItem.mParentTrans = this.table.transform;
    leagueRankingRewardListItem.manager = this.gameObject;
    leagueRankingRewardListItem.scrollList = this;
    // This runs after reward is assigned because SetRewardItem reads reward and returns early when
    // it is null.
    leagueRankingRewardListItem.SetRewardItem();
    leagueRankingRewardListItem.gameObject.SetActive(true);
  }

  public override void UpdateList()
  {
    int idPos = this.GetIdPos(false);
    // Rebinding happens only when GetIdPos reports a position different from the last pass.
    if (this.beforeIdPos == idPos)
      return;
    this.beforeIdPos = idPos;
    // The window covers the smaller of viewCount and the actual pool size.
    int visibleCount = this.table.viewCount >= this.items.Count ? this.items.Count : this.table.viewCount;
    for (int index = idPos; index < idPos + visibleCount; ++index)
    {
      // Indices before 0 or past the last record are skipped, for example when the window
      // overhangs the end of the list.
      if (index >= 0 && index < this.max)
      {
        InfiniteScrollLeagueRankingRewardListItem.LeagueRankingReward reward = this.leagueRewards[index];
        bool isShown = false;
        InfiniteScrollLeagueRankingRewardListItem shownItem = null;
        using (List<InfiniteScrollLeagueRankingRewardListItem>.Enumerator enumerator = this.items.GetEnumerator())
        {
          while (enumerator.MoveNext())
          {
            InfiniteScrollLeagueRankingRewardListItem item = enumerator.Current;
            // A row still carrying this record number is left bound and only reactivated, which
            // avoids refilling its view.
            if (item.listNo == reward.listNo)
            {
              shownItem = item;
              isShown = true;
              break;
            }
          }
        }
        if (isShown)
        {
          if (!shownItem.gameObject.activeSelf)
            shownItem.gameObject.SetActive(true);
        }
        else
          this.SetItem(index, reward);
      }
    }
    base.UpdateList();
  }
}
