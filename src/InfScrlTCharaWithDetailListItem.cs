/*
 * Row for InfScrlTCharaWithDetailList. It clones a TCharaListItem into itself on Awake, shows the
 * bound TokkouInfoWithDate, and on click plays the select sound and opens the character detail.
 */
using UnityEngine;

/// <summary>
/// 無限スクロールリスト
/// 特効キャラ一覧アイテム表示リスト
/// </summary>
public class InfScrlTCharaWithDetailListItem : InfScrlTCharaListItemBase {

    /// <summary>
    /// Awake this instance.
    /// </summary>
    public override void Awake() {
        base.Awake();

        this.listItem = GameObjectExtension.Instantiate<TCharaListItem>(this.listItemPrefab, this.transform);
    }

    /// <summary>
    /// アイテムデータをセット
    /// </summary>
    public override void SetItem() {
        if(this.itemData != null) {
            // itemData is expected to be TCharaWithDetailListItemData as built by the list's
            // CastData; the tokkou type shown is the one from param.GetValidTokkouType().
            TCharaWithDetailListItemData item = this.itemData as TCharaWithDetailListItemData;
            this.listItem.SetItem(item.tokkouInfo.unit, item.tokkouInfo.param.GetValidTokkouType());
        }
    }

    /// <summary>
    /// リスト内アイテムのクリックイベント
    /// </summary>
    public void OnClickItem() {
        if(this.itemData != null) {
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
            TCharaWithDetailListItemData item = this.itemData as TCharaWithDetailListItemData;
            // The detail view receives the row's listNo along with the info.
            this.cm.OpenTokkouCharaDetail(item.tokkouInfo, item.listNo);
        }
    }

    [System.Serializable]
    public class TCharaWithDetailListItemData : InfScrlTCharaListItemBase.TCharaListItemDataBase {
        public TCharaWithDetailListItemData(int listNo, ExternalData.TokkouInfoWithDate _tokkouInfo) : base(listNo) {
            this.tokkouInfo = _tokkouInfo;
        }

        /** 特効キャラクター情報 */
        public ExternalData.TokkouInfoWithDate tokkouInfo;
    }
}
