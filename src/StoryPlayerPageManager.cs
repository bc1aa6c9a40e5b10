using UnityEngine;

/// <summary>
/// The mission story (scene SceneStoryPlayer): the story picture of the mission's prologue, before
/// the battle, or epilogue, after it (ed.missionStoryMode, set by SetMissionStoryMode). A tap ends it
/// and the battle, or the battle result, opens.
/// </summary>
public class StoryPlayerPageManager : ScenePageManagerBase
{
	public class PageStoryPlayer : PageBase
	{
		public PageStoryPlayer(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
			StoryPlayerPageManager sppm = (StoryPlayerPageManager)mpb;
			sppm.isEnd = false;
			string story = string.Format("story_{0}_{1}", ed.userInfo.selectMissionData.mission_id, (int)ed.missionStoryMode);
			mpb.StartCoroutine(mpb.abrm.LoadTextureCoroutine("texture/story/" + story + ".png", false, texture => sppm.storyTexture.mainTexture = texture));
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.StoryPlayer_Top;
		}
	}

	public Transform rootPageStoryPlayer;
	public UITexture storyTexture;
	private bool isEnd;

	protected override SceneList sceneName { get { return SceneList.SceneStoryPlayer; } }

	protected override TransitMode startMode { get { return TransitMode.StoryPlayer_Top; } }

	protected override void AddPages()
	{
		pages.AddPage(new PageStoryPlayer(this, rootPageStoryPlayer));
	}

	public void OnClickNext()
	{
		if (isEnd)
		{
			return;
		}
		isEnd = true;
		if (ed.missionStoryMode == GameConfig.StoryMode.Prologue)
		{
			sm.LoadScene(SceneList.SceneBattle, TransitMode.Battle_Main);
		}
		else
		{
			sm.LoadScene(SceneList.SceneBattleResult, TransitMode.BattleResult_MainRewardPrepare, false);
		}
	}
}
