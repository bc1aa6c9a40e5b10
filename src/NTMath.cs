/// <summary>
/// Small integer maths for the endless lists.
/// </summary>
public static class NTMath
{
	// Wraps value into min..max (both included), so a list index past the end turns round to the start.
	public static int RotateClamp(int value, int min, int max)
	{
		int range = max - min + 1;
		if (range <= 0)
		{
			return min;
		}
		return ((value - min) % range + range) % range + min;
	}
}
