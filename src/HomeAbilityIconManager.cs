using UnityEngine;

/// <summary>
/// The row of a unit's ability icons: the first abilityCount are lit (released abilities), the
/// rest dark. Its collider lets a tap on the row through when set.
/// </summary>
public class HomeAbilityIconManager : MonoBehaviour
{
	public UISprite[] icons = new UISprite[0];
	public BoxCollider boxCollider;

	[HideInInspector]
	public Unit unit;

	public void SetMember(Unit _unit, uint abilityCount)
	{
		unit = _unit;
		for (int i = 0; i < icons.Length; i++)
		{
			icons[i].spriteName = i < abilityCount ? "ability_icon_on" : "ability_icon_off";
		}
	}

	public void SetCollider(bool isEnable)
	{
		boxCollider.enabled = isEnable;
	}
}
