/*
 * Drives a virtual scrolling list that holds data for every row but only as many row objects as
 * the table shows at once. Initialize asks the subclass for the row data, destroys any previous
 * row objects and creates up to viewCount new ones through CreateItem. Each frame Update calls
 * UpdateList, which does nothing until the index from GetIdPos changes. It then walks the visible
 * index range. For each index it either reactivates the row object already holding that data or
 * rebinds a pooled row object through SetItem.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// インフィニット汎用リストスクロールベース(SortedList方式)
/// </summary>
public abstract class InfiniteScrollCommonListBase : InfiniteScrollBase
{
    /// <summary>
    /// スクロールバーの座標・配置関連のパラメータ測定用変数
    /// </summary>
    public float scrollBarPositionX;
    /// <summary>
    /// CreateScrollBar uses these two inspector values to replace the scroll bar's local x position
    /// and x scale.
    /// </summary>
    public float scrollBarScaleX;

    /// <summary>
    /// Pool of row objects, never more than table.viewCount, reused as the list scrolls.
    /// </summary>
    List<InfiniteScrollCommonListItemBase> items = null;
    /// <summary>
    /// Row data for the whole list; its count becomes max.
    /// </summary>
    List<InfiniteScrollCommonListItemBase.CommonListItemDataBase> itemDatas = null;

    /// <summary>
    /// 表示用マスターデータ作成
    /// </summary>
    /// <param name="values"></param>
    public abstract List<InfiniteScrollCommonListItemBase.CommonListItemDataBase> CreateItemDatas(params object[] values);

    /// <summary>
    /// アイテム作成
    /// </summary>
    /// <returns></returns>
    protected abstract InfiniteScrollCommonListItemBase CreateItem(int listNo);

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="values"></param>
    public void Initialize(params object[] values)
    {
        try
        {
            // すべてのアイテムをリストから外す(Active切り替えで表示/非表示をしているのでここでしか外す事はない)
            ResetListItems(false);
            table.MovePosition(0f);

            itemDatas = this.CreateItemDatas(values);

            max = itemDatas.Count;

            if (this.items != null)
            {
                foreach (var item in this.items)
                {
                    UnityEngine.GameObject.DestroyImmediate(item.gameObject);
                }
                this.items.Clear();
            }

            this.items = new List<InfiniteScrollCommonListItemBase>();

            // Only the first viewCount rows get objects: with 50 entries and a viewCount of 8, 8
            // row objects are created and reused. Null results from CreateItem are left out of the
            // pool.
            for (var i = 0; i < this.max; i++)
            {
                if (i >= this.table.viewCount)
                {
                    break;
                }
                var item = CreateItem(i);
                if (item != null)
                {
                    this.items.Add(item);
                }
            }

            UpdateList();

            //表示位置にもどす
            table.mDeltaScrollY = 0f;

            // アイテム数に合わせてスクロールバー表示に反映
            SetItemSizeParameter(max);
        }
        catch (UnityException)
        {
        }
    }

    /// <summary>
    /// 更新
    /// </summary>
    public override void Update()
    {
        base.Update();
        // An empty list skips UpdateList, so rows are refreshed only when there is data.
        if (this.max < 1)
        {
            return;
        }

        UpdateList();
    }

    /// <summary>
    /// リストに詰めていく
    /// </summary>
    /// <param name="listNo">リスト番号</param>
    /// <param name="itemData">アイテムのデータ</param>
    private void SetItem(int listNo, InfiniteScrollCommonListItemBase.CommonListItemDataBase itemData)
    {
        if (itemData == null)
        {
            return;
        }

        // Picks the pooled slot for this list index with NTMath.RotateClamp, bounded to 0 through
        // viewCount - 1.
        var viewNo = NTMath.RotateClamp(listNo, 0, this.table.viewCount - 1);

        var item = this.items[viewNo];
        // Each row sits one cell plus padding below the previous one; with cellHeight 100 and
        // cellPadiding 10, index 3 is placed at y = -330.
        Vector3 pos = new Vector3(0, listNo * -(cellHeight + cellPadiding), 0);
        item.gameObject.transform.localPosition = pos;
        item.gameObject.name = listNo.ToString();
        item.listNo = listNo;
        item.itemData = itemData;
        item.mParentTrans = this.table.transform;
        item.manager = this.gameObject;
        item.scrollList = this;
        item.SetItem();
        item.gameObject.SetActive(true);
    }

    /// <summary>
    /// リストを最新状態に更新する
    /// </summary>
    public override void UpdateList()
    {
        int pos = GetIdPos();

        // 中央に表示しているアイテム変わってなかったら更新処理飛ばす
        if (beforeIdPos == pos)
        {
            return;
        }

        beforeIdPos = pos;

        // The loop covers at most as many indices as there are pooled rows, starting at the
        // current position index.
        var itemCount = table.viewCount >= items.Count ? items.Count : table.viewCount;

        for (int i = pos, end = pos + itemCount; i < end; i++)
        {
            // Indices before the first row or past the last entry have no data and are skipped.
            if (i < 0)
            {
                continue;
            }

            if (i >= max)
            {
                continue;
            }

            //（SortedListなので）違うリストはいって存在してたら付け替える
            InfiniteScrollCommonListItemBase.CommonListItemDataBase itemData = this.itemDatas[i];
            bool isSearched = false;
            InfiniteScrollCommonListItemBase item = null ;
            // A row already bound to this data's listNo is reused as is and only reactivated if it
            // went off screen. Otherwise a pooled row is rebound through SetItem.
            foreach (var row in items)
            {
                if (row.listNo == itemData.listNo)
                {
                    item = row;
                    isSearched = true;
                    break ;
                }
            }

            if( isSearched )
            {
                if (!item.gameObject.activeSelf) { item.gameObject.SetActive(true); }
            }
            else
            {
                SetItem(i, itemData);
            }
        }

        base.UpdateList();
    }

    /// <summary>
    /// スクロールバー作成
    /// </summary>
    public override void CreateScrollBar()
    {
        base.CreateScrollBar();

        if (this.scrollBarObj == null)
        {
            return;
        }

        Vector3 scrollBarObjLocalPosition = this.scrollBarObj.transform.localPosition;
        Vector3 scrollBarObjLocalScale = this.scrollBarObj.transform.localScale;

        // Only x is replaced; y, z and the other scale axes set by the base scroll bar are kept.
        scrollBarObjLocalPosition.x = scrollBarPositionX;
        scrollBarObjLocalScale.x = scrollBarScaleX;

        this.scrollBarObj.transform.localPosition = scrollBarObjLocalPosition;
        this.scrollBarObj.transform.localScale = scrollBarObjLocalScale;
    }
}
