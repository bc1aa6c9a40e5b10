using System;
using UnityEngine;

/// <summary>
/// Moves its object between two local positions: Open plays the motion (from -> to over
/// animeTimeIn) and then calls the enable callback and the disable callback (the gacha list's
/// slide out gives its rebuild as the latter). The out settings belong to a closing motion, which
/// nothing plays.
/// </summary>
public class UIOperator : MonoBehaviour
{
	public enum eAnime
	{
		Slide,
	}

	// Idle: set up but not moving; Enable: moving (or may move); Stop: halted where it is.
	public enum eOperation
	{
		Idle,
		Enable,
		Stop,
	}

	public float animeTimeIn = 0.3f;
	public float animeTimeOut = 0.3f;
	public Easing.Equations equationsIn = Easing.Equations.Linear;
	public Easing.Equations equationsOut = Easing.Equations.Linear;
	[NonSerialized]
	public eOperation operation = eOperation.Idle;

	private eAnime anime;
	private Vector3 from;
	private Vector3 to;
	private Action enableCallback;
	private Action disableCallback;
	private float time = -1f;

	public void Initialize(eAnime _anime, Vector3 _from, Vector3 _to, Action _enableCallback, Action _disableCallback = null)
	{
		anime = _anime;
		from = _from;
		to = _to;
		enableCallback = _enableCallback;
		disableCallback = _disableCallback;
		time = -1f;
	}

	public void Open()
	{
		operation = eOperation.Enable;
		time = 0f;
		Apply(0f);
	}

	private void Update()
	{
		if (time < 0f || operation != eOperation.Enable)
		{
			return;
		}
		time += Time.deltaTime;
		float rate = animeTimeIn > 0f ? time / animeTimeIn : 1f;
		Apply(Easing.Get(equationsIn, rate));
		if (rate >= 1f)
		{
			time = -1f;
			if (enableCallback != null)
			{
				enableCallback();
			}
			if (disableCallback != null)
			{
				disableCallback();
			}
		}
	}

	private void Apply(float rate)
	{
		if (anime == eAnime.Slide)
		{
			transform.localPosition = Vector3.Lerp(from, to, rate);
		}
	}
}
