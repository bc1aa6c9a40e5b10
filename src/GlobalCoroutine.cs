using System.Collections;
using UnityEngine;

/// <summary>
/// Runs coroutines on an object kept across scenes, so they outlive the caller.
/// </summary>
public class GlobalCoroutine : SingleObject<GlobalCoroutine>
{
	public static Coroutine Go(IEnumerator routine)
	{
		return instance.StartCoroutine(routine);
	}
}
