/*
 * Row for InfScrlTCharaWithStageList. It clones a TCharaListItem into itself on Awake, shows the
 * bound character's unit and validTokkou, and on click plays the select sound and opens that
 * character's stage view.
 */
using UnityEngine;

/// <summary>
/// 無限スクロールリスト
/// キャラ一覧アイテム表示リスト
/// </summary>
public class InfScrlTCharaWithStageListItem : InfScrlTCharaListItemBase {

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
            // The cast relies on the list having bound TCharaWithStageListItemData through
            // CastData or CreateItemDatas.
            TCharaWithStageListItemData item = this.itemData as TCharaWithStageListItemData;
            this.listItem.SetItem(item.tokkouChara.unit, item.tokkouChara.validTokkou);
        }
    }

    /// <summary>
    /// リスト内アイテムのクリックイベント
    /// </summary>
    public void OnClickItem() {
        if(this.itemData != null) {
            // The sound plays at the volume read from ExternalData.getSEVolume before the stage
            // view opens.
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
            TCharaWithStageListItemData item = this.itemData as TCharaWithStageListItemData;
            this.cm.OpenTokkouCharaStage(item.tokkouChara);
        }
    }

    [System.Serializable]
    public class TCharaWithStageListItemData : InfScrlTCharaListItemBase.TCharaListItemDataBase {
        public TCharaWithStageListItemData(int listNo, ExternalData.TokkouCharaWithStage _tokkouChara) : base(listNo) {
            this.tokkouChara = _tokkouChara;
        }

        /** 特効キャラクター情報 */
        public ExternalData.TokkouCharaWithStage tokkouChara;
    }
}
