using UnityEngine;

/// <summary>
/// The mix top's board of picked materials: one icon per material, how many are picked, and the
/// coin cost of the mix (red when the player cannot pay it).
/// </summary>
public class MixMaterialBoard : LanguageUtil
{
	public GameObject unitIconBasePrefab;
	public GameObject unitIconTexturePrefab;
	public UIGrid grid;
	public UILabel countLabel;
	public UILabel costLabel;
	public GameObject emptyNotice;

	public void Initialize()
	{
		NGUITools.DestroyChildren(grid.transform);
		foreach (ExternalData.SelectUICharaData select in ed.selectCharaList)
		{
			Net.CharaData chara = select.chara_no != 0 ? ed.GetPlayerCharaData(select.chara_no) : new Net.CharaData(select.chara_id);
			UnitIconBase icon = ResourceManager.CreateObject<UnitIconBase>(unitIconBasePrefab, grid.transform);
			icon.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, icon.transform);
			if (icon.EditUnitData(false, false, false, chara, false, true, InfiniteScrollItemBase.SortType.Level) == null)
			{
				icon.SetEject(true);
			}
			// The board as a whole is the button that opens the material selection.
			icon.boxCollider.enabled = false;
		}
		grid.Reposition();
		emptyNotice.SetActive(ed.selectCharaList.Count == 0);
		countLabel.text = ed.selectCharaList.Count.ToString();
		uint cost = ed.getMixCost;
		costLabel.text = cost.ToString();
		costLabel.color = ed.getPlayerCoin < cost ? Color.red : Color.white;
	}
}
