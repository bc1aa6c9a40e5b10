using UnityEngine;

/// <summary>
/// The result of a league battle (scene SceneLeagueResult): win, loss or draw (ed.leagueResultData)
/// and, after a ranked battle, the player's rank and the experience gained; a tap goes back to the
/// league top.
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
			}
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

	protected override SceneList sceneName { get { return SceneList.SceneLeagueResult; } }

	protected override TransitMode startMode { get { return TransitMode.LeagueResult_PlayerRankExp; } }

	protected override void AddPages()
	{
		pages.AddPage(new PageLeagueResult(this, rootPageLeagueResult));
	}

	public void OnClickNext()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume);
		sm.LoadScene(SceneList.SceneLeague, TransitMode.League_Top, false);
	}
}
