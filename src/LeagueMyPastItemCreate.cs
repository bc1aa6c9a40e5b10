/*
 * Builds a single ranking row for the local player's past record. Initialize creates the row only
 * when the info belongs to the local player and otherwise shows the no-data message. CreateItem
 * adds the row as an inactive child, and SetItem fills it and then activates it.
 */
using UnityEngine;

public class LeagueMyPastItemCreate : LanguageUtil {
	public GameObject listItemPrefab;
	public GameObject noDataMessage;
	private Transform listItemTransform;
	private InfiniteScrollLeagueRankingListItem item;
	private InfiniteScrollLeagueRankingListItem.LeagueRanking leagueRanking;

	public void Initialize (ExternalData.LeagueRankingInfo info, Transform transform, bool isShowRankPoint) {
		// A UnityException is caught and dropped, leaving whatever state the steps before it had
		// set.
		try  {
			listItemTransform = transform;
			if (ed.getPlayerId == info.playerId) {
				leagueRanking = new InfiniteScrollLeagueRankingListItem.LeagueRanking (0, info);
				item = CreateItem (0, listItemTransform);
			}

			noDataMessage.SetActive (false);
			// leagueRanking and item are fields, so on repeat calls values from an earlier call
			// still count here.
			if (leagueRanking == null) {
				noDataMessage.SetActive (true);
			}	else if (item != null) {
				SetItem (0, item, listItemTransform, isShowRankPoint);
			}
		} catch (UnityException) {
		}
	}

	// Update is called once per frame
	public void Update()
	{
	}

	InfiniteScrollLeagueRankingListItem CreateItem (int listNo, Transform _transform)
	{
		GameObject obj = NGUITools.AddChild (_transform.gameObject, listItemPrefab);
		obj.transform.localPosition = _transform.localPosition;
		obj.name = listNo.ToString ();
		obj.SetActive (false);
		InfiniteScrollLeagueRankingListItem item = obj.GetComponent<InfiniteScrollLeagueRankingListItem>();
		
		// If the prefab lacks the component, the new object is destroyed and null is returned, so
		// SetItem is skipped.
		if (item == null) {
			GameObject.DestroyObject (obj);
			return null;
		}
		
		return item;
	}
	
	void SetItem (int listNo,  InfiniteScrollLeagueRankingListItem item, Transform transform, bool _isShowRankPoint) 
	{
		item.gameObject.transform.localPosition = transform.localPosition;
		item.gameObject.name = listNo.ToString ();
		item.listNo = listNo;
		item.ranking = leagueRanking;
		item.manager = gameObject;
		item.scrollList = new InfiniteScrollLeagueRankingList ();
		item.SetRankingItem (_isShowRankPoint);
		item.gameObject.SetActive (true);
	}
}
