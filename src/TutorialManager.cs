using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the client-side (local) tutorial and the overlays of its steps: the step list comes from
/// tutorialDataAsset and the step index from ExternalData.localTutorialStep; each step is shown by
/// the tutorial page manager (tpm) once its start scene is open. Also opens the description
/// windows (notices, help, achievements) that other screens ask for.
/// </summary>
public class TutorialManager : SingleObject<TutorialManager>
{
	// The steps of the local tutorial (empty: no tutorial to play).
	public TutorialDataAsset tutorialDataAsset;
	// The finger cursor's and the focus frame's sprites.
	public UIAtlas atlas;
	[System.NonSerialized]
	public TutorialData nowPlayTutorialData;
	// Overlay settings that the page manager sets before SetMask/SetFocus/SetCursor.
	[HideInInspector]
	public float maskAlpha = 100f;
	[HideInInspector]
	public float offset = TutorialDataAsset.offSetSize;
	[HideInInspector]
	public float movingRangeX;
	[HideInInspector]
	public float movingRangeY;

	private TutorialPageManager _tpm;
	private GameObject mask;
	private GameObject cursor;
	private GameObject colliderObject;
	private readonly List<GameObject> focuses = new List<GameObject>();
	private bool isWaitScene;

	private ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

	// The tutorial page manager: the one in the scene, else one made under this object from its prefab
	// (the tutorial and description windows).
	public TutorialPageManager tpm
	{
		get
		{
			if (_tpm == null)
			{
				_tpm = (TutorialPageManager)FindObjectOfType(typeof(TutorialPageManager));
				if (_tpm == null)
				{
					_tpm = Instantiate(Resources.Load<TutorialPageManager>("Prefabs/Tutorial/TutorialPageManager"), transform);
				}
			}
			return _tpm;
		}
	}

	public bool isTutorialPlay
	{
		get { return nowPlayTutorialData != null; }
	}

	// A description window is open or still closing.
	public bool isDescriptionPageActive
	{
		get { return _tpm != null && _tpm.pageDescriptionDisplay != null && (_tpm.isOpenDescriptionDisplay || _tpm.pageDescriptionDisplay.isTweensOn()); }
	}

	public bool IsOpenDescriptionPage()
	{
		return _tpm != null && _tpm.isOpenDescriptionDisplay;
	}

	private void Awake()
	{
		tpm.enabled = true;
	}

	private void Update()
	{
		if (isWaitScene && nowPlayTutorialData != null && IsStepScene(nowPlayTutorialData))
		{
			isWaitScene = false;
			tpm.OpenNaviMessageWindow(ed.transitParam, nowPlayTutorialData);
		}
	}

	// Shows the current step: at once, or (_isWaitScene) when its start scene is open. Past the
	// last step the tutorial ends.
	public void PlayTutorialEvent(bool _isWaitScene)
	{
		int step = ed.localTutorialStep;
		List<TutorialData> steps = tutorialDataAsset != null ? tutorialDataAsset.tutorialDataList : null;
		if (steps == null || step < 0 || step >= steps.Count || steps[step].category == (ushort)TutorialDataAsset.Categorys.EndEvent)
		{
			nowPlayTutorialData = null;
			isWaitScene = false;
			Destroy();
			tpm.CloseNaviWindow();
			TutorialEventButton.Reset();
			return;
		}
		nowPlayTutorialData = steps[step].Clone();
		isWaitScene = _isWaitScene && !IsStepScene(nowPlayTutorialData);
		if (!isWaitScene)
		{
			tpm.OpenNaviMessageWindow(ed.transitParam, nowPlayTutorialData);
		}
	}

	// Loads the steps (their data file from the download host) into tutorialDataAsset.
	public System.Collections.IEnumerator LoadTutorialData()
	{
		string path = "tutorialdata/" + TutorialDataAsset.GetAssetFile(tutorialDataAsset.tutorialId) + ".json";
		yield return SingleObject<AssetBundleResource.ABRManager>.instance.LoadTextCoroutine(path, asset =>
		{
			if (asset != null)
			{
				JsonUtility.FromJsonOverwrite(asset.text, tutorialDataAsset);
			}
		});
	}

	// Goes to the next step, shown when its scene has opened (the caller loads it).
	public void PlayNextPage()
	{
		ed.NextLocalTutorial();
		PlayTutorialEvent(true);
	}

	// Goes to the next step and shows it at once.
	public void PlayNextEvent()
	{
		ed.NextLocalTutorial();
		PlayTutorialEvent(false);
	}

	// A description window closed outside the home screen: the tutorial step goes on.
	public void PlayDescriptionDisplayEvent()
	{
		if (isTutorialPlay)
		{
			PlayTutorialEvent(false);
		}
	}

	private bool IsStepScene(TutorialData data)
	{
		return string.IsNullOrEmpty(data.startScene) || (ed.transitParam != null && ed.transitParam.scene == data.startScene);
	}

