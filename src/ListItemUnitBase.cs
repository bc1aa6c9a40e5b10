using UnityEngine;

/// <summary>
/// One member slot of a team list item: the unit's icon (made on first use under unitIconAnchor)
/// and its stat labels.
/// </summary>
public class ListItemUnitBase : LanguageUtil
{
	public GameObject unitIconBasePrefab;
	public GameObject unitIconTexturePrefab;
	public GameObject unitIconAnchor;
	public GameObject ParamterParent;
	public GameObject OtherParent;
	public UILabel HpValue;
	public UILabel AttackValue;
	public UILabel ReachValue;
	public UILabel LuckValue;
	public UILabel CostValue;
	[HideInInspector]
	public UnitIconBase unitIconBase;
	// Position of the slot in its team.
	[HideInInspector]
	public int index;

	protected void CreateUnitIcon(int _index)
	{
		index = _index;
		if (unitIconBase != null)
		{
			return;
		}
		unitIconBase = ResourceManager.CreateObject<UnitIconBase>(unitIconBasePrefab, unitIconAnchor.transform);
		unitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, unitIconBase.transform);
	}

	// Empties the stat labels.
	public virtual void ResetState()
	{
		HpValue.text = string.Empty;
		AttackValue.text = string.Empty;
		ReachValue.text = string.Empty;
		LuckValue.text = string.Empty;
		CostValue.text = string.Empty;
	}
}
