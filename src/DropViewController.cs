using System;
using System.Collections.Generic;
using UnityEngine;

// The list of units a battle (or a gacha) brought: the drops are shown one after another, then
// the view waits for the drop-complete bonus (when synced to it) and for the tap that ends it.
public class DropViewController : MonoBehaviour
{
	public enum DropPivot
	{
		Top,
		Center,
	}

	enum State
	{
		Idle,
		Open,
		WaitDropComplete,
		End,
	}

	const float OpenInterval = 0.2f;

	public UIGrid grid;
	public GameObject tapLabelObject;
	DropPivot pivot;
	bool listLock;
	bool syncDropComplete;
	bool firstExit;
	bool safePlaySE = true;
	Action initialized;
	Action unitDetail;
	Action exit;
	Func<List<int>> rares;
	readonly List<GameObject> drops = new List<GameObject>();
	State state;
	float wait;
	int opened;

	// The drop the player tapped last (its index in the result list).
	public int tappedIndex { get; private set; }

	public Transform cachedChildTransform { get { return grid.transform; } }

	public void SetDropPivot(DropPivot pivot) { this.pivot = pivot; }
	public void SetListLock(bool listLock) { this.listLock = listLock; }
	public void SetSyncDropComplete(bool sync) { syncDropComplete = sync; }
	public void SetFirstExit(bool firstExit) { this.firstExit = firstExit; }
	public void SetInitializedCallback(Action callback) { initialized = callback; }
	public void SetUnitDetailCallback(Action callback) { unitDetail = callback; }
	public void SetExitCallback(Action callback) { exit = callback; }
	public void SetRaresCallback(Func<List<int>> callback) { rares = callback; }
	public void SetSafePlaySE(bool enabled) { safePlaySE = enabled; }

	// True when the view will stop for a drop-complete bonus before it can end.
	public bool IsUpdateStart()
	{
		return syncDropComplete && rares != null && rares().Count != 0;
	}

	public void Initialize()
	{
		Clear();
		ExternalData ed = SingleObject<ExternalData>.instance;
		foreach (ExternalData.DropResultData d in ed.dropResultDataList)
		{
			GameObject go = new GameObject("Drop_" + d.charaData.chara_id);
			go.transform.parent = grid.transform;
			UISprite icon = go.AddComponent<UISprite>();
			icon.spriteName = "unit_icon_" + d.charaData.chara_id + (d.isNew ? "_new" : string.Empty);
			go.SetActive(false);
			drops.Add(go);
		}
		grid.Reposition();
		cachedChildTransform.localPosition = pivot == DropPivot.Top ? new Vector3(0f, 200f, 0f) : Vector3.zero;
		if (tapLabelObject)
			tapLabelObject.SetActive(false);
		opened = 0;
		wait = OpenInterval;
		state = State.Open;
		if (initialized != null)
			initialized();
	}

	public List<GameObject> GetDrops()
	{
		return drops;
	}

	public Vector3 GetLastIconPosition()
	{
		return drops.Count != 0 ? drops[drops.Count - 1].transform.localPosition : Vector3.zero;
	}

	// The index of the first drop of that rarity (-1: none).
	public int GetRareDropIndex(int rare)
	{
		List<ExternalData.DropResultData> list = SingleObject<ExternalData>.instance.dropResultDataList;
		return list.FindIndex(d => d.unit != null && (int)d.unit.rare == rare);
	}

	public GameObject GetDropUxObject(int index)
	{
		return 0 <= index && index < drops.Count ? drops[index] : null;
	}

	public bool IsEnd() { return state == State.End; }
	public bool IsWaitDropComplete() { return state == State.WaitDropComplete; }

	// The drop-complete bonus is done: the view ends with its tap label.
	public void StartOpenTap()
	{
		if (tapLabelObject)
			tapLabelObject.SetActive(true);
		state = State.End;
	}

	public void Close()
	{
		if (firstExit && exit != null)
		{
			// The callback closes the view again (without it), and stays for the next result.
			Action call = exit;
			exit = null;
			call();
			exit = call;
		}
		Clear();
		state = State.Idle;
	}

	// Tapping the list opens the touched drop's detail (when the list is not locked).
	public void OnClickDrop(GameObject drop)
	{
		tappedIndex = drops.IndexOf(drop);
		if (!listLock && unitDetail != null && 0 <= tappedIndex)
			unitDetail();
	}

	void Clear()
	{
		foreach (GameObject go in drops)
		{
			if (go)
				Destroy(go);
		}
		drops.Clear();
	}

	void Update()
	{
		if (state != State.Open)
			return;
		wait -= Time.deltaTime;
		if (0f < wait)
			return;
		wait = OpenInterval;
		if (opened < drops.Count)
		{
			drops[opened++].SetActive(true);
			if (safePlaySE)
				SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
			return;
		}
		state = syncDropComplete ? State.WaitDropComplete : State.End;
		if (state == State.End && tapLabelObject)
			tapLabelObject.SetActive(true);
	}
}
