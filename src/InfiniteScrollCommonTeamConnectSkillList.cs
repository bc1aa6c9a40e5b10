/*
 * Fills the common list with connect skill rows. CreateItemDatas turns a list of ItemValue entries
 * into one row data per entry, numbered by position, and sets the warning label. CreateItem makes
 * the row objects that the base list pools.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// インフィニット汎用リストスクロール(SortedList方式)
/// </summary>
public class InfiniteScrollCommonTeamConnectSkillList : InfiniteScrollCommonListBase
{
    public UILabel warningLabel;

    /// <summary>
    /// 表示用マスターデータ作成
    /// </summary>
    /// <param name="values"></param>
    public override List<InfiniteScrollCommonListItemBase.CommonListItemDataBase> CreateItemDatas(params object[] values)
    {
        // values[0] must be a List<ItemValue>; any other type leaves list null, and reading Count
        // then throws.
        var list = values[0] as List<ItemValue>;

        var result = new List<InfiniteScrollCommonListItemBase.CommonListItemDataBase>();

        for (int i = 0, max = list.Count; i < max; i++)
        {
            ItemValue param = list[i];
            var itemData = new InfiniteScrollCommonTeamConnectSkillListItem.CommonTeamConnectSkillListItemData(i, param.connectSkillNo, param.connectSkillId, param.unitIndices, param.units, param.charas);
            result.Add(itemData);
        }

        // The warning text is shown only when there are no rows and is cleared otherwise.
        warningLabel.text = result.Count > 0 ? string.Empty : ed.GetLanguageData("common_name_728");

        return result;
    }

    /// <summary>
    /// アイテム作成
    /// </summary>
    /// <returns></returns>
    protected override InfiniteScrollCommonListItemBase CreateItem(int listNo)
    {
        GameObject child = NGUITools.AddChild(table.gameObject, this.listItemPrefab);
        Vector3 pos = new Vector3(0, listNo * -(cellHeight + cellPadiding), 0);
        child.transform.localPosition = pos;
        child.name = listNo.ToString();
        // Rows start inactive; the base list activates them when it binds data.
        child.SetActive(false);

        var item = child.GetComponent<InfiniteScrollCommonTeamConnectSkillListItem>();
        // A prefab without the row component is destroyed and returned as null, and the base list
        // leaves it out of its pool.
        if (item == null)
        {
            UnityEngine.Object.DestroyObject(child);
            return null;
        }
        return item;
    }

    public class ItemValue
    {
        public int connectSkillNo;
        public uint connectSkillId;
        public List<int> unitIndices;
        public List<Unit> units;
        public List<Net.CharaData> charas;
    }
}
