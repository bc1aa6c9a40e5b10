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
	private readonly List<GameObject> colliders = new List<GameObject>();
	private readonly List<KeyValuePair<UISprite, int>> focuses = new List<KeyValuePair<UISprite, int>>();
	private Vector2 cursorFrom;
	private Vector2 cursorTo;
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
		UpdateOverlays();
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
		UISprite sprite = CreateSprite(parent, "TutorialMask", new Rect(0f, 0f, SystemConfig.virtualScreenWidth, SystemConfig.virtualScreenHeight));
		sprite.alpha = Mathf.Clamp01(alpha / 255f);
		mask = sprite.gameObject;
	}

	public void SetFocus(Transform parent, Rect rect, int emphasis)
	{
		UISprite sprite = CreateSprite(parent, "TutorialFocus", new Rect(rect.x, rect.y, rect.width + offset, rect.height + offset));
		focuses.Add(new KeyValuePair<UISprite, int>(sprite, emphasis));
	}

	// Blocks touches everywhere but inside rect (four colliders around it).
	public void SetCollider(Transform parent, Rect rect)
	{
		DestroyCollider();
		float w = SystemConfig.virtualScreenWidth;
		float h = SystemConfig.virtualScreenHeight;
		float left = rect.x - rect.width * 0.5f;
		float right = rect.x + rect.width * 0.5f;
		float top = rect.y + rect.height * 0.5f;
		float bottom = rect.y - rect.height * 0.5f;
		AddCollider(parent, (left - w * 0.5f) * 0.5f, 0f, left + w * 0.5f, h);
		AddCollider(parent, (right + w * 0.5f) * 0.5f, 0f, w * 0.5f - right, h);
		AddCollider(parent, rect.x, (top + h * 0.5f) * 0.5f, rect.width, h * 0.5f - top);
		AddCollider(parent, rect.x, (bottom - h * 0.5f) * 0.5f, rect.width, bottom + h * 0.5f);
	}

	// The pointing finger travels from -> to and wiggles by movingRangeX/Y.
	public void SetCursor(Transform parent, Vector2 from, Vector2 to, float rotation)
	{
		DestroyCursor();
		UISprite sprite = CreateSprite(parent, "TutorialCursor", new Rect(from.x, from.y, 64f, 64f));
		sprite.transform.localRotation = Quaternion.Euler(0f, 0f, rotation);
		cursor = sprite.gameObject;
		cursorFrom = from;
		cursorTo = to;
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
		foreach (KeyValuePair<UISprite, int> focus in focuses)
		{
			if (focus.Key != null)
			{
				Object.Destroy(focus.Key.gameObject);
			}
		}
		focuses.Clear();
	}

	public void DestroyCollider()
	{
		foreach (GameObject go in colliders)
		{
			Object.Destroy(go);
		}
		colliders.Clear();
	}

	// Removes every overlay of the step.
	public void Destroy()
	{
		DestroyMask();
		DestroyFocus();
		DestroyCollider();
		DestroyCursor();
	}

	private void UpdateOverlays()
	{
		float t = Mathf.PingPong(Time.time, 1f);
		foreach (KeyValuePair<UISprite, int> focus in focuses)
		{
			if (focus.Key == null)
			{
				continue;
			}
			if (focus.Value == (int)TutorialDataAsset.FocusEmphasis.Flashing)
			{
				focus.Key.alpha = Mathf.Lerp(TutorialDataAsset.focusFlashing, 1f, t);
			}
			else if (focus.Value == (int)TutorialDataAsset.FocusEmphasis.Scaling)
			{
				focus.Key.transform.localScale = Vector3.one * Mathf.Lerp(1f, 1f + TutorialDataAsset.focusScaling, t);
			}
		}
		if (cursor != null)
		{
			Vector2 p = Vector2.Lerp(cursorFrom, cursorTo, Mathf.Repeat(Time.time, 1f)) + new Vector2(movingRangeX, movingRangeY) * t;
			cursor.transform.localPosition = new Vector3(p.x, p.y, 0f);
		}
	}

	private UISprite CreateSprite(Transform parent, string name, Rect rect)
	{
		GameObject go = NGUITools.AddChild(parent != null ? parent.gameObject : gameObject);
		go.name = name;
		go.transform.localPosition = new Vector3(rect.x, rect.y, 0f);
		UISprite sprite = go.AddComponent<UISprite>();
		sprite.spriteName = name;
		sprite.SetDimensions((int)rect.width, (int)rect.height);
		return sprite;
	}

	private void AddCollider(Transform parent, float x, float y, float w, float h)
	{
		GameObject go = NGUITools.AddChild(parent != null ? parent.gameObject : gameObject);
		go.name = "TutorialCollider";
		go.transform.localPosition = new Vector3(x, y, 0f);
		go.AddComponent<BoxCollider>().size = new Vector3(Mathf.Max(0f, w), Mathf.Max(0f, h), 1f);
		colliders.Add(go);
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
