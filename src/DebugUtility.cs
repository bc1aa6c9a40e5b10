using UnityEngine;

// Log output of the game's own checks.
public static class DebugUtility
{
	public static void LogError(object message)
	{
		Debug.LogError(message);
	}
}
