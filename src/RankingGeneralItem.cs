/*
 * Fills one ranking row from a GeneralRanking. SetItem writes the labels and frame, builds the
 * leader icon on its first call and refills it on every call, and keeps the team.
 * OnClickTeamDetail hands that ranking and team to the ArenaPageManager's opponent team
 * confirmation. Leader picks the member with the smallest key.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// One arena ranking entry: place, player, lead unit, arena points and wins/losses, with a button
/// that shows the player's team where the screen allows it.
/// </summary>
public class RankingGeneralItem : LanguageUtil
{
	public GameObject unitIconBasePrefab;
	public GameObject unitIconTexturePrefab;
	public Transform unitIconAnchor;
	public UILabel rankingLabel;
	public UISprite rankingSprite;
	public UILabel nameLabel;
	public UILabel playerRankLabel;
	public UILabel pointLabel;
	public UILabel winLabel;
	public UILabel loseLabel;
	public GameObject teamButton;
	public LeagueRankingFrame rankingFrame;

	/// <summary>
	/// This is built once by SetItem and reused when the row is set again with another ranking.
	/// </summary>
	private UnitIconBase unitIcon;
	private ArenaPageManager apm;
	private Dictionary<string, Net.PvPMemberCharaData> teamCharas;
	private InfiniteScrollRankingGeneralListItem.GeneralRanking ranking;

	public void SetItem(ArenaPageManager _apm, InfiniteScrollRankingGeneralListItem.GeneralRanking _ranking, bool _isTeamDetail)
	{
		apm = _apm;
		ranking = _ranking;
		// A ranking without team data gets an empty team, so Leader returns null and the team
		// button stays hidden.
		teamCharas = _ranking.teamCharas ?? new Dictionary<string, Net.PvPMemberCharaData>();
		rankingLabel.text = string.Format(ed.GetLanguageData(LanguageConfig.RankingGeneralItem.Place), _ranking.ranking);
		ed.SetRankingTextColors((uint)_ranking.ranking, rankingLabel);
		rankingSprite.spriteName = ed.GetRankingSpriteName((uint)_ranking.ranking);
		nameLabel.text = _ranking.name;
		playerRankLabel.text = _ranking.rank.ToString();
		pointLabel.text = _ranking.apt.ToString();
		winLabel.text = _ranking.wnum.ToString();
		loseLabel.text = _ranking.lnum.ToString();
		rankingFrame.SetFrame(_ranking.frame);

		if (unitIcon == null)
		{
			unitIcon = ResourceManager.CreateObject<UnitIconBase>(unitIconBasePrefab, unitIconAnchor);
			unitIcon.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, unitIcon.transform);
		}
		Net.PvPMemberCharaData leader = Leader(teamCharas);
		// A missing leader, or one with chara_id 0, gets SetEject(false) instead of unit data.
		if (leader != null && leader.chara_id > 0u)
		{
			unitIcon.EditUnitData(false, false, false, new Net.CharaData(leader), false, false, InfiniteScrollItemBase.SortType.Level, null, null, 1u);
		}
		else
		{
			unitIcon.SetEject(false);
		}
		teamButton.SetActive(_isTeamDetail && teamCharas.Count > 0);
	}

	// The team's first member.
	public static Net.PvPMemberCharaData Leader(Dictionary<string, Net.PvPMemberCharaData> team)
	{
		// Keys are compared as strings, so "10" sorts before "2". An empty team gives null.
		return team.OrderBy(kv => kv.Key).Select(kv => kv.Value).FirstOrDefault();
	}

	public void OnClickTeamDetail()
	{
		apm.dataPageArenaOpponentTeamConfirm.opponent = ranking;
		apm.OpenOpponentTeamConfimation(teamCharas);
	}
}
