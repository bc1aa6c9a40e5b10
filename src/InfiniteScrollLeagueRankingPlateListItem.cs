/*
 * Shows one league ranking plate as a row of a recycled scroll list. Fields set from outside
 * supply the plate data and the scroll parent, and SetRankingPlateItem passes the plate to a child
 * view that Awake builds once. Update hides the row after it scrolls out of range. A click stores
 * the plate's league and title ids in ExternalData and then opens a ranking page.
 */
using System;
using UnityEngine;

public class InfiniteScrollLeagueRankingPlateListItem : InfiniteScrollItemBase
{
  public GameObject leagueRankingPlateItemPrefab;
  public Transform leagueRankingPlateItemAnchor;
  protected LeagueRankingPlateItem leagueRankingPlateItem;

  [NonSerialized]
  public InfiniteScrollLeagueRankingPlateList scrollList;
  [NonSerialized]
  public InfiniteScrollLeagueRankingPlateListItem.LeagueRankingPlate rankingPlate;

  public override void Awake()
  {
    base.Awake();
    // -1 marks the row as not yet bound to any record number.
    this.listNo = -1;
    // The child view is built once under the anchor and reused for every plate this row shows.
    this.leagueRankingPlateItem = this.leagueRankingPlateItemPrefab.Instantiate<LeagueRankingPlateItem>(this.leagueRankingPlateItemAnchor);
  }

  public override void Update()
  {
    if (this.mParentTrans == null)
      return;
    if (this.scroller == null)
      this.scroller = this.mParentTrans.GetComponent<EndlessScroller>();
    Vector3 position = this.mParentTrans.localPosition + this.mTrans.localPosition;
    // The row stays active while its y is within [-cellHeight * viewCount, cellHeight * 2]. For
    // example, cellHeight 100 and viewCount 5 give -500 to 200, so a y of 250 or -520 deactivates
    // the row.
    if ((double) position.y <= (double) this.scroller.cellHeight * 2.0 && (double) position.y >= (double) this.scroller.cellHeight * -(double) this.scroller.viewCount)
      return;
    this.gameObject.SetActive(false);
  }

  public void SetRankingPlateItem()
  {
    if (this.rankingPlate == null)
      return;
    this.leagueRankingPlateItem.SetRankingPlateItem(this.rankingPlate);
  }

  public void OnClickRankingPlate()
  {
    SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
    this.ed.selectedTitleRankingLeagueId = this.rankingPlate.leagueId;
    this.ed.selectedTitleRankingTitleId = this.rankingPlate.titleId;
    // League, and any value not listed, opens title selection straight away. Title first requests
    // the ranking total for the selected cycle and title, and opens the total page only when the
    // response status is OK.
    switch (this.ed.selectedRankingPlateType)
    {
      case ExternalData.LeagueRankingPlateType.League:
      default:
        this.sm.GetNowSceneCache().leaguePageManager.OpenLeagueRankingTitleSelectTitle();
        break;
      case ExternalData.LeagueRankingPlateType.Title:
        this.ed.nm.RtPvP2TRankingTotal(this.ed.selectedCycleId, this.ed.selectedTitleRankingTitleId, (Action<Net.CommonData>) (res =>
        {
          if (!NetworkManager.IsLeagueResponseOk((StatusCode) res.status_code, false, false))
            return;
          this.sm.GetNowSceneCache().leaguePageManager.OpenLeagueRankingTitleTotal();
        }));
        break;
    }
  }

  [Serializable]
  public class LeagueRankingPlate
  {
    public int listNo;
    public uint seasonId;
    public uint leagueId;
    public uint titleId;
    public bool isSelected;

    public LeagueRankingPlate(int listNo, ExternalData.LeagueRankingPlateInfo info)
    {
      this.listNo = listNo;
      this.seasonId = info.seasonId;
      this.leagueId = info.leagueId;
      this.titleId = info.titleId;
      this.isSelected = info.isSelected;
    }
  }
}
