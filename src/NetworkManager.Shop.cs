// NetworkManager's answers about what the server sells: store products (jewel packs, with bonuses, sales and
// starter packs), the jewel (Nekobaa) shops and their limited variants, and the gashas open now.
using System;
using System.Collections.Generic;
using System.Linq;
using Net;

public partial class NetworkManager
{
	// A bonus campaign of a product: how many bonus presents it still gives.
	public class PurchaseBonusCount
	{
		public ushort productId;
		public int bonusCount;
	}

	static bool IsOpen(DateTime op, DateTime ed)
	{
		DateTime now = TimeUtility.GetNow();
		return op <= now && (ed == default(DateTime) || now < ed);
	}

	IEnumerable<ProductData> products
	{
		get { return startUpData == null || startUpData.m_product == null ? Enumerable.Empty<ProductData>() : startUpData.m_product.Values; }
	}

	#region Store products

	public List<string> GetProductIdList()
	{
		return products.OrderBy(p => p.sort_no).Select(p => p.platform_product_id).ToList();
	}

	public List<ProductData> GetProductDataList()
	{
		return products.OrderBy(p => p.sort_no).ToList();
	}

	// A product is listed while open; a starter pack only while the player may still buy it; in battle
	// only the packs marked for battle.
	public bool IsOpenProductItem(ushort productId, bool isSceneBattle)
	{
		ProductData data = GetMasterProductData(productId);
		if (data == null || !IsOpen(data.op_date, data.ed_date) || (isSceneBattle && data.battle_flag == 0))
		{
			return false;
		}
		if (data.rookie_flag != 0)
		{
			return ed.IsRookieProductRelease(data);
		}
		return data.sale_parent_product_id == 0 || IsOpenSaleProductData(productId);
	}

	public ProductData GetMasterProductItemData(string platformProductId)
	{
		return products.FirstOrDefault(p => p.platform_product_id == platformProductId);
	}

	public ProductData GetMasterProductData(ushort productId)
	{
		return products.FirstOrDefault(p => p.product_id == productId);
	}

	public Prime31.IAPProduct GetStoreProductData(string platformProductId)
	{
		return storeProductList.FirstOrDefault(p => p.productId == platformProductId);
	}

	public List<BoxData> GetPurchaseBonusList(ushort productId)
	{
		ProductData data = GetMasterProductData(productId);
		return data == null || data.bonus == null ? new List<BoxData>() : new List<BoxData>(data.bonus);
	}

	public bool IsOpenBonusParentProductData(ushort productId)
	{
		ProductData data = GetMasterProductData(productId);
		return data != null && data.bonus != null && data.bonus.Count > 0 && IsOpen(data.op_date, data.ed_date);
	}

	public List<PurchaseBonusCount> GetPurchaseBonusCountList(ushort productId)
	{
		var list = new List<PurchaseBonusCount>();
		ProductData data = GetMasterProductData(productId);
		if (IsOpenBonusParentProductData(productId))
		{
			list.Add(new PurchaseBonusCount { productId = productId, bonusCount = data.bonus_count });
		}
		return list;
	}

	// A sale product stands for its parent at a lower price while it is open and not sold out.
	public bool IsOpenSaleProductData(ushort productId)
	{
		ProductData data = GetMasterProductData(productId);
		return data != null && data.sale_parent_product_id != 0 && IsOpen(data.op_date, data.ed_date) && GetProductSALECount(productId) > 0;
	}

	public bool IsOpenSaleChildProductData(ushort productId)
	{
		return products.Any(p => p.sale_parent_product_id == productId && p.product_id != productId && IsOpenSaleProductData(p.product_id));
	}

	// How many more times the sale product may be bought.
	public int GetProductSALECount(ushort productId)
	{
		ProductData data = GetMasterProductData(productId);
		if (data == null)
		{
			return 0;
		}
		ProductSaleData bought = null;
		var sales = ed.userInfo.playerData == null ? null : ed.userInfo.playerData.u_product_sale;
		if (sales != null)
		{
			sales.TryGetValue(productId.ToString(), out bought);
		}
		return Math.Max(0, data.sale_count - (bought == null ? 0 : bought.count));
	}