	public void OpenDescriptionDialog(int descriptionId, System.Action callback)
	{
		tpm.closeButtonCallBack = callback;
		if (!tpm.OpenDescriptionWindow(descriptionId))
		{
			tpm.closeButtonCallBack = null;
			if (callback != null)
			{
				callback();
			}
		}
	}

	public void OpenCustomDialog(string title, string text)
	{
		tpm.OpenCustomMessage(title, text);
	}

	public void OpenExceedLimitWindow(string title, string text)
	{
		tpm.OpenExceedLimitWindow(title, text);
	}

	public void OpenLotteryWinDisplay(string text)
	{
		tpm.OpenLotteryWindow(text);
	}

	public void OpenRankAchievementDialog(int category)
	{
		tpm.OpenRankAchievementWindow(category);
	}

	public void OpenRankAllAchievementDialog(int category)
	{
		tpm.OpenRankAllAchievementWindow(category);
	}

	// Notice that limited gems (the listed ids) expire soon.
	public void OpenLimitedGemMessage(List<uint> expireIdList)
	{
		tpm.OpenExceedLimitWindow(ed.GetLanguageData(LanguageConfig.DialogText.LimitedDialogSubject), ed.GetLanguageData(LanguageConfig.DialogText.GemLimitedCloseMessage));
	}

	// Notice that gasha tickets (the listed ids) expire soon.
	public void OpenLimitedGashaTicketMessage(List<uint> expireIdList)
	{
		tpm.OpenExceedLimitWindow(ed.GetLanguageData(LanguageConfig.DialogText.LimitedDialogSubject), ed.GetLanguageData(LanguageConfig.DialogText.TicketCloseMessage));
	}

	// On the home carousel the cursor shows only while the step's item is centred.
	public void ChangeCursorHome(bool isOn)
	{
		if (cursor != null)
		{
			cursor.SetActive(isOn);
		}
	}

	// ---- overlays of a step (rects are centre-based, in virtual-screen units) ----

	// Darkens the screen around the focus rect.
	public void SetMask(Transform parent, Rect rect, float alpha)
	{
		DestroyMask();
		mask = AddOverlay(parent, "TutorialMask", Vector2.zero);
		UISprite sprite = mask.AddComponent<UISprite>();
		sprite.spriteName = "TutorialMask";
		sprite.SetDimensions((int)SystemConfig.virtualScreenWidth, (int)SystemConfig.virtualScreenHeight);
		sprite.alpha = Mathf.Clamp01(alpha / 255f);
	}

	// A lit frame around rect, blinking or pulsing as its emphasis asks.
	public void SetFocus(Transform parent, Rect rect, int emphasis)
	{
		GameObject go = AddOverlay(parent, "TutorialFocus", new Vector2(rect.x, rect.y));
		TutorialFocus focus = go.AddComponent<TutorialFocus>();
		focus.SetFocus(rect, atlas, offset);
		if (emphasis == (int)TutorialDataAsset.FocusEmphasis.Flashing)
		{
			focus.SetFocusAlpha(TutorialDataAsset.focusFlashing);
		}
		else if (emphasis == (int)TutorialDataAsset.FocusEmphasis.Scaling)
		{
			focus.SetFocusScaling(TutorialDataAsset.focusScaling, TutorialDataAsset.focusScaling);
		}
		focuses.Add(go);
	}

	// Blocks touches everywhere but inside rect.
	public void SetCollider(Transform parent, Rect rect)
	{
		DestroyCollider();
		colliderObject = AddOverlay(parent, "TutorialCollider", Vector2.zero);
		colliderObject.AddComponent<TutorialCollider>().SetCollider(rect);
	}

	// The pointing finger travels from -> to.
	public void SetCursor(Transform parent, Vector2 from, Vector2 to, float rotation)
	{
		DestroyCursor();
		cursor = AddOverlay(parent, "TutorialCursor", from);
		cursor.transform.localRotation = Quaternion.Euler(0f, 0f, rotation);
		cursor.AddComponent<TutorialCursor>().SetCursor(from, to, atlas);
	}

	public void DestroyMask()
	{
		DestroyObject(ref mask);
	}

	public void DestroyCursor()
	{
		DestroyObject(ref cursor);
	}

	public void DestroyFocus()
	{
		foreach (GameObject focus in focuses)
		{
			Object.Destroy(focus);
		}
		focuses.Clear();
	}

	public void DestroyCollider()
	{
		DestroyObject(ref colliderObject);
	}

	// Removes every overlay of the step.
	public void Destroy()
	{
		DestroyMask();
		DestroyFocus();
		DestroyCollider();
		DestroyCursor();
	}

	private GameObject AddOverlay(Transform parent, string name, Vector2 position)
	{
		GameObject go = NGUITools.AddChild(parent != null ? parent.gameObject : gameObject);
		go.name = name;
		go.transform.localPosition = new Vector3(position.x, position.y, 0f);
		return go;
	}

	private static void DestroyObject(ref GameObject go)
	{
		if (go != null)
		{
			Object.Destroy(go);
		}
		go = null;
	}
}
