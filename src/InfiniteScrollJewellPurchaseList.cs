/*
 * Builds and recycles the rows of a scrolling shop list of purchasable products. Either Initialize
 * overload walks the ordered product id list from ed.nm and matches each id against lookups keyed
 * by platform product id. Each match is wrapped in a Jewel, and the id-list position of the first
 * rookie-flagged product is recorded. Rows are instantiated only for the first table.viewCount
 * matches. Each frame, Update calls UpdateList, which creates any row in the visible window whose
 * listNo no existing child item has, then defers to the base class. SetItem positions a new row
 * from headPadiding, cellHeight, cellPadiding and the accumulated totalPadiding, then hands it its
 * Jewel.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;
using Net;

public class InfiniteScrollJewellPurchaseList : InfiniteScrollBase {

	/// <summary>
	/// Matched products in id-list order; UpdateList indexes it by row position, and its Count
	/// becomes max once Initialize finishes.
	/// </summary>
	public List<InfiniteScrollJewellPurchaseListItem.Jewel> jewels;
	/// <summary>
	/// Id-list index (the same numbering as Jewel.listNo) of the first product with a nonzero
	/// rookie_flag, or -1 while none has been found.
	/// </summary>
	public int isRookieIdx = -1;

	/// <summary>
	/// Joins store products with open master products; only ids present in both lookups become
	/// rows.
	/// </summary>
	public void Initialize(List<IAPProduct> _IAPProductList,bool _isSceneBattle = false)
	{
		// Without a row prefab there is nothing to instantiate, so the call returns before
		// touching the existing rows.
		if (!listItemPrefab)  {
			return;
		}
		isRookieIdx = -1;
		SetUniversalClippingPanelMode (UniversalClippingPanel.Mode.Base);
		ResetListItems(false);

		List<string> itemCodeList = ed.nm.GetProductIdList();
		Dictionary<string,ProductData> productDataList = new Dictionary<string, ProductData>();
		Dictionary<string,IAPProduct> iapProduct = new Dictionary<string,IAPProduct>();
		// Repeated store product ids keep their first entry, so Add never meets a duplicate key.
		foreach (IAPProduct product in _IAPProductList ) 
		{
			if(iapProduct.ContainsKey(product.productId))
				continue;
			iapProduct.Add(product.productId,product);
		}
		// Master products that IsOpenProductItem rejects for this scene are dropped; among
		// repeated platform_product_id values the first open one is kept.
		foreach (ProductData product in ed.nm.GetProductDataList()) 
		{
			if(!ed.nm.IsOpenProductItem((ushort)product.product_id,_isSceneBattle))
				continue;
			if(productDataList.ContainsKey(product.platform_product_id))
				continue;
			productDataList.Add(product.platform_product_id,product);
		}

		// max briefly holds the id-list length to bound the loop; it is replaced by the row count
		// once the loop ends.
		max = itemCodeList.Count;
		// Reserves 80 units above the first row when any rookie product is on offer; headPadiding
		// is only ever raised here.
		if (ed.getProductRookieCount > 0)
		{
			headPadiding = 80f;
		}
		jewels = new List<InfiniteScrollJewellPurchaseListItem.Jewel>();
		// i walks the id list and becomes the Jewel's listNo and menuId, while j counts rows
		// actually created. For example, with viewCount 5 and ids 0 and 2 unmatched, rows 0 to 4
		// show ids 1, 3, 4, 5 and 6.
		for (int i = 0, j = 0 ; i < max; ++i) 
		{
			if(!productDataList.ContainsKey(itemCodeList[i])) 
				continue;
			if(!iapProduct.ContainsKey(itemCodeList[i]))
				continue;

			ProductData storePD = productDataList[itemCodeList[i]];
			IAPProduct masterPD = iapProduct[itemCodeList[i]];
			var jewel = new InfiniteScrollJewellPurchaseListItem.Jewel(i,i,storePD,masterPD);
			jewels.Add(jewel);

			if (isRookieIdx < 0 && storePD.rookie_flag != 0)
			{
				isRookieIdx = i;
			}

			// Only the first viewCount matches get a GameObject now; UpdateList creates the rest
			// as they scroll into view.
			if(j < table.viewCount)
			{
				SetItem(jewel,j,isRookieIdx);
				j++;
			}
		}
		// From here on max is the number of rows, the upper bound used by Update and UpdateList.
		max = jewels.Count;
		SetItemSizeParameterProductShop(max);
	}

	/// <summary>
	/// Variant fed only master data; each Jewel builds its own IAPProduct. This overload does not
	/// skip repeated platform_product_id values before Add, so a repeated open one makes
	/// Dictionary.Add throw ArgumentException.
	/// </summary>
	public void Initialize(List<ProductData> _productDataList,bool _isSceneBattle = false)
	{
		if (!listItemPrefab)  {
			return;
		}
		SetUniversalClippingPanelMode (UniversalClippingPanel.Mode.Base);
		ResetListItems(false);
		
		List<string> itemCodeList = ed.nm.GetProductIdList();
		Dictionary<string,ProductData> productDataList = new Dictionary<string, ProductData>();
		foreach (ProductData product in _productDataList ) 
		{
			if(!ed.nm.IsOpenProductItem((ushort)product.product_id,_isSceneBattle))
				continue;
			productDataList.Add(product.platform_product_id,product);
		}
		
		max = itemCodeList.Count;
		if(ed.getProductRookieCount > 0)
		{
			headPadiding = 80f;
		}
		jewels = new List<InfiniteScrollJewellPurchaseListItem.Jewel>();
		for (int i = 0, j = 0 ; i < max; ++i) 
		{
			if(!productDataList.ContainsKey(itemCodeList[i])) 
				continue;

			ProductData masterPD = productDataList[itemCodeList[i]];
			var jewel = new InfiniteScrollJewellPurchaseListItem.Jewel(i,i,masterPD);
			jewels.Add(jewel);

			if (isRookieIdx < 0 && masterPD.rookie_flag != 0)
			{
				isRookieIdx = i;
			}

			if(j < table.viewCount)
			{
				SetItem(jewel,j,isRookieIdx);
				j++;
			}
		}

		max = jewels.Count;
		SetItemSizeParameterProductShop(max);
	}
	
	/// <summary>
	/// The visibility pass is skipped until Initialize has produced at least one row.
	/// </summary>
	public override void Update()
	{
		base.Update();
		if (max < 1) {
			return;
		}
		UpdateList();
	}
	
	/// <summary>
	/// Rebuilds the whole list from ed.nm.storeProductList.
	/// </summary>
	public void UpdateItems(bool _isSceneBattle = false)
	{
		Initialize(ed.nm.storeProductList,_isSceneBattle);
	}
	/// <summary>
	/// Works only when the scroll index changes. It checks from one row above idPos through
	/// idPos+viewCount-1, clamped to 0..max-1, and creates each row no child item already carries
	/// as listNo. For example, idPos 4 with viewCount 5 checks rows 3 to 8.
	/// </summary>
	public override void UpdateList() {
		int idPos = GetIdPos(false);
		if (beforeIdPos == idPos) {
			return;
		}
		beforeIdPos = idPos;
		
		var transForms = table.GetComponentsInChildren<InfiniteScrollJewellPurchaseListItem>();
		// The window is capped at the number of item components already under the table; with
		// none, only the row above idPos is checked.
		int viewCount = table.viewCount < transForms.Length ? table.viewCount : transForms.Length;
		for (int i = idPos - 1; i < idPos+viewCount; ++i) 
		{
			if (i < 0) continue;
			if (i > max-1) continue;
			
			var jewel = jewels[i];
			bool addFlag = false;
			// A linear scan of the children for each index; existing rows are left where they are
			// and only missing ones are added.
			foreach (var trans in transForms) {
				if (trans.listNo == i) {
					addFlag = true;
				}
			}
			if(addFlag)
				continue;
			SetItem(jewel,i,isRookieIdx);
		}
		base.UpdateList();
	}
	
	void SetData(InfiniteScrollJewellPurchaseListItem _jewellPurchaseListItem, int _rookieProductCount)
	{
		_jewellPurchaseListItem.item.SetData(_jewellPurchaseListItem.jewel,_rookieProductCount,-1);
	}
	
	/// <summary>
	/// Creates one row under the table, places it by list position and binds its Jewel.
	/// </summary>
	void SetItem(InfiniteScrollJewellPurchaseListItem.Jewel _jewel, int _listNo, int _isRookieIdx)
	{
		GameObject o = NGUITools.AddChild(table.gameObject, listItemPrefab);

		bool isRookie = ed.getProductRookieCount > 0;

		if(isRookie)
		{
			// Adds rookieItemPadding whenever the row placed at position getProductRookieCount
			// holds a product for which IsRookieProductRelease returns true; the sum accumulates
			// across SetItem calls.
			totalPadiding += (!ed.IsRookieProductRelease(_jewel.productMasterData) || _listNo != ed.getProductRookieCount)? 0: rookieItemPadding;
		}

		// y = -(headPadiding + totalPadiding) - listNo*(cellHeight+cellPadiding), with
		// totalPadiding ignored when cellPadiding is positive. For example, headPadiding 80,
		// totalPadiding 0, cellHeight 140, cellPadiding 0 and listNo 2 give y = -360.
		Vector3 v = new Vector3(0, -(headPadiding + (cellPadiding > 0 ? 0: totalPadiding) ) + _listNo * -(cellHeight+cellPadiding), 0);
		o.transform.localPosition = v;
		o.name = _listNo.ToString();
		
		var e = o.GetComponent<InfiniteScrollJewellPurchaseListItem>();
		// A prefab lacking the item component, or a missing Jewel, gets the new object destroyed
		// before any data is bound.
		if (e == null || _jewel == null) {
			DestroyObject(o);
			return;
		}
		// The row gets its position, parent, manager and owning list before SetData fills its
		// visible content.
		e.listNo = _listNo;
		e.jewel = _jewel;
		e.mParentTrans = table.transform;
		e.manager = gameObject;
		e.scrollList = this;
		e.UpdateTableItem();
		e.SetData(_jewel,ed.getProductRookieCount,_isRookieIdx);
	}
}
