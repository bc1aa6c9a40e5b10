using UnityEngine;

/// <summary>
/// The bonus marks of a scrolling stage card: like TokkouIconCreater, and the whole mark row (with
/// its frame) hides when no bonus applies.
/// </summary>
public class TokkouIconCreaterEx : TokkouIconCreater
{
	public GameObject iconRoot;

	public override void SetIcon(bool[] _validTokkou)
	{
		base.SetIcon(_validTokkou);
		bool any = false;
		foreach (UISprite icon in icons)
		{
			any |= icon.gameObject.activeSelf;
		}
		iconRoot.SetActive(any);
	}
}
