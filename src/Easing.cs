using UnityEngine;

/// <summary>
/// Easing curves: the eased progress of a motion from its linear progress (0..1).
/// </summary>
public static class Easing
{
	public enum Equations
	{
		Linear,
		CircEaseIn,
		CircEaseOut,
	}

	public static float Get(Equations equation, float t)
	{
		t = Mathf.Clamp01(t);
		switch (equation)
		{
		case Equations.CircEaseIn:
			return 1f - Mathf.Sqrt(1f - t * t);
		case Equations.CircEaseOut:
			return Mathf.Sqrt(1f - (t - 1f) * (t - 1f));
		default:
			return t;
		}
	}
}
