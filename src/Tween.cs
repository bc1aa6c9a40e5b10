/*
 * Update moves phase toward the isOn side at 1/duration per second, and Apply turns it into a
 * slide and a fade: the position is offset from a rest position captured on the first Update, and
 * each collected widget's alpha is set to phase. Reaching 1 while on fires callWhenTweenIn once;
 * reaching 0 while off hides the object.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The in/out animation of a page root: while isOn the phase runs up to 1 (slid in, opaque),
/// while off it runs down to 0, and the object hides itself when it reaches 0.
/// </summary>
public class Tween : MonoBehaviour
{
	public enum Type
	{
		Fix,
		Left,
		Right,
		Up,
		Down,
	}

	public Type type = Type.Fix;
	public float duration = 0.2f;
	public float distance = 1000f;
	public bool isAutoColors = true;
	public System.Action callWhenTweenIn;
	[System.NonSerialized]
	public bool isPause;

	private bool _isOn;
	private float phase;
	private Vector3 basePosition;
	private bool isBaseSet;
	private List<UIWidget> alphaList = new List<UIWidget>();

	public bool isOn
	{
		get { return _isOn; }
		set
		{
			_isOn = value;
			if (value && !gameObject.activeSelf)
			{
				gameObject.SetActive(true);
			}
		}
	}

	public bool IsActive
	{
		// Still moving toward the isOn side; on with phase 1, or off with phase 0, is at rest.
		get { return _isOn ? phase < 1f : phase > 0f; }
	}

	public float getPhase
	{
		get { return phase; }
	}

	public void AddAlphaList(UIWidget widget)
	{
		if (widget != null && !alphaList.Contains(widget))
		{
			alphaList.Add(widget);
		}
	}

	private void Awake()
	{
		if (isAutoColors)
		{
			foreach (UIWidget widget in GetComponentsInChildren<UIWidget>(true))
			{
				AddAlphaList(widget);
			}
		}
	}

	private void Update()
	{
		if (!isBaseSet)
		{
			// Captured before any Apply, so the position the object had on its first frame is its
			// rest position.
			basePosition = transform.localPosition;
			isBaseSet = true;
		}
		if (isPause)
		{
			return;
		}
		if (!IsActive)
		{
			if (!_isOn && phase <= 0f)
			{
				gameObject.SetActive(false);
			}
			return;
		}
		// With duration 0.2 at 60 frames per second, each step is about 0.083 and a full tween
		// takes about 12 frames.
		float step = duration > 0f ? Time.deltaTime / duration : 1f;
		phase = Mathf.Clamp01(phase + (_isOn ? step : -step));
		Apply();
		if (_isOn && phase >= 1f && callWhenTweenIn != null)
		{
			// Cleared before the call, so it runs once and a callback set inside it waits for the
			// next tween in.
			System.Action callback = callWhenTweenIn;
			callWhenTweenIn = null;
			callback();
		}
		if (!_isOn && phase <= 0f)
		{
			gameObject.SetActive(false);
		}
	}

	private void Apply()
	{
		// With distance 1000 and phase 0.25, off is 750, so Left sits 750 units left of the rest
		// position; Fix only fades.
		float off = (1f - phase) * distance;
		switch (type)
		{
		case Type.Left:
			transform.localPosition = basePosition + new Vector3(-off, 0f, 0f);
			break;
		case Type.Right:
			transform.localPosition = basePosition + new Vector3(off, 0f, 0f);
			break;
		case Type.Up:
			transform.localPosition = basePosition + new Vector3(0f, off, 0f);
			break;
		case Type.Down:
			transform.localPosition = basePosition + new Vector3(0f, -off, 0f);
			break;
		}
		for (int i = 0; i < alphaList.Count; i++)
		{
			if (alphaList[i] != null)
			{
				alphaList[i].alpha = phase;
			}
		}
	}
}
