/*
 * Runs a small state machine that the caller moves step by step and polls through the is
 * properties. StartDropComplete reads the luck rewards from ExternalData and either ends at once
 * or shows the box. NextDropComplete then goes SyncDrop0 to SyncDrop1 to DialogOpen. Either
 * OpenDialog and CloseDialog or the Nekobaa pair then lead to End. The rarity-index, object and
 * sound callbacks are set by the caller beforehand. Close puts the controller back to Idle for the
 * next result.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// The drop-complete bonus after a battle's drops: a box flies in beside the drops in two steps,
// then the dialog listing the bonus opens; when there is no bonus it ends at once.
public class DropCompleteController : MonoBehaviour
{
	public enum FadeType
	{
		In,
		Out,
	}

	enum State
	{
		Idle,
		SyncDrop0,
		SyncDrop1,
		DialogOpen,
		DialogWait,
		NekobaaDialogOpen,
		NekobaaDialogWait,
		End,
	}

	public UISprite boxIcon;
	public TweenAlpha fade;
	State state;
	List<GameObject> dropIcons = new List<GameObject>();
	Func<int, int> getRareDropIndex;
	Func<int, GameObject> getUXObject;
	Action<bool> setSafePlaySE;

	public bool isIdle { get { return state == State.Idle; } }
	public bool isSyncDrop0 { get { return state == State.SyncDrop0; } }
	public bool isSyncDrop1 { get { return state == State.SyncDrop1; } }
	public bool isDialogOpen { get { return state == State.DialogOpen; } }
	public bool isNekobaaDialogOpen { get { return state == State.NekobaaDialogOpen; } }
	public bool isEnd { get { return state == State.End; } }

	/// <summary>
	/// Read anew on each call, so the result always reflects the current ExternalData.
	/// </summary>
	static List<Net.EventInfoData> rewards { get { return SingleObject<ExternalData>.instance.currentDropCompleteRewards; } }

	// The luck-drop reward of the current result (null: none).
	public static Net.EventInfoData GetCurrentDropLuckRewards()
	{
		List<Net.EventInfoData> list = rewards;
		return list != null && list.Count != 0 ? list[0] : null;
	}

	public void SetBoxIconParent(Transform parent) { boxIcon.cachedTransform.parent = parent; }
	/// <summary>
	/// The box sits 100 units to the right of the given point: (300, 0, 0) becomes (400, 0, 0).
	/// </summary>
	public void SetBoxIconPosition(Vector3 position) { boxIcon.cachedTransform.localPosition = position + new Vector3(100f, 0f, 0f); }
	/// <summary>
	/// Keeps the caller's list itself. Close assigns a new list instead of clearing this one.
	/// </summary>
	public void SetDropIcons(List<GameObject> icons) { dropIcons = icons; }
	public void SetGetRareDropIndexCallback(Func<int, int> callback) { getRareDropIndex = callback; }
	public void SetGetUXObjectCallback(Func<int, GameObject> callback) { getUXObject = callback; }
	public void SetSetSafePlaySECallback(Action<bool> callback) { setSafePlaySE = callback; }

	// The rarities the luck drops came in (one per bonus).
	public List<int> GetLuckDropRares()
	{
		List<int> rares = new List<int>();
		List<Net.EventInfoData> list = rewards;
		if (list != null)
		{
			foreach (Net.EventInfoData e in list)
			{
				rares.Add((int)e.grade);
			}
		}
		return rares;
	}

	public void InitializeBeforeDropViewController()
	{
		state = State.Idle;
		boxIcon.gameObject.SetActive(false);
	}

	public void InitializeAfterDropViewController()
	{
		boxIcon.gameObject.SetActive(false);
	}

	public void StartDropComplete()
	{
		if (GetCurrentDropLuckRewards() == null)
		{
			// With no reward, the controller goes straight to End and the box stays hidden.
			state = State.End;
			return;
		}
		boxIcon.gameObject.SetActive(true);
		if (setSafePlaySE != null)
			setSafePlaySE(false);
		state = State.SyncDrop0;
	}

	// The box shakes open (sync 0), it lights the rarest drop (sync 1), then the dialog.
	public void NextDropComplete()
	{
		// Calls in any other state do nothing.
		if (state == State.SyncDrop0)
			state = State.SyncDrop1;
		else if (state == State.SyncDrop1)
		{
			if (getRareDropIndex != null && getUXObject != null)
			{
				// The first reward's rarity picks the first drop of that rarity. With the drop
				// view's lookups, rarity 4 at index 2 lights drop object 2; an index of -1 gives
				// null, so nothing is lit.
				GameObject ux = getUXObject(getRareDropIndex(GetLuckDropRares()[0]));
				if (ux)
					ux.SetActive(true);
			}
			state = State.DialogOpen;
		}
	}

	public void OpenDialog() { state = State.DialogWait; }

	public void CloseDialog()
	{
		if (setSafePlaySE != null)
			setSafePlaySE(true);
		state = State.End;
	}

	public void OpenNekobaaDialog() { state = State.NekobaaDialogWait; }
	public void CloseNekobaaDialog() { state = State.End; }

	public void StartFade(FadeType type)
	{
		fade.from = type == FadeType.Out ? 1f : 0f;
		fade.to = type == FadeType.Out ? 0f : 1f;
		// The tween restarts from its from value, so a fade that is already running begins again.
		fade.ResetToBeginning();
		fade.PlayForward();
	}

	public void Close()
	{
		boxIcon.gameObject.SetActive(false);
		dropIcons = new List<GameObject>();
		state = State.Idle;
	}
}
