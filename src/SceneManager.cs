using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ExitGames.Client.MultiplayCode;
using EngineSceneManager = UnityEngine.SceneManagement.SceneManager;

/// <summary>
/// Loads the game's scenes and keeps each loaded scene's root (with its page manager) for later:
/// leaving a scene ends its pages and hides its root, coming back shows it again on the page
/// the load names. Transit parameters of each load go to ed.transitParam.
/// </summary>
public class SceneManager : SingleObject<SceneManager>
{
	// Common managers exist (set by the boot).
	public static bool isInitialize;
	// Common data is loaded and the common parts are set up (the boot sets it). It is off while a
	// new scene wakes (so its managers' OnEnable leaves the set-up to their Start) and on again
	// before their Start.
	public static bool isInitializeCommon;

	public TransitParam nowScene;
	public bool isTransiting;

	private Dictionary<SceneList, ManagerPageBase> sceneCaches = new Dictionary<SceneList, ManagerPageBase>();
	private List<TransitParam> history = new List<TransitParam>();
	private Action<Action> backKeyCallback;
	private bool isTransitBackButton;

	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
	public CommonManager cm { get { return SingleObject<CommonManager>.instance; } }
	public TutorialManager tm { get { return SingleObject<TutorialManager>.instance; } }
	public SceneTitleManager stm { get { return SingleObject<SceneTitleManager>.instance; } }

	public static SceneManager GetInstance()
	{
		return instance;
	}

	public bool isConnectOpen { get { return SingleObject<CommonManager>.isInstance && cm.isConnectOpen; } }
	public bool isTransitMaskCollider { get { return SingleObject<CommonManager>.isInstance && cm.isTransitMaskCollider; } }

	public void SetTransitMaskCollider(bool enable)
	{
		cm.SetTransitMaskCollider(enable);
	}

	// Blocks the back button until the next scene has loaded.
	public void SetTransitBackButton(bool isTransit)
	{
		isTransitBackButton = isTransit;
	}

	public TutorialData getNowPlayTutorialData
	{
		get { return SingleObject<TutorialManager>.isInstance ? tm.nowPlayTutorialData : null; }
	}

	// Scenes whose own pages are all below 1000 still show the common header.
	public bool IsUseCommonHeader()
	{
		return nowScene != null && nowScene.scene != SceneList.SceneBoot.ToStringFromEnum() && nowScene.scene != SceneList.SceneTitle.ToStringFromEnum()
			&& nowScene.scene != SceneList.SceneBattle.ToStringFromEnum() && nowScene.scene != SceneList.SceneBattleLoader.ToStringFromEnum();
	}

