using UnityEngine;

// One rule of a mission (a restriction or bonus) as an icon in the battle menu's rule list.
public class MissionRuleIcon : TS.DataObjectPool
{
	public UISprite icon;

	public void SetEnable(string spriteName)
	{
		icon.spriteName = spriteName;
		icon.enabled = true;
	}

	public void SetDisable()
	{
		icon.enabled = false;
	}
}
