using UnityEngine;

/// <summary>
/// The result of a league battle (scene SceneLeagueResult): win, loss or draw (ed.leagueResultData)
/// and, after a ranked battle, the league points and title before and after it (the server's
/// answer), the player's rank and the experience gained; a tap goes back to the league top.
/// </summary>
public class LeagueResultPageManager : ScenePageManagerBase
{
	public class PageLeagueResult : PageBase
	{
		public PageLeagueResult(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
			LeagueResultPageManager lrpm = (LeagueResultPageManager)mpb;
			ExternalData.LeagueResultData result = ed.leagueResultData;
			if (result != null)
			{
				lrpm.issue.Initialize();
			}
			bool isRankExp = mpb.transitMode == TransitMode.LeagueResult_PlayerRankExp && result != null;
			lrpm.rankExpRoot.SetActive(isRankExp);
			if (isRankExp)
			{
				lrpm.playerRankLabel.text = result.nowRank.ToString();
				lrpm.getExpLabel.text = "+" + result.getExp;
				Net.RtPvP2Data now = mpb.nm.rtPvP2Data == null ? null : mpb.nm.rtPvP2Data.u_rtpvp2;
				NGUITools.DestroyChildren(lrpm.detailGrid.transform);
				if (now != null)
				{
					lrpm.AddDetail(ed.GetLanguageData("common_name_641"), Change(ed.GetLanguageData("system_664", result.preTitlePoint), ed.GetLanguageData("system_664", now.title_pt)));
					lrpm.AddDetail(ed.GetLanguageData("ui_title_0009"), Change(ed.GetLeagueTitleText(result.preTitleId), ed.GetLeagueTitleText(now.title_id)));
				}
			}
		}

		// The value before and after, or the one value when it stayed.
		static string Change(string before, string after)
		{
			return before == after ? after : before + " → " + after;
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.LeagueResult_PlayerRankExp || transitMode == TransitMode.LeagueResult_FriendBattle;
		}
	}

	public Transform rootPageLeagueResult;
	public LeagueResultIssue issue;
	public GameObject rankExpRoot;
	public UILabel playerRankLabel;
	public UILabel getExpLabel;
	public GameObject detailItemPrefab;
	public UIGrid detailGrid;

	protected override SceneList sceneName { get { return SceneList.SceneLeagueResult; } }

	protected override TransitMode startMode { get { return TransitMode.LeagueResult_PlayerRankExp; } }

	protected override void AddPages()
	{
		pages.AddPage(new PageLeagueResult(this, rootPageLeagueResult));
	}

	void AddDetail(string title, string value)
	{
		ResourceManager.CreateObject<LeagueResultDetailItem>(detailItemPrefab, detailGrid.transform).SetState(title, value);
		detailGrid.Reposition();
	}

	public void OnClickNext()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume);
		sm.LoadScene(SceneList.SceneLeague, TransitMode.League_Top, false);
	}
}
