/*
 * One row of the shop menu. SetData fills the label and icon from the menu data. For the normal
 * and limited jewel shops it greys the row out when no product is available, and for each menu
 * type it creates a campaign item and sets or clears the new-product badge. SetData returns
 * whether the row is enabled. Update calls ModeChange every two seconds, and ModeChange shows one
 * campaign event at a time in turn.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopMenuListItem : LanguageUtil {

	[HideInInspector]
	public int menuId = 0;
	public UILabel name;
	public UISprite icon;
	public UISprite saleIcon;
	[HideInInspector]
	public List<GameObject> campaignEvents = new List<GameObject>();
	public GameObject gemShopObject;
	public UISprite gemValueIcon;
	public UILabel gemShopLabel;
	public UITexture disabledTexture;
	public List<GameObject> badge;
	public GameObject campaignParent;

	public CommonMenuListSubIcon commonMenuListSubIcon;

	[HideInInspector]
	public bool gemShopItemEnabled = false;

	/// <summary>
	/// Seconds between campaign event switches.
	/// </summary>
	public const float duration = 2f;
	[HideInInspector]
	public bool init = false;
	[HideInInspector]
	public float wait = 0f;
	[HideInInspector]
	public int animIndex = 0;

	//キャンペーン
	private List<UISprite> iconSprites = new List<UISprite>();
	private CampaignItemController campaignController;

	enum CampainKind
	{
		campaign,
		sale,
		gemShopSale
	}

	void Update () {

		// The timer resets to 0 after a switch, so time past the two seconds is dropped.
		wait += Time.deltaTime;

		if(wait > duration)
		{
			ModeChange();
			wait = 0f;
		}
	}

	public void OnDestroy()
	{
		// Destroys the sprites held in iconSprites when the row is destroyed.
		foreach(var s in iconSprites)
		{
			NGUITools.Destroy(s);
		}
		iconSprites.Clear();
	}

	public void ModeChange()
	{
		// Only the event at animIndex modulo the count stays active. For example, with 3 events
		// and animIndex 4, index 1 is shown.
		if(campaignEvents.Count < 1) return;

		for (int i=0; i<campaignEvents.Count; i++) 
		{
			if(animIndex%campaignEvents.Count == i)	campaignEvents[i].SetActive(true);
			else campaignEvents[i].SetActive(false);
		}

		animIndex++;
	}

	private UISprite CreateCoinSprite(GameConfig.PresentItemType itemType, UIGrid iconGrid, UIAtlas iconAtlas, int iconDepth)
	{
		UISprite s = NGUITools.AddWidget<UISprite>(iconGrid.gameObject);
		s.atlas = iconAtlas;
		s.spriteName = GameConfig.GetPointItemIconName(itemType, 0);
		s.depth = iconDepth;
		// The sprite is one pixel smaller than the grid cell in each direction.
		s.width = (int)iconGrid.cellWidth-1;
		s.height = (int)iconGrid.cellHeight-1;
		return s;
	}

	private void SetNekobaaBadge(uint shopType)
	{
		// Only badge[0] is used here, and it stays hidden when the shop has no available products.
		if( gemShopItemEnabled == false)
		{
			badge[0].SetActive(false);
			return;
		}

		badge[0].SetActive(ed.nm.IsNewProductsExistAtNekobaaShop(shopType));
	}

	private void DisableBadge()
	{
		foreach(var b in badge)
		{
			b.SetActive(false);
		}
	}

	public bool SetData(InfiniteScrollShopMenuListItem.Menu _menu)
	{
		menuId = _menu.itemData.menuId;
		name.text = ed.GetLanguageData(ed.playerParamInfo.GetShopMenuData(menuId).langId);
		icon.spriteName = ed.playerParamInfo.GetShopMenuData(menuId).getIconName;

		bool isJewelShop = false;

		switch ((UIManager.ShopMenuType)menuId)
		{
			case UIManager.ShopMenuType.NekobaaShop:
				// The shop counts as available when the first element of the count array is
				// positive.
				gemShopItemEnabled = ed.nm.GetNekobaaProductCount()[0] > 0;
				isJewelShop = true;
				break;
			case UIManager.ShopMenuType.LimitedCoinShop:
				gemShopItemEnabled = ed.nm.GetNekobaaProductLimitedCount()[0] > 0;
				SetMenuListSubIcon(GetNekoBaaLimitedSubIconSpriteNameList());
				isJewelShop = true;
				break;
		}

		bool isEnabled = true;
		// A jewel shop with no products has every widget except disabledTexture tinted to 0.25
		// grey, and disabledTexture is shown.
		if (isJewelShop && !gemShopItemEnabled)
		{
			//NGUIグレーアウト (他にやり方ありそうだけど…)
			UIWidget[] uIWidgetArray = this.gameObject.GetComponentsInChildren<UIWidget>();
			for (int i = 0; i < uIWidgetArray.Length; i++)
			{
				if ( uIWidgetArray[i] != disabledTexture )
				{
					uIWidgetArray[i].color = new Color(0.25f, 0.25f, 0.25f);
				}
			}

			isEnabled = false;
		}
		//無効化ボタン表示
		gemShopObject.SetActive(false);
		disabledTexture.enabled = !isEnabled;

		//キャンペーン
		var shopMenuType = (UIManager.ShopMenuType)menuId;
		switch(shopMenuType)
		{
		case UIManager.ShopMenuType.JewellPurchase:
			cm.campaignUIManager.CreateCampainItem(ref campaignController, CampaignUIManager.CampaignType.Jewel, campaignParent.transform);
			DisableBadge();
			break;
		case UIManager.ShopMenuType.NekobaaShop:
			cm.campaignUIManager.CreateCampainItem(ref campaignController, CampaignUIManager.CampaignType.Nekobaa, campaignParent.transform);
			// The normal shop badge is checked with shop type 0 and the limited one with 999.
			SetNekobaaBadge(0);
			break;
		case UIManager.ShopMenuType.LimitedCoinShop:
			cm.campaignUIManager.CreateCampainItem(ref campaignController, CampaignUIManager.CampaignType.LimitedNekobaa, campaignParent.transform);
			SetNekobaaBadge(999);
			break;
		default:
			DisableBadge();
			break;
		}

		return isEnabled;
	}

	/// <summary>
	/// メニューリストに表示するIcon設定
	/// </summary>
	/// <param name="subIconNameList"></param>
	public void SetMenuListSubIcon(List<string> subIconNameList)
	{
		commonMenuListSubIcon.SetSubIcon(subIconNameList);
	}

	/// <summary>
	/// 購入可能な限定喫茶かりんの商品リストからスプライト名リスト取得
	/// </summary>
	/// <returns>スプライト名リスト</returns>
	public List<string> GetNekoBaaLimitedSubIconSpriteNameList()
	{
		//限定喫茶かりん情報
		var limitedList = ed.nm.GetLimitedCoinDataList();

		//期間が長い順にソート
		limitedList.Sort((NekobaaPageManager.LimitedCoinData a, NekobaaPageManager.LimitedCoinData b) =>
		{
			// Sorts by endTime in descending order, so the shop ending last comes first in the
			// sprite list.
			return b.endTime.CompareTo(a.endTime);
		});

		//SubIconスプライト名を格納するリスト
		var spriteNameList = new List<string>();

		if (limitedList == null)
		{
			return spriteNameList;
		}

		for (int i = 0; i < limitedList.Count; i++)
		{
			//アイコン名 "item_999_399"
			var spriteName = GameConfig.GetPresentItemIconName((int)GameConfig.PresentItemType.Gem_Limited, (uint)limitedList[i].id);

			//アトラス上のスプライト名 "999_399"に
			spriteName = spriteName.Replace("item_", string.Empty);

			// Names are added in the sorted order, one per limited shop.
			spriteNameList.Add(spriteName);
		}

		return spriteNameList;
	}
}
