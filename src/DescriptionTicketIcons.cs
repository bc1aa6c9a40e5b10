/*
 * Lays out gacha ticket icons in a grid from a list of id strings. It follows the same steps as
 * the limited-gem grid, but uses the GashaTicket item type.
 */
using System.Collections.Generic;
using UnityEngine;

public class DescriptionTicketIcons : LanguageUtil
{
	public GameObject presentItemIconPrefab;		// アイテムアイコンプレハブ
	public Transform presentItemIconParent;			// アイテムアイコンの親
    public UIGrid presentItemIconGrid;

	private List<PresentIconBase> presentItemIconBaseList;	// アイコンスクリプト

    public void SetTicketIcons (List<string> _ticketIdList) {

        // リストが空なら新規作成
        if( this.presentItemIconBaseList == null){
            // Created on first use and kept afterwards, so repeated calls add more icons and list
            // entries.
            this.presentItemIconBaseList = new List<PresentIconBase>();
        }
        foreach(string idString in _ticketIdList){
            // アイコン生成
            PresentIconBase presentItemIconBase = ResourceManager.CreateObject<PresentIconBase> (presentItemIconPrefab, presentItemIconParent);
            uint id = 0;
            // Entries that fail to parse still leave their icon object under the parent, but that
            // icon is neither filled nor tracked.
            if( uint.TryParse(idString, out id) ) {
                // アイテム情報更新
                presentItemIconBase.EditItemData (GameConfig.PresentItemType.GashaTicket, id, 0);
                this.presentItemIconBaseList.Add( presentItemIconBase );    
            }

        }

        // アイコン配置
        presentItemIconGrid.transform.localScale = _ticketIdList.Count >= PaymentItemDialog.DIALOG_ITEM_ICON_MAX ? PaymentItemDialog.DIALOG_ITEM_ICON_MAX_SCALE : Vector3.one;
        presentItemIconGrid.cellWidth  = 130.0f;
        presentItemIconGrid.cellHeight = 130.0f;
        // The grid starts a new row after maxPerLine cells.
        presentItemIconGrid.maxPerLine = PaymentItemDialog.DIALOG_ITEM_ICON_MAX;
        presentItemIconGrid.Reposition();
    }
}
