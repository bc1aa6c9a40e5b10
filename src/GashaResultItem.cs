/*
 * Shows one gasha draw result as a unit icon. Awake builds the icon and its texture child from
 * prefabs, and SetItem then fills the icon from the result data and toggles its new mark.
 */
using UnityEngine;

public class GashaResultItem : MonoBehaviour
{
	public UISprite sprite;

	public GameObject unitIconBasePrefab;

	public GameObject unitIconTextrueBasePrefab;

	private UnitIconBase unitIconBase;

	private void Awake()
	{
		unitIconBase = ResourceManager.CreateObject<UnitIconBase>(unitIconBasePrefab, base.transform);
		unitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTextrueBasePrefab, unitIconBase.transform);
	}

	public void SetItem(ExternalData.DropResultData data)
	{
		unitIconBase.SetUnitDetail(data.charaData);
		unitIconBase.newMark.SetActive(data.isNew);
	}
}