	// True (after showing why) when the current team is over its cost.
	public bool IsCurrentTeamCostOverMissionStart
	{
		get
		{
			int costOver = ed.GetTeamCostOverDeckIndex();
			if (costOver <= 0)
			{
				return false;
			}
			cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.TeamCostOver, (closeDialog) => closeDialog(), costOver);
			return true;
		}
	}

	public void DisconnectMultiPlay()
	{
		if (SingleObject<MultiplayManager>.isInstance)
		{
			SingleObject<MultiplayManager>.instance.ConnectStop();
		}
	}

	public void SetSceneCache(SceneList scene, ManagerPageBase manager)
	{
		sceneCaches[scene] = manager;
		GameObject rootObject = manager.transform.root.gameObject;
		DontDestroyOnLoad(rootObject);
	}

	public ManagerPageBase GetSceneCache(SceneList scene)
	{
		ManagerPageBase manager;
		if (sceneCaches.TryGetValue(scene, out manager) && manager != null)
		{
			return manager;
		}
		return null;
	}

	public ManagerPageBase GetNowSceneCache()
	{
		if (nowScene == null || !Enum.IsDefined(typeof(SceneList), nowScene.scene))
		{
			return null;
		}
		return GetSceneCache(EnumExtensions.ToEnumFromString(nowScene.scene));
	}

	public T GetPageManager<T>() where T : ManagerPageBase
	{
		foreach (ManagerPageBase manager in sceneCaches.Values)
		{
			T typed = manager as T;
			if (typed != null)
			{
				return typed;
			}
		}
		return null;
	}

	public void LoadScene(SceneList scene, TransitMode to, bool isBack = false, bool isMultiStandby = false, Action callback = null)
	{
		LoadScene(new TransitParam(scene, to), isBack, callback);
	}

	public void LoadScene(TransitParam param, bool isBack = false)
	{
		LoadScene(param, isBack, null);
	}

	// Back to the page before the current one, in this scene or the one before (the home screen when there is none).
	public void LoadScene()
	{
		if (history.Count == 0)
		{
			LoadScene(SceneList.SceneHome, TransitMode.Home_Home, true);
			return;
		}
		TransitParam param = history[history.Count - 1];
		history.RemoveAt(history.Count - 1);
		LoadScene(param, true, null);
	}

	private void LoadScene(TransitParam param, bool isBack, Action callback)
	{
		if (isTransiting)
		{
			return;
		}
		if (!isBack)
		{
			AddHistory(param);
		}
		StartCoroutine(LoadSceneCoroutine(param, callback));
	}

	// Back forgets the page left last (the one this page was opened from).
	public void DropLastHistory()
	{
		history.RemoveAt(history.Count - 1);
	}

	// Keeps the page left (in this scene too) for Back; going to a kept page goes back to it, and the home starts anew.
	private void AddHistory(TransitParam next)
	{
		if (nowScene == null || nowScene.Equals(next))
		{
			return;
		}
		int kept = (TransitMode)next.to == TransitMode.Home_Home ? 0 : history.FindIndex(next.Equals);
		if (kept >= 0)
		{
			history.RemoveRange(kept, history.Count - kept);
			return;
		}
		history.Add(new TransitParam(nowScene.scene, (TransitMode)nowScene.to, nowScene.data) { mode = nowScene.mode });
	}

	private IEnumerator LoadSceneCoroutine(TransitParam param, Action callback)
	{
		isTransiting = true;
		ClearBackKeyCallback();
		if (isInitializeCommon && SingleObject<CommonManager>.isInstance)
		{
			bool isFaded = false;
			cm.SceneFadeIn(() => isFaded = true);
			while (!isFaded)
			{
				yield return null;
			}
		}
		SceneList scene = EnumExtensions.ToEnumFromString(param.scene);
		ManagerPageBase before = GetNowSceneCache();
		if (scene == SceneList.SceneBoot)
		{
			// A restart: every kept scene goes.
			foreach (ManagerPageBase manager in sceneCaches.Values)
			{
				if (manager != null)
				{
					Destroy(manager.transform.root.gameObject);
				}
			}
			sceneCaches.Clear();
			history.Clear();
			before = null;
			isInitializeCommon = false;
		}
		bool isBattle = scene == SceneList.SceneBattleLoader || scene == SceneList.SceneBattle;
		if (before != null && (isBattle || before.scene == SceneList.SceneBattleLoader || before.scene == SceneList.SceneBattle))
		{
			// A battle's scenes hold that battle's state: the next battle builds them anew. The scene
			// a battle starts from is built anew after it too (its pages set up from the outcome).
			sceneCaches.Remove(before.scene);
			Destroy(before.transform.root.gameObject);
		}
		else if (before != null && before.scene != scene)
		{
			// The scene left ends its pages, so that coming back starts them again.
			before.TransitPage(TransitMode.Transit_NONE);
			before.transform.root.gameObject.SetActive(false);
		}
		ed.transitParam = param;
		nowScene = param;
		ManagerPageBase cached = GetSceneCache(scene);
		if (cached != null)
		{
			// A kept scene (or the one on screen) shows the page the load names (none named: the one it is on).
			cached.transform.root.gameObject.SetActive(true);
			cm.SceneFadeOut(() => cached.TransitPage(cached.CheckStartTransitMode(cached.transitMode, param)));
		}
		else
		{
			bool wasInitialized = isInitializeCommon;
			isInitializeCommon = false;
			UnityEngine.Events.UnityAction<UnityEngine.SceneManagement.Scene, UnityEngine.SceneManagement.LoadSceneMode> loaded = null;
			loaded = (loadedScene, mode) =>
			{
				EngineSceneManager.sceneLoaded -= loaded;
				isInitializeCommon = wasInitialized;
			};
			EngineSceneManager.sceneLoaded += loaded;
			EngineSceneManager.LoadScene(param.scene);
			// The engine builds the scene at the end of the frame; its manager registers in Awake.
			for (int i = 0; i < 3 && GetSceneCache(scene) == null; i++)
			{
				yield return null;
			}
		}
		// The common header shows or hides with the new scene.
		if (SingleObject<CommonManager>.isInstance && cm.pageManager != null)
		{
			cm.pageManager.TransitPage(cm.pageManager.transitMode);
		}
		isTransitBackButton = false;
		isTransiting = false;
		if (callback != null)
		{
			callback();
		}
	}

	/// <summary>
	/// Switches the current scene's page manager to another transit mode.
	/// </summary>
	public void TransitTo(TransitMode to, bool isBack = false, bool isKeepBackKey = false)
	{
		if (!isKeepBackKey)
		{
			ClearBackKeyCallback();
		}
		if (nowScene != null)
		{
			if (!isBack)
			{
				AddHistory(new TransitParam(nowScene.scene, to, 0));
			}
			nowScene.to = (uint)to;
		}
		if (ed.transitParam != null && ed.transitParam != nowScene)
		{
			ed.transitParam.to = (uint)to;
		}
		ManagerPageBase manager = GetNowSceneCache();
		if (manager != null)
		{
			manager.TransitPage(to);
		}
	}

	public void TransitTo(TransitMode to, Action callback)
	{
		TransitTo(to);
		if (callback != null)
		{
			callback();
		}
	}

	public void SetBackKeyCallback(Action<Action> callback)
	{
		backKeyCallback = callback;
	}

	public void SetBackKeyCallback(Action callback)
	{
		backKeyCallback = callback == null ? null : (Action<Action>)((dialog) => callback());
	}

	public void ClearBackKeyCallback()
	{
		backKeyCallback = null;
	}

	/// <summary>
	/// The back key / back button: a dialog's back handler when one is set (it gets the action
	/// that closes the common dialog), else the previous scene.
	/// </summary>
	public void BackAction()
	{
		if (isTransiting || isTransitBackButton || isConnectOpen)
		{
			return;
		}
		if (backKeyCallback != null)
		{
			backKeyCallback(() => cm.CloseDialog());
			return;
		}
		LoadScene();
	}
}
