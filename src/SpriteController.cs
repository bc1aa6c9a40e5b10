/*
 * Times a sprite animation without reading frame data. Each PlayEffect overload ends in the
 * virtual four-argument one, which stores the labels, sets the loop flag and may restart the
 * clock. Update adds the frame delta until time reaches length; a looping play wraps around, while
 * a non-looping one stops and calls OnPlayEnd for subclasses. While syncParent is set, this
 * controller's own clock stands still and isPlay reports the parent's state.
 */
using System;
using UnityEngine;

// Plays a sprite animation between labels. Without animation data every label segment lasts
// SegmentLength seconds; a synced controller follows its parent's playing state.
public class SpriteController : MonoBehaviour
{
	public const float SegmentLength = 0.5f;

	protected string startLabel = string.Empty;
	protected string endLabel = string.Empty;
	protected float time;
	protected float length = SegmentLength;
	protected bool playing;
	protected bool loop;
	protected bool paused;
	protected SpriteController syncParent;

	public Color addColor = new Color(0f, 0f, 0f, 0f);
	public Color mulColor = Color.white;

	public Transform cachedTransform { get { return transform; } }
	public GameObject cachedGameObject { get { return gameObject; } }

	public static SpriteController Create(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = Vector3.zero;
		return go.AddComponent<SpriteController>();
	}

	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}

	public void PlayEffect()
	{
		PlayEffect(string.Empty, string.Empty);
	}

	public void PlayEffect(bool isLoop, bool isReset = true)
	{
		PlayEffect(string.Empty, string.Empty, isLoop, isReset);
	}

	public void PlayEffect(string start)
	{
		PlayEffect(start, string.Empty);
	}

	// loopCount 0 plays on endlessly, 1 plays once.
	public void PlayEffect(string start, string end, int loopCount)
	{
		// Any count other than 0 plays once, so 3 behaves like 1.
		PlayEffect(start, end, loopCount == 0);
	}

	public virtual void PlayEffect(string start, string end, bool isLabelLoop = false, bool isReset = true)
	{
		startLabel = start ?? string.Empty;
		endLabel = end ?? string.Empty;
		loop = isLabelLoop;
		// With isReset false, a clip that is already playing keeps its elapsed time, so a label
		// change mid-play continues instead of restarting.
		if (isReset || !playing)
			time = 0f;
		length = SegmentLength;
		playing = true;
		paused = false;
	}

	public bool isPlay()
	{
		if (syncParent)
			return syncParent.isPlay();
		return playing;
	}

	public void Pause(bool pause)
	{
		paused = pause;
	}

	public void SetSyncPlayer(SpriteController parent)
	{
		syncParent = parent;
	}

	public void ResetSyncPlayer()
	{
		syncParent = null;
	}

	// Skips the first frames of the animation.
	public void OffsetFrame(int frame)
	{
		// Frames are counted at 60 per second: 30 frames add 0.5 s, which is one whole segment.
		time += frame / 60f;
	}

	public float GetTimeLength()
	{
		return length;
	}

	public float GetLabelTime(string start, string end)
	{
		return SegmentLength;
	}

	public float GetCurrentLabelTime()
	{
		return length;
	}

	protected virtual void OnPlayEnd()
	{
	}

	protected virtual void Update()
	{
		if (!playing || paused || syncParent)
			return;
		time += Time.deltaTime;
		if (time < length)
			return;
		if (loop)
		{
			// Subtracting length keeps the overshoot: at 0.52 s with length 0.5, the next loop
			// starts at 0.02 s.
			time -= length;
			return;
		}
		// Clamping holds time at length after the end. This also lets a subclass tell a finished
		// play (time above 0) from one that never started.
		time = length;
		playing = false;
		OnPlayEnd();
	}
}
