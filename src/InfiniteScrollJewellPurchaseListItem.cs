/*
 * Wraps one shop row. On Awake it instantiates the content prefab as a child at unit scale and at
 * the origin, and keeps its JewellPurchaseListItem. SetData forwards a Jewel to that content. The
 * nested Jewel pairs master ProductData with a store-side IAPProduct and carries the row's id-list
 * position.
 */
using UnityEngine;
using Prime31;
using Net;

public class InfiniteScrollJewellPurchaseListItem : InfiniteScrollItemBase {
	private Transform m_transform;
	public InfiniteScrollJewellPurchaseList scrollList;
	public GameObject prefab;
	public Jewel jewel;
	public JewellPurchaseListItem item;
	public const float LIST_ITEM_MARGIN = 140f;

	[System.Serializable]
	public class Jewel
	{
		public int listNo;
		public int menuId;
		public ProductData productMasterData;
		public IAPProduct product;

		public Jewel(int _listNo, int _menuId, ProductData _productMasterData, IAPProduct _product) {
			this.listNo = _listNo;
			this.menuId = _menuId;
			this.productMasterData = _productMasterData;
			this.product = _product;
		}
		/// <summary>
		/// With no store entry, an IAPProduct is built from the platform product id and a label
		/// made of a fixed prefix followed by the product's num.
		/// </summary>
		public Jewel(int _listNo, int _menuId, ProductData _product) {
			this.listNo = _listNo;
			this.menuId = _menuId;
			this.productMasterData = _product;
			this.product = new IAPProduct(_product.platform_product_id,"仮想通貨　"+_product.num);
		}
	}

	public override void Awake () {
		base.Awake ();
		
		// 自身のTransform
		m_transform = transform;
		
		// 商品アイテム
		GameObject itemObj = (GameObject)Instantiate (prefab);
		Transform itemTrans = itemObj.transform;
		itemTrans.parent = m_transform;
		itemTrans.localScale = Vector3.one;
		itemTrans.localPosition = Vector3.zero;

		item = itemObj.GetComponent<JewellPurchaseListItem>();
	}
	
	public void SetData(Jewel _jewel, int _productRookieCount, int _isRookieIdx)
	{
		item.SetData(_jewel,_productRookieCount,_isRookieIdx);
	}

	public override void Update() {
		base.Update ();
	}
}
