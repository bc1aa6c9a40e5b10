using System.Collections.Generic;
using UnityEngine;
using AssetBundleResource;

/// <summary>
/// The page manager of one scene (or of a common layer): holds its pages and switches them with
/// TransitPage. Scene managers register with SceneManager through SetParam.
/// </summary>
public class ManagerPageBase : MonoBehaviour
{
	public class PageList
	{
		public List<PageBase> list = new List<PageBase>();

		public void AddPage(PageBase page)
		{
			list.Add(page);
		}
	}

	public PageList pages = new PageList();
	public TransitMode transitMode = TransitMode.Transit_NONE;
	[HideInInspector]
	public bool isReady;
	[HideInInspector]
	public SceneList scene;

	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
	public NetworkManager nm { get { return SingleObject<NetworkManager>.instance; } }
	public SceneManager sm { get { return SingleObject<SceneManager>.instance; } }
	public UIManager um { get { return SingleObject<UIManager>.instance; } }
	public CommonManager cm { get { return SingleObject<CommonManager>.instance; } }
	public ResourceManager rm { get { return SingleObject<ResourceManager>.instance; } }
	public ABRManager abrm { get { return SingleObject<ABRManager>.instance; } }
	public InputManager im { get { return SingleObject<InputManager>.instance; } }
	public TutorialManager tm { get { return SingleObject<TutorialManager>.instance; } }
	public TutorialManager tutorial { get { return SingleObject<TutorialManager>.instance; } }
	public AudioManager am { get { return SingleObject<AudioManager>.instance; } }

	public ArenaPageManager arenaPageManager { get { return this as ArenaPageManager; } }
	public BattleResultPageManager battleResultPageManager { get { return this as BattleResultPageManager; } }
	public LeaguePageManager leaguePageManager { get { return this as LeaguePageManager; } }
	public TowerPageManager towerPageManager { get { return this as TowerPageManager; } }
	public LocationPageManager locationPageManager { get { return this as LocationPageManager; } }
	public UnitPageManager unitPageManager { get { return this as UnitPageManager; } }
	public FriendPageManager friendPageManager { get { return this as FriendPageManager; } }
	public OtherMenuPageManager otherMenuPageManager { get { return this as OtherMenuPageManager; } }
	public NekobaaPageManager nekobaaPageManager { get { return this as NekobaaPageManager; } }
	public TutorialPageManager tutorialPageManager { get { return this as TutorialPageManager; } }

	public virtual void Awake()
	{
	}

	protected virtual void Update()
	{
		List<PageBase> list = pages.list;
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].isUpdateNeeded)
			{
				list[i].Update();
			}
		}
	}

	// The on-screen back button: the same as the back key.
	public virtual void OnClickBackButton()
	{
		sm.BackAction();
	}

	// Registers this manager as the page manager of its scene.
	public void SetParam(SceneList scene)
	{
		this.scene = scene;
		sm.SetSceneCache(scene, this);
	}

	/// <summary>
	/// Switches to a transit mode: pages that are no longer on end, pages that turn on start,
	/// pages that stay on are left as they are.
	/// </summary>
	public void TransitPage(TransitMode transitMode)
	{
		this.transitMode = transitMode;
		List<PageBase> list = pages.list;
		for (int i = 0; i < list.Count; i++)
		{
			if (!list[i].isOnTransitMode(transitMode))
			{
				list[i].ChangeTransitMode(transitMode);
			}
		}
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].isOnTransitMode(transitMode))
			{
				list[i].ChangeTransitMode(transitMode);
			}
		}
		// The scene on screen changes its page: the common header, where the scene shows it, follows it.
		if (sm.GetNowSceneCache() == this && sm.IsUseCommonHeader() && SingleObject<CommonManager>.isInstance && cm.pageManager != null)
		{
			cm.pageManager.dataPageCommon.header.SetTransitMode(ed, transitMode);
		}
	}

	// The transit mode the scene was loaded with, when it names this scene; else the default.
	public TransitMode CheckStartTransitMode(TransitMode defaultMode, TransitParam param)
	{
		if (param != null && param.to != 0u && param.scene == scene.ToStringFromEnum())
		{
			return (TransitMode)(int)param.to;
		}
		return defaultMode;
	}

	public bool IsAllPageIn()
	{
		List<PageBase> list = pages.list;
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].isOn && !list[i].isPageIn)
			{
				return false;
			}
		}
		return true;
	}
}
