using UnityEngine;

/// <summary>
/// A row of the bonus character lists: the unit's icon and name with its bonus marks.
/// </summary>
public class TCharaListItem : LanguageUtil
{
	public GameObject unitIconBasePrefab;
	public GameObject unitIconTexturePrefab;
	public Transform unitIconAnchor;
	public UILabel nameLabel;
	public TokkouIconCreater tokkouIconCreater;

	protected UnitIconBase unitIcon;

	public void SetItem(Unit _unit, bool[] _validTokkou)
	{
		if (unitIcon == null)
		{
			unitIcon = ResourceManager.CreateObject<UnitIconBase>(unitIconBasePrefab, unitIconAnchor);
			unitIcon.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, unitIcon.transform);
			tokkouIconCreater.CreateIcon();
		}
		unitIcon.EditUnitData(_unit.id);
		nameLabel.text = ed.GetUnitNameLanguageData(_unit.id);
		tokkouIconCreater.SetIcon(_validTokkou);
	}
}
