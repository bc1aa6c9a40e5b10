/*
 * Product turns one shop row into display data. It parses the reward and cost packages, picks the
 * reward item, and works out sale state, the price to show and the item's name. The item component
 * instantiates productPrefab under itself in Awake and keeps its NekobaaListItem. SetData forwards
 * a Product to that object, so it depends on Awake having run.
 */
using System;
using UnityEngine;

public class InfiniteScrollNekobaaListItem : InfiniteScrollItemBase
{
	[Serializable]
	public class Product
	{
		public int					listNo;
		public uint					shopId;
		public Net.ItemPackageData	getItemData;
		public Net.ItemPackageData	consumeItemData;
		public Net.ItemPackageData	consumeItemDataAtSale;
		public DateTime				releaseOpenTime;
		public DateTime				releaseEndTime;
		public DateTime				saleOpenTime;
		public DateTime				saleEndTime;
		public int					stockNumber;
		public int					stockNumberBySale;
		public uint					practicalNum;
		public string				itemName;
		public uint					saleParentId;
		public bool					isNew;
		public bool					isLimitedNumber;
		public bool					isSale;
		public bool					isLimitedTime;

		public Product( int _listNo, JewelShopListData shopItemData )
		{
			ExternalData _ed = ExternalData.instance;
			listNo = _listNo;
			// Both package strings are deserialized into arrays, and the cost side uses element 0.
			Net.ItemPackageData[] itemdataReturn = StringUtil.Deserialize<Net.ItemPackageData[]>( shopItemData.get_item_package, true );
			Net.ItemPackageData[] itemdataConsume = StringUtil.Deserialize<Net.ItemPackageData[]>( shopItemData.consume_item_package, true );
			isLimitedTime = (!(shopItemData.limited_time_flag == 0 ));
			shopId = shopItemData.jewel_shop_id;
			consumeItemData = itemdataConsume[0];
			// The reward is the first package with a nonzero pflag, falling back to index 0 when
			// none has one. For example, pflags [0,1,1] pick index 1.
			int getIndex = 0;
			for (int j = 0; j < itemdataReturn.Length; j++)
			{
				if (0 != itemdataReturn[j].pflag)
				{
					getIndex = j;
					break;
				}
			}
			getItemData = itemdataReturn[getIndex];
			releaseEndTime = shopItemData.ed_date;
			releaseOpenTime = shopItemData.op_date;
			isNew = SingleObject<NetworkManager>.instance.IsNewNekobaaShopProduct(shopItemData);
			stockNumber = shopItemData.get_count;
			isLimitedNumber = (stockNumber > 0);
			// A sale row is on sale when get_count is zero or the player has no record under the
			// shopId string key. Otherwise the remaining count must be positive: a limit of 3 with
			// 3 bought gives 0, so it is not on sale. Rows without sale_flag get saleParentId 0
			// and keep isSale false.
			if (0 != shopItemData.sale_flag)
			{
				saleParentId = shopItemData.sale_parent_jewel_shop_id;
				stockNumberBySale = shopItemData.get_count;
				string shopIdKey = this.shopId.ToString();
				if (0 < stockNumberBySale && _ed.userInfo.playerData.u_jewel_shop.ContainsKey (shopIdKey))
				{
					isSale = stockNumberBySale - _ed.userInfo.playerData.u_jewel_shop[shopIdKey].get_count > 0;
				}
				else
				{
					isSale = true;
				}
			}
			else
			{
				saleParentId = 0;
			}
			// consumeItemDataAtSale is a new object with the type and num of this row's own cost.
			// The list's Initialize may later replace consumeItemData with the parent's cost,
			// while this copy keeps the sale price.
			if (isSale)
			{
				consumeItemDataAtSale = new Net.ItemPackageData ();
				consumeItemDataAtSale.type = itemdataConsume[0].type;
				consumeItemDataAtSale.num = itemdataConsume[0].num;
				saleOpenTime = releaseOpenTime;
				saleEndTime = releaseEndTime;
				practicalNum = consumeItemDataAtSale.num;
			}
			else
			{
				practicalNum = consumeItemData.num;
			}
			// Character rewards take their name from the unit of the first chara_id. Other types
			// are named by type and g_ticket_id.
			GameConfig.PresentItemType uip = (GameConfig.PresentItemType)getItemData.type;
			if ( uip == GameConfig.PresentItemType.Charactor )
			{
				Unit unit = _ed.GetUnit( getItemData.chara_id[0] );
				itemName = _ed.GetLanguageData( unit.langId );
			}
			else
			{
				itemName = _ed.GetItemLanguage( getItemData.type, getItemData.g_ticket_id );
			}
		}
	}
	Transform m_transform;
	public InfiniteScrollNekobaaList scrollList;	//リストの各商品の管理
	public GameObject productPrefab;				//商品コンテンツのPrefab
	public Product product;
	public NekobaaListItem item;

	/// <summary>
	/// 初期化処理
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		m_transform = transform;

		//商品コンテンツ作成
		GameObject obj = Instantiate(productPrefab) as GameObject;
		Transform objTransform = obj.transform;
		objTransform.parent = m_transform;
		objTransform.localScale = Vector3.one;
		objTransform.localPosition = Vector3.zero;
		// item is null if productPrefab carries no NekobaaListItem.
		item = obj.GetComponent<NekobaaListItem>();
	}

	//外から呼ぶ用に publicにする
	public void SetData( InfiniteScrollNekobaaListItem.Product _product )
	{
		//商品コンテンツにデータ送る
		item.SetData(_product, false);
	}

	/// <summary>
	/// 更新処理
	/// </summary>
	public override void Update()
	{
		base.Update();
	}
}