	// The monthly spending limit by age: under 16, under 20, or none.
	public uint GetProductLimitId(ushort age)
	{
		return age < 16 ? 1u : age < 20 ? 2u : 0u;
	}

	// True when a pack of this price may be bought at this age.
	public bool IsProductLimit(uint price, ushort age)
	{
		switch (GetProductLimitId(age))
		{
		case 1:
			return price <= 5000;
		case 2:
			return price <= 10000;
		default:
			return true;
		}
	}

	public bool IsShopCampaignOpen()
	{
		return products.Any(p => IsOpenBonusParentProductData(p.product_id));
	}

	public bool IsShopSaleCampaignOpen()
	{
		return products.Any(p => IsOpenSaleProductData(p.product_id));
	}

	#endregion

	#region Jewel (Nekobaa) shops

	// The products of a shop type, or of the limited shop of limitedGemId; only those open now.
	public List<JewelShopListData> GetNekobaaProductList(uint shopType, uint limitedGemId = 0)
	{
		if (shopType == (uint)GameConfig.JewelShopType.Limited)
		{
			return GetNekobaaProductLimitedList(limitedGemId);
		}
		var list = new List<JewelShopListData>();
		if (jewelShopListData != null && jewelShopListData.m_jewel_shop != null)
		{
			foreach (JewelShopMasterData data in jewelShopListData.m_jewel_shop.Values)
			{
				if (data.shop_type == shopType && IsOpen(data.op_date, data.ed_date))
				{
					list.Add(new JewelShopListData(data));
				}
			}
		}
		list.Sort((a, b) => a.sort_no.CompareTo(b.sort_no));
		return list;
	}

	public List<JewelShopListData> GetNekobaaProductLimitedList(uint limitedGemId)
	{
		var list = new List<JewelShopListData>();
		if (jewelShopLimitedListData != null && jewelShopLimitedListData.m_jewel_shop_limited != null)
		{
			foreach (JewelShopLimitedMasterData data in jewelShopLimitedListData.m_jewel_shop_limited.Values)
			{
				if ((limitedGemId == 0 || data.jewel_limited_id == limitedGemId) && IsOpen(data.op_date, data.ed_date))
				{
					list.Add(new JewelShopListData(data));
				}
			}
		}
		list.Sort((a, b) => a.sort_no.CompareTo(b.sort_no));
		return list;
	}

	// Product counts by shop type; key 0 counts the regular shop (Nekobaa).
	public Dictionary<uint, int> GetNekobaaProductCount()
	{
		var counts = new Dictionary<uint, int>();
		counts[0] = 0;
		foreach (GameConfig.JewelShopType type in Enum.GetValues(typeof(GameConfig.JewelShopType)))
		{
			counts[(uint)type] = type == GameConfig.JewelShopType.Limited ? GetNekobaaProductLimitedList(0).Count : GetNekobaaProductList((uint)type).Count;
		}
		counts[0] = counts.ContainsKey((uint)GameConfig.JewelShopType.Nekobaa) ? counts[(uint)GameConfig.JewelShopType.Nekobaa] : 0;
		return counts;
	}

	// Product counts of the limited shops by limited jewel id; key 0 counts them all.
	public Dictionary<ushort, int> GetNekobaaProductLimitedCount()
	{
		var counts = new Dictionary<ushort, int>();
		counts[0] = GetNekobaaProductLimitedList(0).Count;
		foreach (NekobaaPageManager.LimitedCoinData coin in GetLimitedCoinDataList())
		{
			counts[(ushort)coin.id] = GetNekobaaProductLimitedList(coin.id).Count;
		}
		return counts;
	}

