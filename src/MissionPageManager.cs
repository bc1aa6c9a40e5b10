using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The mission screens (scene SceneMission): the stage list of a category (story, hard, side story,
/// event, trial) with the bonus characters' stages and units, the missions of the chosen stage under
/// its banner and its bonus units, the play-mode choice and the stamina recovery.
/// A stage tap (InfiniteScrollStageListItem) selects the stage and opens its missions; a mission
/// tap selects the mission (ed.userInfo.missionId, selectMissionData) and opens the play mode,
/// whose choices (UIManager.OnClickSoloMode ...) go on to the helper list and the team screen.
/// </summary>
public class MissionPageManager : ScenePageManagerBase
{
	// The stages of the mode's category, each with whether all its missions are cleared.
	public class PageStageList : PageBase
	{
		public PageStageList(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		// The stage mode the list was built for.
		private TransitMode builtMode;

		public override void Start()
		{
			base.Start();
			Build();
		}

		// The normal/hard switch changes the mode while the page stays on: the list is built again.
		public override void Update()
		{
			base.Update();
			if (isOn && IsStageMode(mpb.transitMode) && mpb.transitMode != builtMode)
			{
				Build();
			}
		}

		private void Build()
		{
			builtMode = mpb.transitMode;
			MissionPageManager mipm = (MissionPageManager)mpb;
			GameConfig.StageCategory category = GetCategory(mpb.transitMode);
			Dictionary<int, bool> stages = new Dictionary<int, bool>();
			foreach (StageData stage in ed.GetStageDatas(category))
			{
				stages[stage.id] = ed.IsStageClear(stage);
			}
			mipm.stageList.Initialize(mpb, (int)category, stages);
			bool isStory = category != GameConfig.StageCategory.Event && category != GameConfig.StageCategory.Trial;
			mipm.missionModeSlider.gameObject.SetActive(isStory);
			if (isStory)
			{
				mipm.missionModeSlider.Init(category == GameConfig.StageCategory.StoryHard || category == GameConfig.StageCategory.SideStoryHard);
			}
			if (mipm.stageList.stages == null || mipm.stageList.stages.Count == 0)
			{
				// No stage is open in this category: back to the home screen.
				mipm.storyMissionList.BackHomeCommonDialog();
			}
			// The open bonuses: the carousel of their stages (one card a stage), the list of the
			// boosted units (a tap shows a unit's stages) and the category's bonus banner.
			List<ExternalData.TokkouCharaWithStage> tokkouCharas = ed.GetTokkouStageInChara();
			mipm.tokkouStageRollList.SetRollList(tokkouCharas.SelectMany(c => c.stages)
				.GroupBy(s => new { s.stageCategory, s.tokkouStageData.id }).Select(g => g.First()).ToList());
			mipm.tokkouCharaList.Initialize(tokkouCharas);
			mipm.tokkouBanner.Initialize(category);
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return IsStageMode(transitMode);
		}
	}

	// The missions of the selected stage: the story list, or the event list (event and trial).
	// It stays under the play-mode and stamina windows opened from it.
	public class PageMissionList : PageBase
	{
		private readonly bool isEvent;

		public PageMissionList(ManagerPageBase mpb, Transform root, bool isEvent) : base(mpb, root)
		{
			this.isEvent = isEvent;
		}

		public override void Start()
		{
			base.Start();
			MissionPageManager mipm = (MissionPageManager)mpb;
			if (IsMissionMode(mpb.transitMode))
			{
				mipm.listMode = mpb.transitMode;
			}
			GameConfig.StageCategory category = GetCategory(mipm.listMode);
			Dictionary<int, bool> missions = new Dictionary<int, bool>();
			if (isEvent)
			{
				// Every mission of an event stage; the event list hides the locked ones itself.
				StageData stage = ed.GetStageData(category, (int)ed.userInfo.selectMissionData.stage_id);
				if (stage != null)
				{
					foreach (uint missionId in stage.missionList)
					{
						missions[(int)missionId] = ed.IsMissionClear(missionId);
					}
				}
			}
			else
			{
				// Story missions open one after another.
				foreach (KeyValuePair<uint, bool> mission in ed.GetSelectStageCategoryProgressList())
				{
					missions[(int)mission.Key] = mission.Value;
				}
			}
			InfiniteScrollMissionListBase list = isEvent ? (InfiniteScrollMissionListBase)mipm.eventMissionList : mipm.storyMissionList;
			list.Initialize(mpb, (int)category, missions, 0);
			ShowStage(mipm, ed.GetStageData(category, (int)ed.userInfo.selectMissionData.stage_id));
		}

		// The stage's banner (an event's as downloaded, a story's in the story banner atlas) and the
		// units boosted on it with their bonus.
		private void ShowStage(MissionPageManager mipm, StageData stage)
		{
			if (stage == null)
			{
				return;
			}
			if (isEvent)
			{
				SingleObject<SystemOnDemand>.instance.DownloadBanner(() => mipm.eventStageBanner.InitializeBanner(stage.id), GameConfig.BannerType.EventMission);
			}
			else
			{
				AssetBundleResource.ABRManager abr = SingleObject<AssetBundleResource.ABRManager>.instance;
				abr.StartCoroutine(abr.LoadTextureCoroutine(StageBannerLoader.TexturePath((GameConfig.StageCategory)stage.category, stage.imageId), false, texture =>
				{
					ed.rm.stageBannerStoryTextureCombiner.SetTexture((uint)stage.imageId, texture);
					mipm.storyStageBanner.Initialize((uint)stage.imageId);
				}));
			}
			List<ExternalData.TokkouInfoWithDate> tokkous = ed.GetTokkouStageInChara()
				.SelectMany(c => c.stages.Where(s => s.stageCategory == (GameConfig.StageCategory)stage.category && (s.tokkouStageData.id == stage.id || s.tokkouStageData.IsSelectAllStage()))
				.Select(s => new ExternalData.TokkouInfoWithDate { unit = c.unit, param = s.param, endDate = s.endDate })).ToList();
			mipm.tokkouDetailList.Initialize(tokkous);
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			TransitMode listMode = transitMode;
			if (transitMode == TransitMode.Mission_PlayMode || transitMode == TransitMode.Mission_StaminaRecovery)
			{
				listMode = ((MissionPageManager)mpb).listMode;
			}
			return IsMissionMode(listMode) && IsEventCategory(GetCategory(listMode)) == isEvent;
		}
	}

	// Asks to recover the stamina with a jewel; afterwards (or on no) back to the play mode.
	public class PageStaminaRecovery : PageBase
	{
		public PageStaminaRecovery(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
			cm.OpenCustumDialog(CommonManager.CommonDialogType.StaminaRecoveryConfirm, (closeDialog) =>
			{
				closeDialog();
				if (ed.getPlayerJewel < 1)
				{
					mpb.um.CheckJewellPurchaseDialog(() => mpb.sm.TransitTo(TransitMode.Mission_PlayMode));
					return;
				}
				mpb.nm.Stamina((res) =>
				{
					switch ((StatusCode)res.status_code)
					{
					case StatusCode.OK:
						cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.StaminaRecoveryComplete, (closeDialogOK) =>
						{
							closeDialogOK();
							mpb.sm.TransitTo(TransitMode.Mission_PlayMode);
						});
						break;
					case StatusCode.FullStamina:
						cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.StaminaRecoveryFull, (closeDialogOK) =>
						{
							closeDialogOK();
							mpb.sm.TransitTo(TransitMode.Mission_PlayMode);
						});
						break;
					case StatusCode.Conflict:
						cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.GameDataUpdate, (closeDialogOK) =>
						{
							closeDialogOK();
							mpb.sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
						});
						break;
					}
				});
			}, (closeDialog) =>
			{
				closeDialog();
				mpb.sm.TransitTo(TransitMode.Mission_PlayMode);
			});
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Mission_StaminaRecovery;
		}
	}

	public Transform rootPageStageList;
	public Transform rootPageMissionList;
	public Transform rootPageEventMissionList;
	public Transform rootPagePlayMode;
	public Transform rootPageStaminaRecovery;
	public InfiniteScrollStageList stageList;
	public InfiniteScrollMissionList storyMissionList;
	public InfiniteScrollEventMissionList eventMissionList;
	// Switches the story stage list between normal and hard.
	public MissionModeSliderButton missionModeSlider;
	// The stage list's bonus characters: the carousel of the bonus stages, the boosted units and
	// the category's bonus banner.
	public TokkouStageRollListAdviser tokkouStageRollList;
	public InfScrlTCharaWithStageList tokkouCharaList;
	public BannerTokkoTextureLoader tokkouBanner;
	// The mission list's stage banner (story kinds, event kinds) and the units boosted on the stage.
	public BannerStoryStageBase storyStageBanner;
	public BannerEventStageBase eventStageBanner;
	public InfScrlTCharaWithDetailList tokkouDetailList;
	// The mission list mode the play-mode window was opened from.
	[HideInInspector]
	public TransitMode listMode = TransitMode.Transit_NONE;

	protected override SceneList sceneName { get { return SceneList.SceneMission; } }

	protected override TransitMode startMode { get { return TransitMode.Mission_Story_Stage_Normal; } }

	protected override void AddPages()
	{
		pages.AddPage(new PageStageList(this, rootPageStageList));
		pages.AddPage(new PageMissionList(this, rootPageMissionList, false));
		pages.AddPage(new PageMissionList(this, rootPageEventMissionList, true));
		pages.AddPage(new ModePage(this, rootPagePlayMode, mode => mode == TransitMode.Mission_PlayMode));
		pages.AddPage(new PageStaminaRecovery(this, rootPageStaminaRecovery));
	}

	// Back goes from the play mode to its missions, from the missions to their stages, from the
	// stages to the scene before.
	public override void OnClickBackButton()
	{
		if (transitMode == TransitMode.Mission_PlayMode || transitMode == TransitMode.Mission_StaminaRecovery)
		{
			OnClickPlayModeClose();
		}
		else if (IsMissionMode(transitMode))
		{
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, ed.getSEVolume);
			sm.TransitTo(GetStageMode(GetCategory(transitMode)));
		}
		else
		{
			base.OnClickBackButton();
		}
	}

	public void OnClickPlayModeClose()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, ed.getSEVolume);
		sm.TransitTo(listMode);
	}

	// The normal/hard switch of the story stage list.
	public void OnClickMissionModeSlider()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, ed.getSEVolume);
		missionModeSlider.SetState();
		missionModeSlider.SetButtonBg();
		GameConfig.StageCategory category = GetCategory(transitMode);
		bool isSideStory = category == GameConfig.StageCategory.SideStory || category == GameConfig.StageCategory.SideStoryHard;
		if (missionModeSlider.IsState)
		{
			sm.TransitTo(isSideStory ? TransitMode.Mission_Story_Stage_SideStoryHard : TransitMode.Mission_Story_Stage_Hard);
		}
		else
		{
			sm.TransitTo(isSideStory ? TransitMode.Mission_Story_Stage_SideStoryNormal : TransitMode.Mission_Story_Stage_Normal);
		}
	}

	// Each stage category's stage list mode and mission list mode; other categories go as the story.
	private static readonly Dictionary<GameConfig.StageCategory, TransitMode[]> categoryModes = new Dictionary<GameConfig.StageCategory, TransitMode[]>
	{
		{ GameConfig.StageCategory.Story, new[] { TransitMode.Mission_Story_Stage_Normal, TransitMode.Mission_Story_Mission_Normal } },
		{ GameConfig.StageCategory.StoryHard, new[] { TransitMode.Mission_Story_Stage_Hard, TransitMode.Mission_Story_Mission_Hard } },
		{ GameConfig.StageCategory.SideStory, new[] { TransitMode.Mission_Story_Stage_SideStoryNormal, TransitMode.Mission_Story_Mission_SideStoryNormal } },
		{ GameConfig.StageCategory.SideStoryHard, new[] { TransitMode.Mission_Story_Stage_SideStoryHard, TransitMode.Mission_Story_Mission_SideStoryHard } },
		{ GameConfig.StageCategory.Event, new[] { TransitMode.Mission_Event_Stage, TransitMode.Mission_Event_Mission } },
		{ GameConfig.StageCategory.Trial, new[] { TransitMode.Mission_Event_Stage_Trial, TransitMode.Mission_Event_Mission_Trial } },
	};

	private static bool IsStageMode(TransitMode mode)
	{
		return categoryModes.Values.Any(modes => modes[0] == mode);
	}

	private static bool IsMissionMode(TransitMode mode)
	{
		return categoryModes.Values.Any(modes => modes[1] == mode);
	}

	private static bool IsEventCategory(GameConfig.StageCategory category)
	{
		return category == GameConfig.StageCategory.Event || category == GameConfig.StageCategory.Trial;
	}

	// The stage category a stage or mission list mode shows (none found: the default key, Story).
	private static GameConfig.StageCategory GetCategory(TransitMode mode)
	{
		return categoryModes.FirstOrDefault(pair => pair.Value.Contains(mode)).Key;
	}

	private static TransitMode GetStageMode(GameConfig.StageCategory category)
	{
		return GetModes(category)[0];
	}

	// The mission list a stage of the category opens.
	public static TransitMode GetMissionMode(GameConfig.StageCategory category)
	{
		return GetModes(category)[1];
	}

	private static TransitMode[] GetModes(GameConfig.StageCategory category)
	{
		TransitMode[] modes;
		return categoryModes.TryGetValue(category, out modes) ? modes : categoryModes[GameConfig.StageCategory.Story];
	}
}
