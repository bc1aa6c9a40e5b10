using UnityEngine;

/// <summary>
/// Sizes the clip region of a list's panel: in Fill mode it widens with a screen wider than the
/// virtual screen (so the list fills the extra width); in Base mode it keeps its base size.
/// </summary>
public class UniversalClippingPanel : MonoBehaviour
{
	public enum Mode
	{
		Fill,
		Base,
	}

	public Mode mode = Mode.Fill;
	// The clip size made for the virtual screen (taken from the panel when not set).
	public Vector2 baseSize;

	// The clip size in the current mode.
	public Vector2 Size
	{
		get
		{
			if (mode == Mode.Base)
			{
				return baseSize;
			}
			float widen = Mathf.Max(1f, ((float)Screen.width / Screen.height) / (SystemConfig.virtualScreenWidth / SystemConfig.virtualScreenHeight));
			return new Vector2(baseSize.x * widen, baseSize.y);
		}
	}

	private void Start()
	{
		UIPanel panel = GetComponent<UIPanel>();
		if (baseSize == Vector2.zero && panel != null)
		{
			baseSize = new Vector2(panel.baseClipRegion.z, panel.baseClipRegion.w);
		}
		Apply();
	}

	public void ChangeMode(Mode _mode)
	{
		mode = _mode;
		Apply();
	}

	private void Apply()
	{
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			Vector4 region = panel.baseClipRegion;
			Vector2 size = Size;
			panel.baseClipRegion = new Vector4(region.x, region.y, size.x, size.y);
		}
	}
}
