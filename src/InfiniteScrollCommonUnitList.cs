/*
 * Fills the common list with unit rows by pairing character records with owned units.
 * CreateItemDatas indexes the units by id and keeps each character record whose chara_id has a
 * matching unit; it also sets the warning label. CreateItem makes the pooled row objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// インフィニット汎用リストスクロール(SortedList方式)
/// </summary>
public class InfiniteScrollCommonUnitList : InfiniteScrollCommonListBase
{
    public UILabel warningLabel;

    /// <summary>
    /// 表示用マスターデータ作成
    /// </summary>
    /// <param name="values"></param>
    public override List<InfiniteScrollCommonListItemBase.CommonListItemDataBase> CreateItemDatas(params object[] values)
    {
        var units = values[0] as List<Unit>;
        Dictionary<uint, Unit> unitDictionary = new Dictionary<uint, Unit>();
        List<Net.CharaData> charas = null;

        if (units != null)
        {
            // Null units are skipped, and a later unit with the same id replaces an earlier one.
            foreach (var ownedUnit in units.Where((u) => u != null))
            {
                unitDictionary[ownedUnit.id] = ownedUnit;
            }
        }

        // The character list is optional; when it is missing or is not a List<Net.CharaData>, an
        // empty list is used and no rows are produced.
        if (values.Length > 1)
        {
            charas = values[1] as List<Net.CharaData>;
        }

        if (charas == null)
        {
            charas = new List<Net.CharaData>();
        }

        var result = new List<InfiniteScrollCommonListItemBase.CommonListItemDataBase>();
        Unit unit;
        Net.CharaData charaData;

        for (int listNo = 0; listNo < charas.Count; listNo++)
        {
            charaData = charas[listNo];

            // listNo stays the index into charas, so skipped records leave gaps: records with ids
            // 5, 0 and 7, where only unit 7 is owned, give one row with listNo 2.
            if (charaData.chara_id == 0 || !unitDictionary.TryGetValue(charaData.chara_id, out unit))
            {
                continue;
            }

            var itemData = new InfiniteScrollCommonUnitListItem.CommonUnitListItemData(listNo, unit, charaData);

            result.Add(itemData);
        }

        // The warning text appears only when no record matched a unit.
        warningLabel.text = result.Count > 0 ? string.Empty : ed.GetLanguageData("common_name_729");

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
        child.SetActive(false);

        var item = child.GetComponent<InfiniteScrollCommonUnitListItem>();
        if (item == null)
        {
            UnityEngine.Object.DestroyObject(child);
            return null;
        }

        return item;
    }
}
