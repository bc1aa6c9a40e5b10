/*
 * Builds the shop product list for a scrolling table from shop rows. Each row is wrapped in a
 * Product, and rows that grant type 1 can be filtered by attribute. Sale rows are merged with
 * their parent rows, and the rows they replace are dropped. Item objects are created only for the
 * rows the table can show at once. Update calls UpdateList every frame while max is positive, and
 * UpdateList creates any missing items around the current scroll position. UpdateListItem fetches
 * the rows for a shop type and runs Initialize again.
 */
using UnityEngine;
using System.Collections.Generic;

public class InfiniteScrollNekobaaList : InfiniteScrollBase 
{
	public List<InfiniteScrollNekobaaListItem.Product> products{ get; private set; }

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="itemList">アイテム一覧</param>
	/// <param name="isEnabledAttributes">有効属性</param>
	public void Initialize(List<JewelShopListData> itemList, bool[] isEnabledAttributes = null)
	{
		// On an empty list the method returns before products and max are reassigned, so this
		// method leaves them as they were.
		ResetListItems(false);

		if( itemList.Count < 1 )
		{
			return;
		}
		products = new List<InfiniteScrollNekobaaListItem.Product>();
		for( int i = 0; i < itemList.Count; i++ )
		{
			var product = new InfiniteScrollNekobaaListItem.Product( i, itemList[i] );

			//フィルターをかける場合
			if(1== product.getItemData.type && isEnabledAttributes != null)
			{
				// Only rows of reward type 1 are filtered, by the first chara_id's unit. attr is
				// 1-based, so attr 1 reads isEnabledAttributes[0].
				var unit = ed.GetUnit(product.getItemData.chara_id[0]);
				if(isEnabledAttributes[unit.attr-1]) products.Add(product);
			}
			else
			{
				products.Add(product);
			}
		}

		// A sale row takes the cost package of every row whose shopId equals its saleParentId, and
		// those parent rows are marked for removal. For example, a parent with shopId 10 at listNo
		// 0 and an on-sale row with saleParentId 10 leave only the sale row, now carrying the
		// parent's price. A row that has a parent but is not on sale removes itself instead.
		List<int> deleteValues = new List<int>();
		for( int i = 0; i < products.Count; i++)
		{
			if( products[i].isSale )
			{
				for( int j = 0; j < products.Count; j++)
				{
					if( products[j].shopId == products[i].saleParentId )
					{
						products[i].consumeItemData = products[j].consumeItemData;
						deleteValues.Add(products[j].listNo);
					}
				}
			}
			else
			{
				//元気、くりクリは本体で抹消
				if (products[i].saleParentId != 0)
				{
					deleteValues.Add(products[i].listNo);
				}
			}
		}

		// Removal goes by listNo, the row's original index, because positions shift as rows are
		// removed. The break stops after the first match, so a listNo queued twice removes nothing
		// extra.
		foreach(int listNo in deleteValues)
		{
			for( int i = products.Count - 1; i >= 0; i--)
			{
				if ( products[i].listNo == listNo)
				{
					products.Remove(products[i]);
					break;
				}
			}
		}

		for (int i = 0; i < products.Count; i++)
		{
			if (i >= products.Count)
			{
				break;
			}

			// Only the first viewCount rows get objects here. SetItem receives the position i,
			// which after removals can differ from the product's own listNo.
			if (i < table.viewCount)
			{
				SetItem(i, products[i]);
			}
		}
		// max is the count after filtering and merging, and it bounds both Update and UpdateList.
		max = products.Count;

		SetItemSizeParameter(products.Count);
	}

	/// <summary>
	/// Update
	/// </summary>
	public override void Update()
	{
		base.Update();

		if( max < 1 )
		{
			return;
		}

		UpdateList();
	}

	/// <summary>
	/// アイテム作成かつ管理
	/// </summary>
	public override void UpdateList()
	{
		// The rest of the method runs only when GetIdPos returns a value different from the one
		// stored in beforeIdPos.
		int idPos = GetIdPos(false);
		// 以前の位置と同じなら処理しない。
		if (beforeIdPos == idPos) return;
		
		beforeIdPos = idPos;
		
		// Update時処理
		var items = table.GetComponentsInChildren<InfiniteScrollNekobaaListItem>();
		// itemLength is the smaller of viewCount and the number of existing items. The loop covers
		// positions idPos-1 to idPos+itemLength-1, clamped to 0..max-1. For example, idPos 5 and
		// itemLength 4 check positions 4 to 8.
		var itemLength = table.viewCount >= items.Length ? items.Length : table.viewCount;
		for (int i = idPos - 1; i < idPos + itemLength; i++)
		{
			if (i < 0)
			{
				continue;
			}

			if (i > max - 1)
			{
				continue;
			}

			// A position is skipped when any existing item already has that listNo. Otherwise a
			// new item is created for it.
			bool enabled = false;
			foreach( var v in items)
			{
				if (v.listNo == i)
				{
					enabled = true;
				}
			}

			if (enabled)
			{
				continue;
			}

			if (i < products.Count)
			{
				SetItem(i, products[i]);
			}
		}

		base.UpdateList();
	}

	/// <summary>
	/// 生成したアイテムを子オブジェクトに指定
	/// </summary>
	void SetItem(int listNo, InfiniteScrollNekobaaListItem.Product product)
	{
		if (listItemPrefab == null)
		{
			return;
		}

		// アイテム生成
		GameObject item = NGUITools.AddChild(table.gameObject, listItemPrefab);
		// Rows stack downward. For example, listNo 3 with cellHeight 100 and cellPadiding 10 gives
		// y = -330.
		Vector3 pos = new Vector3(0, listNo * -(cellHeight + cellPadiding), 0);
		item.transform.localPosition = pos;
		item.name = listNo.ToString();
		
		// アイテムにスクリプトをアタッチ
		InfiniteScrollNekobaaListItem itemScript = item.GetComponent<InfiniteScrollNekobaaListItem>();
		// The new object is destroyed if the prefab has no item script or no product was given.
		if ( itemScript == null || product == null )
		{
			Object.DestroyObject(item);
			return;
		}

		itemScript.listNo = listNo;
		itemScript.product = product;
		itemScript.mParentTrans = table.transform;
		itemScript.manager = this.gameObject;
		itemScript.scrollList = this;
		
		// 初期設定
		itemScript.UpdateTableItem();
		itemScript.SetData(product);
	}

	/// <summary>
	/// 商品データの再作成
	/// </summary>
	/// <param name="shopType">喫茶かりん『0』、限定喫茶かりん『0以外』</param>
	/// <param name="limitedGemId">限定喫茶かりんの場合ID</param>
	/// <param name="isEnabledAttributes">有効属性リスト</param>
	/// <returns>データがあればTrue、なければFalse</returns>
	public bool UpdateListItem(uint shopType, uint limitedGemId, bool[] isEnabledAttributes = null)
	{
		// Per the summary, shopType 0 is the normal shop and any other value the limited one. An
		// empty result returns false without touching the current list.
		List<JewelShopListData> items = mpb.nm.GetNekobaaProductList(shopType, limitedGemId);
		if ( items.Count == 0 )
		{
			return false;
		}

		Initialize(items, isEnabledAttributes);
		return true;
	}
}
