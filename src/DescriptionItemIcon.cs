/*
 * Shows one present item icon. SetItemData instantiates the icon prefab under its parent and fills
 * it with item type, id and count. GetUIWidget exposes the icon's sprite.
 */
using UnityEngine;

public class DescriptionItemIcon : LanguageUtil
{
	public GameObject presentItemIconPrefab;		// アイテムアイコンプレハブ
	public Transform presentItemIconParent;			// アイテムアイコンの親
    public UILabel presentItemIconLabel;

	private PresentIconBase presentItemIconBase;	// アイコンスクリプト

	/// <summary>
	/// アイコン生成
	/// </summary>
	/// <param name="_itemType">アイテムタイプ</param>
	/// <param name="_itemId">ID</param>
	/// <param name="_num">個数</param>
	public void SetItemData (GameConfig.PresentItemType _itemType, uint _itemId, uint _num) {

		// アイコン生成
		presentItemIconBase = ResourceManager.CreateObject<PresentIconBase> (presentItemIconPrefab, presentItemIconParent);

		// アイテム情報更新
		presentItemIconBase.EditItemData (_itemType, _itemId, _num);
    }
    
	/// <summary>
	/// Returns null before SetItemData; after repeated calls it returns the sprite of the last icon
	/// created.
	/// </summary>
	public UIWidget GetUIWidget() {
		if( this.presentItemIconBase == null ){
			return null;
		}
		else{
			return this.presentItemIconBase.ItemSprite;
		}
	}
	
}
