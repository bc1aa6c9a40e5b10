using UnityEngine;

/// <summary>
/// Extension helpers for objects and positions.
/// </summary>
public static class GameObjectExtension
{
	// A clone of prefab under parent (local position zero, scale one, parent's layer), as its T.
	public static T Instantiate<T>(this GameObject prefab, Transform parent) where T : Component
	{
		return ResourceManager.CreateObject<T>(prefab, parent);
	}

	public static void SetLayerRecursively(this GameObject gameObject, int layer)
	{
		gameObject.layer = layer;
		foreach (Transform child in gameObject.transform)
		{
			child.gameObject.SetLayerRecursively(layer);
		}
	}

	public static Vector3 SetX(this Vector3 v, float x)
	{
		return new Vector3(x, v.y, v.z);
	}

	public static Vector3 SetY(this Vector3 v, float y)
	{
		return new Vector3(v.x, y, v.z);
	}
}
