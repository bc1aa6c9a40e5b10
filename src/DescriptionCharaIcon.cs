using UnityEngine;

/// <summary>
/// A unit icon inside a description text, for the unit id its tag names.
/// </summary>
public class DescriptionCharaIcon : LanguageUtil
{
	public GameObject unitIconBasePrefab;
	public GameObject unitIconTexturePrefab;
	public Transform unitIconParent;

	private UnitIconBase unitIconBase;

	public void SetCharaIconData(uint _charaId)
	{
		if (unitIconBase == null)
		{
			unitIconBase = ResourceManager.CreateObject<UnitIconBase>(unitIconBasePrefab, unitIconParent);
			unitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, unitIconBase.transform);
		}
		unitIconBase.EditUnitData(_charaId);
	}

	/// <summary>
	/// Null until SetCharaIconData has run.
	/// </summary>
	public UIWidget GetUIWidget()
	{
		return unitIconBase == null ? null : unitIconBase.iconTexture;
	}
}
