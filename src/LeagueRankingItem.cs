/*
 * Shows one league ranking row. Awake creates the league plate and a unit icon with its texture
 * child. SetRankingItem fills the labels, rank sprite, leader unit icon and frame, and stores
 * friendData. OnClickTeamDetail uses friendData to request the player's detail and opens the
 * team-detail window when the response is OK.
 */
using UnityEngine;
using System;

public class LeagueRankingItem : LanguageUtil {
	public GameObject leaguePlatePrefab;
	public Transform leaguePlateAnchor;
	public GameObject unitIconBasePrefab;
	public GameObject unitIconTexturePrefab;
	public Transform unitIconAnchor;
	public UILabel rankLabel;
	public UILabel nameLabel;
	public UILabel playerRankLabel;
	public UILabel rankPointString;
	public UILabel playerRankPointLabel;
	public UILabel titlePointLabel;
	public UILabel winLabel;
	public UILabel loseLabel;
	public UISprite rankSprite;
	public LeagueRankingFrame leagueRankingFrame;

	/// <summary>
	/// Set by SetRankingItem; OnClickTeamDetail reads its player_id, so a click before
	/// SetRankingItem has no data to use.
	/// </summary>
	[NonSerialized]
	public Net.FriendData friendData;
	private LeagueLeaguePlate leaguePlate;
	private UnitIconBase unitIcon;

	public void SetFrame (uint _frameId = 0) {
		leagueRankingFrame.SetFrame (_frameId);
	}

	public void Awake () {
		leaguePlate = ResourceManager.CreateObject<LeagueLeaguePlate> ( leaguePlatePrefab, leaguePlateAnchor);
		unitIcon = ResourceManager.CreateObject<UnitIconBase> (unitIconBasePrefab, unitIconAnchor);
		unitIcon.iconTexture = ResourceManager.CreateObject<UITexture> (unitIconTexturePrefab, unitIcon.transform);
	}

	public void SetRankingItem(InfiniteScrollLeagueRankingListItem.LeagueRanking ranking) {
		leaguePlate.SetLeaguePlate(ranking.seasonId, ranking.titleId);

		rankLabel.text = string.Format (ed.GetLanguageData ("common_name_423"), ranking.rank.ToString());

		ed.SetRankingTextColors (ranking.rank, rankLabel);

		rankSprite.spriteName = ed.GetRankingSpriteName( ranking.rank );
		rankSprite.MakePixelPerfect ();
		nameLabel.text = ranking.playerName;
		playerRankLabel.text = ranking.playerRank.ToString();
		playerRankPointLabel.text = ranking.rankPoint.ToString ();

		// In final seasons the rank-point visibility is left as it was; otherwise it shows only
		// for the four past-record transit modes listed in isDisplayRankPoint.
		if (ed.selectedSeasonType != RTPvPChampSeasonData.SeasonType.Final) {
			bool isDisplay = isDisplayRankPoint (ed.transitParamTo);
			playerRankPointLabel.gameObject.SetActive (isDisplay);
			rankPointString.gameObject.SetActive (isDisplay);
		}

		titlePointLabel.text = ranking.titlePoint.ToString ();
		winLabel.text = ranking.win.ToString ();
		loseLabel.text = ranking.lose.ToString ();

		// With no characters, a default CharaData is used, and a chara_id of 0 sends it to
		// SetEject.
		Net.CharaData charaData = (ranking.charas.Length > 0) ? ranking.charas[0] : new Net.CharaData ();
		
		if (charaData.chara_id > 0u) {
			unitIcon.EditUnitData (false, false, false, charaData, false, false,
			                       InfiniteScrollItemBase.SortType.Level, null, null, 1);
		} else {
			unitIcon.SetEject (false);
		}
		
		friendData = ranking.ToFriendData ();

		SetFrame (ranking.frameId);
	}
	
	public bool isDisplayRankPoint (TransitMode transit) {
		switch (transit) {
		case TransitMode.League_MyPastRecord:
		case TransitMode.League_GeneralPastRecord:
		case TransitMode.League_TeamDetailPastRankingWorldTotal:
		case TransitMode.League_TeamDetailMyPastRankingTotal:
			return true;
		default:
			return false;
		}
	}
	
	public void OnClickTeamDetail () {
		SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false );
		
		// The sound plays for every click, but the detail request is made only in the league
		// scene.
		switch (ed.transitParam.scene) {
		case "SceneLeague":
			ed.nm.Detail (friendData.player_id, delegate (Net.CommonData res)
			              {
				// The team-detail window opens only when the status code passes the conflict
				// check.
				if( NetworkManager.IsConflictResponseOk( (StatusCode)res.status_code ) )
				{
					sm.GetNowSceneCache ().leaguePageManager.OpenRankingTeamDetailWindow (this, (TransitMode)sm.nowScene.to);
				}
			});
			break;
		}
	}
}
