/*
 * One row of the world-record season list. Awake builds a LeagueRankingWorldRecordItem child view,
 * and SetRankingWorldRecordItem fills it from the assigned record. Update hides the row once it
 * leaves the visible band. A click stores the season title, requests that season's ranking log,
 * and moves to the record total screen when the response is OK. LeagueRankingWorldRecord holds the
 * season id and title copied from the info.
 */
using System;
using UnityEngine;

public class InfiniteScrollLeagueRankingWorldRecordListItem : InfiniteScrollItemBase
{
  public GameObject leagueRankingWorldRecordItemPrefab;
  protected LeagueRankingWorldRecordItem leagueRankingWorldRecordItem;

  [NonSerialized]
  public InfiniteScrollLeagueRankingWorldRecordList scrollList;
  [NonSerialized]
  public InfiniteScrollLeagueRankingWorldRecordListItem.LeagueRankingWorldRecord record;

  public override void Awake()
  {
    base.Awake();
    // -1 marks the row as bound to no record number yet.
    this.listNo = -1;
    // The child view is parented directly to this row and reused for every record the row shows.
    this.leagueRankingWorldRecordItem = this.leagueRankingWorldRecordItemPrefab.Instantiate<LeagueRankingWorldRecordItem>(this.transform);
  }

  public override void Update()
  {
    if (this.mParentTrans == null)
      return;
    if (this.scroller == null)
      this.scroller = this.mParentTrans.GetComponent<EndlessScroller>();
    Vector3 position = this.mParentTrans.localPosition + this.mTrans.localPosition;
    // The row is kept active for y between -cellHeight * viewCount and cellHeight * 2, and
    // deactivated outside that range.
    if ((double) position.y <= (double) this.scroller.cellHeight * 2.0 && (double) position.y >= (double) this.scroller.cellHeight * -(double) this.scroller.viewCount)
      return;
    this.gameObject.SetActive(false);
  }

  public void SetRankingWorldRecordItem()
  {
    if (this.record == null)
      return;
    this.leagueRankingWorldRecordItem.SetRankingWorldRecordItem(this.record);
  }

  public void OnClickListItem()
  {
    SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
    // The title is written to ExternalData before the request, so it is set even when the response
    // is not OK.
    this.ed.rankingWorldRecordTitle = this.record.title;
    // The scene transition happens only for an OK status. The season id is passed after the
    // callback.
    this.ed.nm.RtPvPRRankingLog((Action<Net.CommonData>) (res =>
    {
      if (!NetworkManager.IsLeagueResponseOk((StatusCode) res.status_code, false, false))
        return;
      this.sm.TransitTo(TransitMode.League_RankingWorldRecordTotal, false, false);
    }), this.record.seasonId);
  }

  [Serializable]
  public class LeagueRankingWorldRecord
  {
    public int listNo;
    public uint seasonId;
    public string title;

    public LeagueRankingWorldRecord(int listNo, ExternalData.LeagueRankingWorldRecordInfo info)
    {
      this.listNo = listNo;
      this.seasonId = info.seasonId;
      this.title = info.title;
    }
  }
}
