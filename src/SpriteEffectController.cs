using System;
using UnityEngine;

// A one-shot battle effect: it may destroy itself when it has played and then calls back.
public class SpriteEffectController : SpriteController
{
	bool playEndDestroy;
	Action destroyEndCallback;
	int labelIndex;
	public int renderQueue;

	public static SpriteEffectController Create(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		if (parent)
			go.transform.parent = parent;
		return go.AddComponent<SpriteEffectController>();
	}

	public void SetPlayEndDestroy(bool destroy)
	{
		playEndDestroy = destroy;
		if (destroy && !playing && 0f < time)
			Destroy(gameObject);
	}

	public void SetDestroyEndCallback(Action callback)
	{
		destroyEndCallback = callback;
	}

	// Plays the next numbered label ("0", "1", ...) after the given one.
	public void PlayEffectLabelNext(ref int index, bool isLoop)
	{
		labelIndex = index++;
		PlayEffect(labelIndex.ToString(), string.Empty, isLoop);
	}

	// The bone of that name in the animation, when the effect carries one.
	public SpriteStudioForUnity.SSPart GetBoneNode(string boneName)
	{
		foreach (SpriteStudioForUnity.SSPart part in GetComponentsInChildren<SpriteStudioForUnity.SSPart>(true))
		{
			if (part.name == boneName)
				return part;
		}
		return null;
	}

	protected override void OnPlayEnd()
	{
		if (playEndDestroy)
			Destroy(gameObject);
	}

	void OnDestroy()
	{
		if (destroyEndCallback != null)
		{
			Action call = destroyEndCallback;
			destroyEndCallback = null;
			call();
		}
	}
}
