/*
 * Builds a recycled scroll list of league world-record seasons. Initialize wraps each info in a
 * LeagueRankingWorldRecord numbered in list order, then creates up to viewCount pooled rows. Each
 * frame Update calls UpdateList, which acts only when GetIdPos changes. For each index in the
 * visible window, it either reactivates the pooled row that already carries that record number or
 * rebinds a row through SetItem. Rows hide themselves when they leave the visible band.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InfiniteScrollLeagueRankingWorldRecordList : InfiniteScrollBase
{
  private List<InfiniteScrollLeagueRankingWorldRecordListItem> items;
  private List<InfiniteScrollLeagueRankingWorldRecordListItem.LeagueRankingWorldRecord> leagueRecords;

  public void Initialize(List<ExternalData.LeagueRankingWorldRecordInfo> infos)
  {
    try
    {
      // Existing rows are reset before max and the record list are rebuilt.
      this.ResetListItems(false);
      this.max = infos.Count;
      this.leagueRecords = new List<InfiniteScrollLeagueRankingWorldRecordListItem.LeagueRankingWorldRecord>();
      int listNo = 0;
      using (List<ExternalData.LeagueRankingWorldRecordInfo>.Enumerator enumerator = infos.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          ExternalData.LeagueRankingWorldRecordInfo current = enumerator.Current;
          // listNo follows the input list order, so record i is shown at row i.
          InfiniteScrollLeagueRankingWorldRecordListItem.LeagueRankingWorldRecord rankingWorldRecord = new InfiniteScrollLeagueRankingWorldRecordListItem.LeagueRankingWorldRecord(listNo++, current);
          this.leagueRecords.Add(rankingWorldRecord);
        }
      }
      this.items = new List<InfiniteScrollLeagueRankingWorldRecordListItem>();
      // The pool holds at most the smaller of the record count and viewCount. For example, 3
      // records with viewCount 8 give 3 rows.
      for (int index = 0; index < this.max && index < infos.Count && index < this.table.viewCount; ++index)
      {
        InfiniteScrollLeagueRankingWorldRecordListItem item = this.CreateItem(index);
        if (item != null)
          this.items.Add(item);
      }
      // The first UpdateList binds the initially visible records, and SetItemSizeParameter then
      // receives the total record count.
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

  private InfiniteScrollLeagueRankingWorldRecordListItem CreateItem(int listNo)
  {
    GameObject go = NGUITools.AddChild(this.table.gameObject, this.listItemPrefab);
    // The row is placed at y = -listNo * (cellHeight + cellPadiding). For example, row 2 with
    // height 80 and padding 4 sits at -168.
    go.transform.localPosition = new Vector3(0.0f, listNo * -(this.cellHeight + this.cellPadiding), 0.0f);
    go.name = listNo.ToString();
    // The new row starts hidden until SetItem binds a record to it.
    go.SetActive(false);
    InfiniteScrollLeagueRankingWorldRecordListItem component = go.GetComponent<InfiniteScrollLeagueRankingWorldRecordListItem>();
    // A prefab without the item component is destroyed and null is returned. Initialize then skips
    // that row.
    if (component == null)
    {
      UnityEngine.Object.DestroyObject(go);
      return null;
    }
    return component;
  }

  private void SetItem(int listNo, InfiniteScrollLeagueRankingWorldRecordListItem.LeagueRankingWorldRecord record)
  {
    if (record == null)
      return;
    // listNo is brought into the range 0 to viewCount - 1 to pick which pooled row gets reused.
    InfiniteScrollLeagueRankingWorldRecordListItem item = this.items[NTMath.RotateClamp(listNo, 0, this.table.viewCount - 1)];
    item.gameObject.transform.localPosition = new Vector3(0.0f, listNo * -(this.cellHeight + this.cellPadiding), 0.0f);
    item.gameObject.name = listNo.ToString();
    item.listNo = listNo;
    item.record = record;
    item.mParentTrans = this.table.transform;
    item.manager = this.gameObject;
    item.scrollList = this;
    // This runs after record is assigned because SetRankingWorldRecordItem returns early when
    // record is null.
    item.SetRankingWorldRecordItem();
    item.gameObject.SetActive(true);
  }

  public override void UpdateList()
  {
    int idPos = this.GetIdPos(false);
    // Nothing is rebound while GetIdPos stays the same as the last pass.
    if (this.beforeIdPos == idPos)
      return;
    this.beforeIdPos = idPos;
    // The window spans the smaller of viewCount and the pool size.
    int visibleCount = this.table.viewCount >= this.items.Count ? this.items.Count : this.table.viewCount;
    for (int index = idPos; index < idPos + visibleCount; ++index)
    {
      // Window indices outside 0 to max - 1 are skipped.
      if (index >= 0 && index < this.max)
      {
        InfiniteScrollLeagueRankingWorldRecordListItem.LeagueRankingWorldRecord record = this.leagueRecords[index];
        bool isShown = false;
        InfiniteScrollLeagueRankingWorldRecordListItem shownItem = null;
        using (List<InfiniteScrollLeagueRankingWorldRecordListItem>.Enumerator enumerator = this.items.GetEnumerator())
        {
          while (enumerator.MoveNext())
          {
            InfiniteScrollLeagueRankingWorldRecordListItem item = enumerator.Current;
            // A row whose listNo already equals this record's number keeps its data and is only
            // reactivated.
            if (item.listNo == record.listNo)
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
          this.SetItem(index, record);
      }
    }
    base.UpdateList();
  }
}
