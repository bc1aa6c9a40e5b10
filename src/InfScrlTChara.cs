/*
 * Drives a vertically scrolling character list that reuses a small pool of row objects.
 * InfScrlTChara passes its Initialize arguments to a list derived from InfScrlTCharaListBase. The
 * derived CastData fills itemDatas and max, and CreateItem builds at most table.viewCount pooled
 * rows. Each frame, UpdateList binds rows to whichever data indices have come into view. Rows
 * switch themselves off when they scroll out of range, and UpdateList switches them back on.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class InfScrlTChara : MonoBehaviour {

    /** スクロールリスト */
    public InfScrlTCharaListBase scrollList;

    /// <summary>
    /// 外部データ管理マネージャーインスタンス取得
    /// </summary>
    private ExternalData ed {
        get { return SingleObject<ExternalData>.instance; }
    }

    /// <summary>
    /// リスト初期化
    /// </summary>
    /// <param name="data">キャラ情報</param>
    public void Initialize(params object[] data) {
        this.scrollList.Initialize(data);
    }
}

/// <summary>
/// 無限スクロールリスト
/// キャラ、化身一覧表示基底リスト
/// </summary>
public abstract class InfScrlTCharaListBase : InfiniteScrollBase {

    /** スクロールバー配置X位置 */
    public float scrollBarPositionX;
    /** スクロールバーサイズX位置 */
    public float scrollBarScaleX;

    /// <summary>
    /// Pool of row objects, at most table.viewCount long, reused for different data indices as the
    /// list scrolls. It stays null until CastData succeeds in Initialize.
    /// </summary>
    protected List<InfScrlTCharaListItemBase> items = null;
    /// <summary>
    /// One entry per data row, filled by the derived CastData. UpdateList reads entry i and
    /// compares its listNo with each pooled row's listNo to find rows already bound.
    /// </summary>
    protected List<InfScrlTCharaListItemBase.TCharaListItemDataBase> itemDatas = null;

    /// <summary>
    /// 渡されたデータをキャストする
    /// </summary>
    /// <param name="data">キャストするデータ</param>
    /// <returns>キャスト成功の可否</returns>
    public abstract bool CastData(params object[] data);

    /// <summary>
    /// item情報を作成します.
    /// </summary>
    /// <returns>The item datas.</returns>
    public abstract List<InfScrlTCharaListItemBase.TCharaListItemDataBase> CreateItemDatas(params object[] values);

    /// <summary>
    /// キャラ・化身一覧アイテム生成処理
    /// </summary>
    /// <param name="listNo">アイテム番号</param>
    /// <returns>キャラ・化身一覧アイテム</returns>
    protected abstract InfScrlTCharaListItemBase CreateItem(int listNo);

    /// <summary>
    /// リスト初期化
    /// </summary>
    /// <param name="data">キャラ情報</param>
    public void Initialize(params object[] data) {
        // Rows are reset and the table rewound before the cast, so this happens even when CastData
        // then fails. A UnityException anywhere in setup is caught and ignored, leaving the list
        // as far as it got.
        try {
            this.ResetListItems(false);
            table.MovePosition(0);

            if(!CastData(data)) {
                return;
            }

            this.items = new List<InfScrlTCharaListItemBase>();

            // Only as many rows as fit the view are created; for example, max 40 with viewCount 6
            // gives 6 rows. A null from CreateItem leaves the pool one shorter.
            for(int i = 0; i < this.max; i++) {
                if(i >= this.table.viewCount)
                    break;
                InfScrlTCharaListItemBase item = this.CreateItem(i);
                if(item != null) {
                    this.items.Add(item);
                }
            }
            this.UpdateList();
            table.mDeltaScrollY = 0f;
            this.SetItemSizeParameter(this.max);

        } catch(UnityException) {
        }
    }

    /// <summary>
    /// Raises the update event.
    /// </summary>
    public override void Update() {
        base.Update();

        // base.Update always runs first, but with no data rows there is nothing to bind, so
        // UpdateList is skipped.
        if(this.max < 1) {
            return;
        }

        this.UpdateList();
    }

