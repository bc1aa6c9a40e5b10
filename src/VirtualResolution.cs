using UnityEngine;

/// <summary>
/// Root of a layer laid out on the virtual screen (SystemConfig.virtualScreenWidth x Height,
/// origin at the centre), fitted to the real screen by height. Converts positions into that
/// virtual space.
/// </summary>
public class VirtualResolution : MonoBehaviour
{
	// A world position in virtual units under this root.
	public Vector3 TransformToVirtual(Vector3 worldPosition)
	{
		return transform.InverseTransformPoint(worldPosition);
	}

	// A screen position (pixels, origin bottom left) in virtual units from the screen centre.
	public Vector3 GetMousePosition(Vector3 screenPosition)
	{
		float scale = SystemConfig.virtualScreenHeight / Mathf.Max(1f, Screen.height);
		return new Vector3((screenPosition.x - Screen.width * 0.5f) * scale, (screenPosition.y - Screen.height * 0.5f) * scale, 0f);
	}
}
