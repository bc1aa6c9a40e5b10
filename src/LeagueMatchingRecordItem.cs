/*
 * Fills one row of the league matching record list. Awake creates a friend-list item and a league
 * plate under their anchors, so either SetMatchingRecordItem overload must run after Awake. The
 * record overload shows either the league plate or the title-point label and turns on the result
 * marker that matches the record. The opponent overload hides the plate and all result markers.
 * Title points show " - " for CPU players.
 */
using UnityEngine;

public class LeagueMatchingRecordItem : LanguageUtil {
	public GameObject friendListItemPrefab;
	public Transform friendListItemAnchor;
	public GameObject titlePointString;
	public UILabel titlePointLabel;
	public GameObject resultWin;
	public GameObject resultLose;
	public GameObject resultDraw;

	private FriendListItem friendListItem;

	public GameObject leaguePlatePrefab;
	public Transform leaguePlatePosition;
	private LeagueLeaguePlate leaguePlate;

	public void Awake () {
		friendListItem = ResourceManager.CreateObject<FriendListItem> ( friendListItemPrefab, friendListItemAnchor );
		leaguePlate = ResourceManager.CreateObject<LeagueLeaguePlate> ( leaguePlatePrefab, leaguePlatePosition );
	}
	
	public void SetMatchingRecordItem(InfiniteScrollLeagueMatchingRecordListItem.LeagueMatchingRecord record) {
		friendListItem.SetFriendState(record.ToFriendData(), new Unit[0]);

		// The plate uses the last title data from ExternalData and the selected season, not data
		// from the record; without title data the plate keeps its previous content.
		RTPvPChampTitleData titleData = ed.GetLeagueLastTitleData ();
		if (titleData != null) {
			leaguePlate.SetLeaguePlate (ed.selectedSeasonId, titleData.titleId);
		}

		// A final title replaces the point display with the league plate.
		if( record.finalTitleFlag == true ) {
			titlePointString.SetActive(false);
			titlePointLabel.gameObject.SetActive(false);
			leaguePlate.gameObject.SetActive (true);
		} else {
			titlePointString.SetActive(true);
			titlePointLabel.gameObject.SetActive(true);
			titlePointLabel.text = string.Format (ed.GetLanguageData ("system_664"), getTitlePointText (record.playerId, record.titlePoint));
			leaguePlate.gameObject.SetActive (false);
		}

		// All markers are cleared first so at most one shows; a result outside the three cases
		// leaves none visible.
		this.resultWin.SetActive(false);
		this.resultLose.SetActive(false);
		this.resultDraw.SetActive(false);

		switch (record.result) {
		case ExternalData.LeagueRecordMatchingInfo.Result.Win:
			this.resultWin.SetActive(true);
			break;
		case ExternalData.LeagueRecordMatchingInfo.Result.Lose:
			this.resultLose.SetActive(true);
			break;
		case ExternalData.LeagueRecordMatchingInfo.Result.Draw:
			this.resultDraw.SetActive(true);
			break;
		}
	}

	public void SetMatchingRecordItem(Net.FriendData opponentPlayerData, uint titlePoint) {
		friendListItem.SetFriendState(opponentPlayerData, new Unit[0]);
		leaguePlate.gameObject.SetActive (false);

		if( ed.isFriendBattle ) {
			titlePointString.SetActive(false);
			titlePointLabel.gameObject.SetActive(false);
		} else {
			titlePointString.SetActive(true);
			titlePointLabel.text = string.Format (ed.GetLanguageData ("system_664"), getTitlePointText (opponentPlayerData.player_id, titlePoint));
		}

		this.resultWin.SetActive(false);
		this.resultLose.SetActive(false);
		this.resultDraw.SetActive(false);
	}

	public void SetFriendRequestButtonActive (bool enabled) {
		friendListItem.resultFriendRequest.CbsResultFriendRequestButton.gameObject.SetActive (enabled);
	}

	/// <summary>
	/// Returns " - " when either CPU check matches the player id; otherwise it returns the number,
	/// e.g. 1250 becomes "1250".
	/// </summary>
	private string getTitlePointText( ulong playerId, uint titlePoint ) {
		if( ed.isCpuPlayer( playerId, true ) || ed.isS10CPUPlayer( playerId ) ) {
			return " - ";
		} else {
			return titlePoint.ToString();
		}
	}
}