    /// <summary>
    /// キャラ一覧アイテムのデータを書き換えてアイテムも書き換える.
    /// </summary>
    /// <param name="listNo">アイテム番号</param>
    /// <param name="itemData">キャラ情報</param>
    private void SetItem(int listNo, InfScrlTCharaListItemBase.TCharaListItemDataBase itemData) {
        if(itemData == null) {
            return;
        }

        // The row to reuse comes from NTMath.RotateClamp over 0..viewCount-1, so one pooled row
        // serves several data indices. Its local y is listNo times the negative row pitch:
        // cellHeight 100 and padding 10 put listNo 3 at y = -330.
        int itemNo = NTMath.RotateClamp(listNo, 0, table.viewCount - 1);
        InfScrlTCharaListItemBase item = this.items[itemNo];

        Vector3 vec = new Vector3(0f, listNo * -(this.cellHeight + this.cellPadiding), 0f);
        item.gameObject.transform.localPosition = vec;
        item.gameObject.name = listNo.ToString();
        item.listNo = listNo;
        item.itemData = itemData;
        item.mParentTrans = table.transform;
        item.manager = this.gameObject;
        item.scrollList = this;
        item.SetItem();

        // Activated after binding because rows deactivate themselves when they leave the visible
        // band.
        item.gameObject.SetActive(true);
        item.uiButtonScale.Reset();
    }

    /// <summary>
    /// 表示中のindexを更新
    /// </summary>
    public override void UpdateList() {

        // GetIdPos gives the first index to bind. When it equals the last processed value, the
        // whole pass is skipped, including base.UpdateList.
        int pos = GetIdPos();
        if(this.beforeIdPos == pos) {
            return;
        }
        beforeIdPos = pos;

        // The window is the smaller of viewCount and the pool size. Indices outside 0..max-1 are
        // skipped, such as pos -1 at the top or indices past the last row.
        int updateLen = (this.table.viewCount >= this.items.Count) ? this.items.Count : this.table.viewCount;

        for(int i = pos; i < pos + updateLen; i++) {

            if(i < 0) {
                continue;
            }

            if(i >= max) {
                continue;
            }

            InfScrlTCharaListItemBase.TCharaListItemDataBase itemData = itemDatas[i];

            bool isCreate = false;
            InfScrlTCharaListItemBase item = null;
            // A row already carrying this listNo is only reactivated; only unbound indices go
            // through SetItem, which takes over a pooled row.
            foreach(InfScrlTCharaListItemBase tempItem in items) {
                if(tempItem.listNo == itemData.listNo) {
                    item = tempItem;
                    isCreate = true;
                    break;
                }
            }
            if(isCreate) {
                if(!item.gameObject.activeSelf) {
                    item.gameObject.SetActive(true);
                }
                continue;
            }
            this.SetItem(i, itemData);
        }

        base.UpdateList();
    }

    public override void CreateScrollBar() {
        // The base call creates scrollBarObj; only its x position and x scale are then replaced
        // with the inspector values.
        base.CreateScrollBar();
        if(this.scrollBarObj == null) {
            return;
        }

        Vector3 vec = this.scrollBarObj.transform.localPosition;
        Vector3 scale = this.scrollBarObj.transform.localScale;
        vec.x = this.scrollBarPositionX;
        scale.x = this.scrollBarScaleX;
        this.scrollBarObj.transform.localPosition = vec;
        this.scrollBarObj.transform.localScale = scale;
    }

    /// <summary>
    /// スクロールに必要な情報をセットする
    /// </summary>
    public void SetScrollInfo() {
        // One padding sits above every row plus one below the last: cellHeight 100, padding 10 and
        // max 5 give 500 + 60 = 560.
        this.totalHeight = this.cellHeight * max + this.cellPadiding * (max + 1);
        BoxCollider col = table.GetComponent<Collider>() as BoxCollider;
        col.size = new Vector3(cellWidth, totalHeight, 1f);
        // The center puts the collider's top at the first row's top. With totalHeight 560 and
        // cellHeight 100 the center is -230, so the box spans -510 to 50.
        col.center = new Vector3(0f, totalHeight * -0.5f + cellHeight * 0.5f, 0f);

        table.totalHeight = this.totalHeight + offsetHeight;
        this.contentsHeight = cellHeight + cellPadiding;

        // offsetHeight is included, so the scroll bar appears only when the padded content is
        // taller than the panel, and it is then re-initialised with its knob reset.
        if(table.totalHeight <= Panel.height) {
            if(this.ScrollBarClass != null) {
                this.ScrollBarClass.gameObject.SetActive(false);
            }
        } else {
            if(this.ScrollBarClass != null) {
                this.ScrollBarClass.gameObject.SetActive(true);
                this.state = PageMenuSlideIn.State.Start;
                this.ScrollBarClass.Initalize(table, Panel.height);
                this.ScrollBarClass.NobPosReset();
            }
        }
    }

    /// <summary>
    /// アイテムの触り判定のオンオフ
    /// </summary>
    /// <param name="isActive">判定フラグ</param>
    public void SetItemsCollider(bool isActive) {
        // items is only assigned once CastData succeeds in Initialize, so this needs a successful
        // Initialize first.
        foreach(InfScrlTCharaListItemBase item in this.items) {
            item.SetItemsCollider(isActive);
        }
    }
}
