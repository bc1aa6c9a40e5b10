using System.Collections.Generic;
using UnityEngine;
using BattleScript;

// The connect skills of a unit in its battle detail: one line per connect skill, lit when its
// partners are on the field. The list part and its scroll are this one component.
public class InfiniteScrollBattleCharaDetailList : MonoBehaviour
{
	public GameObject itemPrefab;
	public UIGrid grid;
	readonly List<InfiniteScrollBattleCharaDetailListItemBase> items = new List<InfiniteScrollBattleCharaDetailListItemBase>();

	public InfiniteScrollBattleCharaDetailList infiniteScrollCommonConnectSkillList { get { return this; } }
	public InfiniteScrollBattleCharaDetailList scrollList { get { return this; } }

	public void Initialize()
	{
		foreach (InfiniteScrollBattleCharaDetailListItemBase item in items)
		{
			Destroy(item.gameObject);
		}
		items.Clear();
	}

	public List<InfiniteScrollBattleCharaDetailListItemBase> GetItems()
	{
		return items;
	}

	// values[0]: the unit whose connect skills are listed.
	public void SetListData(object[] values)
	{
		Initialize();
		CharacterUnit unit = values.Length != 0 ? values[0] as CharacterUnit : null;
		if (!unit)
			return;
		foreach (ConnectBuff cb in unit.connectBuff)
		{
			InfiniteScrollBattleCharaDetailListItemBase item = itemPrefab.Instantiate<InfiniteScrollBattleCharaDetailListItemBase>(grid.transform);
			item.SetConnect(cb);
			items.Add(item);
		}
		grid.Reposition();
	}
}
