using System;
using UnityEngine;

/// <summary>
/// The full-screen fade of the common layer: FadeIn covers the screen, FadeOut uncovers it; each
/// calls back when done.
/// </summary>
public class SystemFade : MonoBehaviour
{
	public float duration = 0.2f;
	// 1 = screen covered.
	private float alpha;
	private float target;
	private Action callback;

	public bool InOperation()
	{
		return alpha != target;
	}

	public void FadeIn(Action done)
	{
		Begin(1f, done);
	}

	public void FadeOut(Action done)
	{
		Begin(0f, done);
	}

	private void Begin(float to, Action done)
	{
		target = to;
		Action previous = callback;
		callback = done;
		if (previous != null)
		{
			previous();
		}
		if (!InOperation())
		{
			Finish();
		}
	}

	private void Update()
	{
		if (!InOperation())
		{
			return;
		}
		alpha = Mathf.MoveTowards(alpha, target, duration > 0f ? Time.unscaledDeltaTime / duration : 1f);
		if (!InOperation())
		{
			Finish();
		}
	}

	private void Finish()
	{
		Action done = callback;
		callback = null;
		if (done != null)
		{
			done();
		}
	}
}