	// The limited jewels open now, with how many the player holds.
	public List<NekobaaPageManager.LimitedCoinData> GetLimitedCoinDataList()
	{
		var list = new List<NekobaaPageManager.LimitedCoinData>();
		if (startUpData == null || startUpData.m_jewel_limited_open == null)
		{
			return list;
		}
		var held = ed.userInfo.playerData == null ? null : ed.userInfo.playerData.u_jewel_limited;
		foreach (JewelLimitedMasterData data in startUpData.m_jewel_limited_open.Values)
		{
			if (!IsOpen(data.op_date, data.ed_date))
			{
				continue;
			}
			JewelLimitedData own = null;
			if (held != null)
			{
				held.TryGetValue(data.jewel_limited_id.ToString(), out own);
			}
			list.Add(new NekobaaPageManager.LimitedCoinData(data.jewel_limited_id, data.name, own == null ? 0 : own.num, data.ed_date, (ushort)data.banner_id, data.mission_stage_id, (ushort)data.news_id));
		}
		return list;
	}

	// A product counts as new until its new_withdraw_date.
	public bool IsNewNekobaaShopProduct(JewelShopListData data)
	{
		DateTime until;
		return !string.IsNullOrEmpty(data.new_withdraw_date) && DateTime.TryParse(data.new_withdraw_date, out until) && TimeUtility.GetNow() < until;
	}

	public bool IsNewProductsExistAtNekobaaShop(uint shopType)
	{
		return GetNekobaaProductList(shopType).Any(IsNewNekobaaShopProduct);
	}

	public bool IsNotSeenProductsExistAtNekobaaShop(GameConfig.JewelShopType shopType)
	{
		return GetNekobaaProductList((uint)shopType).Any(p => !ed.userInfo.sawJewelShopItems.Contains(p.jewel_shop_id));
	}

	public bool IsNotSeenProductsExistAtNekobaaShopLimited(uint limitedGemId)
	{
		return GetNekobaaProductLimitedList(limitedGemId).Any(p => !ed.userInfo.sawJewelLimitedShopItems.Contains(p.jewel_shop_id));
	}

	public bool IsNekobaaShopInSale(uint shopType)
	{
		return GetNekobaaProductList(shopType).Any(p => p.sale_flag != 0);
	}

	public bool IsNekobaaShopLimitedInSale(uint limitedGemId)
	{
		return GetNekobaaProductLimitedList(limitedGemId).Any(p => p.sale_flag != 0);
	}

	// The limited jewel that the missions of a stage drop (0: none).
	public uint GetStageLimitedGemId(uint stageId)
	{
		uint id;
		return startUpData != null && startUpData.m_jewel_limited_mission_stage != null && startUpData.m_jewel_limited_mission_stage.TryGetValue(stageId.ToString(), out id) ? id : 0;
	}

	#endregion

	#region Gashas

	GashaRareData GetGashaRare(uint id)
	{
		GashaRareData data = null;
		if (startUpData != null && startUpData.m_gasha_rare != null)
		{
			startUpData.m_gasha_rare.TryGetValue(id.ToString(), out data);
		}
		return data;
	}

	// The step-up gashas with the rare gasha each plays at the player's current step.
	public List<StepupRareGashaData> GetOpenGashaStepUp()
	{
		var list = new List<StepupRareGashaData>();
		if (startUpData == null || startUpData.m_gasha_stepup == null)
		{
			return list;
		}
		foreach (StepupRareGashaData data in startUpData.m_gasha_stepup.Values)
		{
			data.gashaRareData = GetGashaRare(data.gasha_rare_id);
			list.Add(data);
		}
		return list;
	}

	// The daily free gashas: the base gasha while today's free draw is left, else the one it changes to.
	public List<FreeRareGashaData> GetOpenGashaFree()
	{
		var list = new List<FreeRareGashaData>();
		if (startUpData == null || startUpData.m_gasha_free_data == null)
		{
			return list;
		}
		var played = ed.userInfo.playerData == null ? null : ed.userInfo.playerData.u_gasha_free;
		foreach (GashaFreeData data in startUpData.m_gasha_free_data.Values)
		{
			GashaUserFreeData user = null;
			if (played != null)
			{
				played.TryGetValue(data.gasha_free_id.ToString(), out user);
			}
			bool isLeft = user == null || user.up_date.Date != TimeUtility.GetNow().Date || user.counter < Math.Max(1u, data.counter_limit);
			list.Add(new FreeRareGashaData { gashaFreeData = data, gashaRareData = GetGashaRare(isLeft ? data.base_gasha_rare_id : data.change_gasha_rare_id) });
		}
		return list;
	}

	#endregion
}
