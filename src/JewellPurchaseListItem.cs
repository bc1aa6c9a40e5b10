/*
 * Fills and drives the visible content of one shop row. SetData looks up master data for the
 * Jewel's store product id and records campaign and sale state. It then sets name, price and
 * amount, builds icons, greys the row by purchase limit, shows bonus and sale labels, and adds a
 * rookie banner or timer. The bonus icon rotates through flagged rewards: GetPresentIconBase shows
 * the one at bonusItemIdx and advances it, and OnFinishedBonusItemIconFadeAnimation calls it again
 * with freshly fetched bonus data. Both click handlers first compare live campaign state with
 * SetData's snapshot; if anything changed, they show a dialog and go back instead of continuing.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;
using Net;

public class JewellPurchaseListItem : LanguageUtil {
	
	/// <summary>
	/// Set by SetData; the click handlers read its product, so they depend on SetData having run
	/// first.
	/// </summary>
	InfiniteScrollJewellPurchaseListItem.Jewel jewel;
	
	public Transform contents;
	public UISprite bg;
	[HideInInspector]
	public int menuId;
	public UILabel name;
	public UILabel price;
	public UILabel amountLabel;
	public GameObject campaign;
	public GameObject saleCmpaign;
	public GameObject detailObject;
	public GameObject presentItemPrefab;
	public GameObject unitIconBasePrefab;
	public GameObject unitIconTexturePrefab;
	public CommonButtonSetting buttonSetting;
	public BoxCollider detailButtonCollider;

	public Transform jewelSpriteParent;
	public Transform presentUnitIconParent;
	public Transform presentItemIconParent;

	public UILabel bonusCountLabel;
	public GameObject bonusCountObject;
	public UITexture bonusDetailButton;
	public UISprite bonusDetailLabelBg;
	public UILabel bonusDetailLabel;
	/// <summary>
	/// Index 0 of this and the bottom array is used when the product has exactly one bonus reward,
	/// index 1 otherwise.
	/// </summary>
	public Color[] bonusDetailLabelColorTop;
	public Color[] bonusDetailLabelColorBottom;
	public UISprite bonusIconBg;
	public UILabel purcahseLimitLabel;
	public UILabel saleLabel;


	/// <summary>
	/// Created lazily, at most once per row, by CreateProductIcon and CreateProductBonusIcon;
	/// SetPurchaseLimitMask and DisableBonusIcon_BonusMessage dereference them, so those creators
	/// must run first.
	/// </summary>
	private PresentIconBase presentIconBase;
	private PresentIconBase bonusItemIconBase;
	private UnitIconBase bonusUnitIconBase;

	/// <summary>
	/// Master product_id recorded by SetData; it keeps its previous value (initially 0) when no
	/// master data is found.
	/// </summary>
	private ushort productNo;
	/// <summary>
	/// Index into the flagged, sorted bonus list of the reward shown next; it wraps with modulo.
	/// </summary>
	private int bonusItemIdx = 0;

	public TweenAlpha bonusItemIconTweenAlpha;
	public TweenAlpha bonusUnitIconTweenAlpha;
	public TweenScale bonusItemIconTweenScale;
	public TweenScale bonusUnitIconTweenScale;

	/// <summary>
	/// Campaign state snapshots taken in SetData and compared later by IsUpdateCampaignData.
	/// </summary>
	public bool isCampaign {
		get;
		private set;
	}

	public bool isSaleCampaign {
		get;
		private set;
	}

	public bool isChildSaleCampaign {
		get;
		private set;
	}

	public GameObject RookieProductObjectPrefab;

	public GameObject RookieProductTimerPrefab;

	/// <summary>
	/// Hides both bonus icons and the detail message; CreateProductBonusIcon must have run first.
	/// </summary>
	private void DisableBonusIcon_BonusMessage() {
		bonusUnitIconBase.DisableIcon();
		bonusItemIconBase.SetEnable (false);
		bonusDetailLabel.enabled = false;
		bonusDetailLabelBg.enabled = false;
	}

	private void CreateProductIcon ()
	{
		if(presentIconBase == null) {
			presentIconBase = ResourceManager.CreateObject<PresentIconBase>(presentItemPrefab,jewelSpriteParent);
		}
	}

	private void CreateProductBonusIcon()
	{
		if(bonusUnitIconBase == null) {
			bonusUnitIconBase = ResourceManager.CreateObject<UnitIconBase>(unitIconBasePrefab,presentUnitIconParent);
			bonusUnitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab,bonusUnitIconBase.transform);
		}
		if(bonusItemIconBase == null) {
			bonusItemIconBase = ResourceManager.CreateObject<PresentIconBase>(presentItemPrefab,presentItemIconParent);
		}
	}

	/// <summary>
	/// With _enabled true, every sprite under contents, the background, the labels and the bonus
	/// button turn a dark grey (about 0.31 per channel). The product and bonus item icons are
	/// hidden and the limit label is shown. False restores white and the background's own fixed
	/// colour.
	/// </summary>
	private void SetPurchaseLimitMask(bool _enabled)
	{
		Color uiColor = _enabled? new Color(0.3137255f, 0.3137255f, 0.3137255f): Color.white;
		foreach (var i in contents.GetComponentsInChildren<UISprite>()) {
			i.color = uiColor;
		}
		bg.color = _enabled? new Color(0.3137255f, 0.3137255f, 0.3137255f): new Color(0.9098039f, 0.8627451f, 0.7647059f);
		name.color = uiColor;
		price.color = uiColor;
		amountLabel.color = uiColor;
		bonusCountLabel.color = uiColor;
		bonusDetailLabel.color = uiColor;
		bonusDetailButton.color = uiColor;
		bonusDetailLabelBg.color = uiColor;
		saleLabel.color = uiColor;

		presentIconBase.SetActive(!_enabled);
		bonusItemIconBase.SetActive(!_enabled);
		bonusUnitIconBase.SetDisableColor(_enabled);

		buttonSetting.ChangeGrayOutMode(_enabled);
		purcahseLimitLabel.enabled = _enabled;
	}
	
	/// <summary>
	/// Moves this row and every active descendant onto layer 20.
	/// </summary>
	private void SetLayer() {
		foreach (Transform i in gameObject.GetComponentsInChildren<Transform>()) {
			i.gameObject.layer=20;
		}
	}
	
	/// <summary>
	/// The badge shows only when the product id is nonzero and the first bonus count entry is
	/// positive. The label text is written whenever the list is non-empty, even while the badge is
	/// hidden. The result is true for any nonzero first count, so a negative count returns true
	/// with the badge hidden.
	/// </summary>
	private bool SetProductBonusCount(ushort _productId) {
		List<NetworkManager.PurchaseBonusCount> purchaseBonusCountList = ed.nm.GetPurchaseBonusCountList(_productId);
		bool isCampaign = purchaseBonusCountList.Count>0 && _productId > 0;
		bonusCountObject.SetActive (isCampaign && purchaseBonusCountList[0].bonusCount > 0);
		if (purchaseBonusCountList.Count > 0) {
			int bonusCount = purchaseBonusCountList[0].bonusCount;
			bonusCountLabel.text = string.Format(ed.GetLanguageData("common_name_538"),bonusCount);
		}
		return isCampaign && purchaseBonusCountList[0].bonusCount != 0;
	}

	/// <summary>
	/// Same badge for the sale count: the label is always rewritten, and the badge shows and true
	/// is returned only for a positive count.
	/// </summary>
	private bool SetProductSaleCount(ushort _productId) {
		int saleCount = ed.nm.GetProductSALECount(_productId);
		bool isCampaign = saleCount > 0;
		bonusCountObject.SetActive (isCampaign);
		bonusCountLabel.text = string.Format(ed.GetLanguageData("common_name_538"),saleCount);
		return isCampaign;
	}

	/// <summary>
	/// Keeps rewards with nonzero pflag, sorted by sort_no ascending. When more than one remains,
	/// the four icon tweens restart; otherwise they stop. It then shows the reward at bonusItemIdx.
	/// When that index is past the end, for example on an empty filtered list, the bonus display is
	/// hidden and false is returned.
	/// </summary>
	private bool GetPresentIconBase(ushort _productId, List<BoxData> _presentList)
	{
		List<BoxData> presentList = _presentList.FindAll (delegate (BoxData data) {
			return data.pflag != 0;
		});
		presentList.Sort( delegate (BoxData a, BoxData b) {
			return a.sort_no - b.sort_no;
		});

		if (presentList.Count > 1) {	//次の報酬を表示する場合
			bonusItemIconTweenAlpha.Restart ();
			bonusUnitIconTweenAlpha.Restart ();
			bonusItemIconTweenScale.Restart ();
			bonusUnitIconTweenScale.Restart();
		}
		else {
			bonusItemIconTweenAlpha.enabled = false;
			bonusUnitIconTweenAlpha.enabled = false;
			bonusItemIconTweenScale.enabled = false;
			bonusUnitIconTweenScale.enabled = false;
		}
		// The line background picks its variant from the unfiltered list size, whereas the tweens
		// above use the filtered count.
		bonusDetailLabelBg.spriteName = string.Format("shop_campain_info_line_bg{0}", _presentList.Count <= 1? string.Empty: "02");
		
		if (presentList.Count <= bonusItemIdx) {
			DisableBonusIcon_BonusMessage();
			return false;
		}
		BoxData data = presentList[bonusItemIdx];
		if (data.pflag != 0) {
			if(data.type == 1) {
				bonusItemIconBase.gameObject.SetActive(false);
				bonusUnitIconBase.gameObject.SetActive(true);
				bonusUnitIconBase.SetPurchasePresentUnit(presentList[bonusItemIdx]);
			}
			else {
				bonusUnitIconBase.gameObject.SetActive(false);
				bonusItemIconBase.gameObject.SetActive(true);
				bonusItemIconBase.EditItemData(presentList[bonusItemIdx]);
			}
			// message_detail holds one line per reward. The line at bonusItemIdx is used, or the
			// whole text when there are fewer lines, and "%d" becomes the unfiltered reward count.
			string[] detailLabel = data.message_detail.Split('\n');

			//報酬詳細文
			var detailMessage = ((detailLabel.Length <= bonusItemIdx) ? data.message_detail :detailLabel[bonusItemIdx]);
			detailMessage = detailMessage.Replace ("%d",_presentList.Count.ToString());
			
			bonusDetailLabel.text = detailMessage;

			//報酬詳細文の色を変更
			bonusDetailLabel.gradientTop = _presentList.Count == 1 ? bonusDetailLabelColorTop[0] : bonusDetailLabelColorTop[1];
			bonusDetailLabel.gradientBottom = _presentList.Count == 1 ? bonusDetailLabelColorBottom[0] : bonusDetailLabelColorBottom[1];
			// Advances for the next call; with 3 flagged rewards the index runs 0, 1, 2, 0.
			bonusItemIdx = (bonusItemIdx+1) % presentList.Count;
			return true;
		}
		DisableBonusIcon_BonusMessage();
		return false;
	}

	/// <summary>
	/// Fills the whole row. The body runs inside a try that catches UnityException without
	/// reporting it, so such a failure leaves the row partly filled.
	/// </summary>
	public void SetData(InfiniteScrollJewellPurchaseListItem.Jewel _jewel, int _productRookieCount, int _isRookieIdx)
	{
		try{
			jewel = _jewel;
			uint priceMicros = 0;
			uint sortNo = 1;
			ushort saleId = 0;
			string productName = string.Empty;
			ushort productNum = 0;
			ushort productIconId = 0;
			ProductData productData = null;
			ProductData saleProductData = null;
			IAPProduct saleProductStoreData = null;
			// Without a store product or matching master data, the locals keep their defaults:
			// empty name, zero price and amount, and productNo unchanged.
			if(jewel !=null && jewel.product != null){
				productData = ed.nm.GetMasterProductItemData(jewel.product.productId);
				if(productData != null)
				{
					productNo = productData.product_id;
					saleId = productData.sale_parent_product_id;
					// Dividing by 1,000,000 keeps the whole units of priceAmountMicros, so
					// 1,200,000,000 becomes 1200; this value feeds the age-based IsProductLimit
					// check.
					priceMicros = (uint)(jewel.product.priceAmountMicros / 1000000);
					productName = productData.name;
					sortNo = productData.sort_no;
					productNum = productData.num;
					productIconId = productData.icon_id;

					//以下はセール表示用
					saleProductData = ed.nm.GetMasterProductData(saleId);
					// sale_parent_product_id names another master product, whose store price is
					// shown before this one's when a sale is open.
					if(saleProductData != null)
					{
						//フェイク商品のIDから元価格がセールの場合はそのデータを取得する
						saleProductStoreData = ed.nm.GetStoreProductData(saleProductData.platform_product_id);
					}
					// Snapshots compared again by IsUpdateCampaignData when the row is clicked.
					isCampaign = ed.nm.IsOpenBonusParentProductData(productNo);
					isSaleCampaign = ed.nm.IsOpenSaleProductData(productNo);
					isChildSaleCampaign = ed.nm.IsOpenSaleChildProductData(productNo);
				}
			}

			name.text = productName;
			price.text =  ed.getPurchaseItemPriceCurrencyCode(jewel.product);

			// 個数設定
			CreateProductIcon();
			// The icons are created before use because the code below and SetPurchaseLimitMask
			// dereference them.
			CreateProductBonusIcon();
			amountLabel.text = ed.getPurchaseItemAmountText(productNum);
			// 購入した場合のユーザ年齢(購入年齢の表示など)
			
			bool purchaseLimit = ed.nm.IsProductLimit(priceMicros,(ushort)ed.getPlayerAge);
			// A true purchaseLimit enables the detail button collider and, negated, turns the grey
			// mask off; a nonzero product_limit_lift_flag forces that state regardless of
			// IsProductLimit.
			if(ed.userInfo.product_limit_lift_flag != 0)
			{
				purchaseLimit = true;
			}
			detailButtonCollider.enabled = purchaseLimit;
			// アイコンに関する設定
			ed.presentIconType = ExternalData.PresentIconType.Black_Frame;
			presentIconBase.EditJewelPurchaseItem(productIconId);

			List<BoxData> presentList = ed.nm.GetPurchaseBonusList(productNo);
			// hasBonus controls only the detail object.
			bool hasBonus = presentList != null && presentList.Count > 0;
			detailObject.SetActive(hasBonus);

			// キャンペーンラベルの表示
			if(campaign) {
				// The bonus count decides campaign visibility. GetPresentIconBase shows the first
				// reward, advances bonusItemIdx and decides whether the icon background shows. The
				// background's sprite variant uses the unfiltered reward count.
				campaign.SetActive(SetProductBonusCount(productNo));
				bonusIconBg.enabled = GetPresentIconBase (productNo, presentList);
				bonusIconBg.spriteName = string.Format("shop_campain_info_bg{0}", presentList.Count <= 1? string.Empty: "02");
			} else {
				DisableBonusIcon_BonusMessage();
			}

			//セールキャンペーンのラベル表示と割引後の価格を表示
			if(ed.nm.IsOpenSaleProductData(productNo) && saleProductStoreData != null)
			{
				// A sale needs an open sale for this product and a store entry for the product
				// named by sale_parent_product_id. The price then shows that entry's price, an
				// arrow, and this product's price, each wrapped in its own bracketed colour tag.
				saleCmpaign.SetActive(true);
				price.text = string.Format("[808080]{0}[FFFFFF] → [FCFF00]{1}[FFFFFF]",
				                           ed.getPurchaseItemPriceCurrencyCode(saleProductStoreData),
				                           ed.getPurchaseItemPriceCurrencyCode(jewel.product));

				// Replaces the bonus-based campaign visibility set above with the sale count
				// result.
				campaign.SetActive(SetProductSaleCount(productNo));
			}
			else
			{
				saleCmpaign.SetActive(false);
			}

			// When the starter offer ends, the shop starts again from its menu.
			System.Action closeRookieProduct = ()=>
			{
				cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.CloseRookieProduct,(closeDialog)=>
				{
					closeDialog();
					sm.LoadScene(SceneList.SceneShop,TransitMode.Shop_MenuTop,false,false);
				});
			};
			// Only the row whose listNo equals the first rookie product's id-list index gets the
			// banner. Both the banner and the timer receive the callback that shows the confirm
			// dialog and reloads the shop.
			if(_productRookieCount > 0 && _isRookieIdx == jewel.listNo)
			{
				RookieProductObject rookieProduct = ResourceManager.CreateObject<RookieProductObject>(RookieProductObjectPrefab,transform);
				rookieProduct.Initialize(_productRookieCount,closeRookieProduct);
			}
			else if(_productRookieCount > 0 && productData != null && productData.rookie_flag != 0)
			{
				// The other starter rows carry their own countdown.
				ResourceManager.CreateObject<RookieProductTimer>(RookieProductTimerPrefab,transform).Initialize(_productRookieCount,closeRookieProduct);
			}

			// SetLayer runs after every child above has been created, so the icons, banner and
			// timer are moved to layer 20 as well.
			SetLayer();
			SetPurchaseLimitMask(!purchaseLimit);
		}catch (UnityException) {
		}
	}

	/// <summary>
	/// Raises the select purchase event.
	/// </summary>
	public void OnClickSelectPurchase()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT,SingleObject<ExternalData>.instance.getSEVolume,false);
		buttonSetting.ChangeGrayOutMode(true);

		// When campaign state has changed since SetData, the dialog opened by the check replaces
		// the purchase; otherwise cm.ConnectOpen runs and the store product id goes to um.
		if(IsUpdateCampaignData())return;

		cm.ConnectOpen();
		um.OnClickSelectPurchase(jewel.product.productId);
	}

	/// <summary>
	/// Shows the bonus reward list in a payment dialog, then rewrites the dialog button's label
	/// found through a fixed hierarchy path. That path must exist once OpenPaymentDialog returns,
	/// because each lookup result is dereferenced directly.
	/// </summary>
	public void OnClickSelectPurchaseDetail(){
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT,SingleObject<ExternalData>.instance.getSEVolume,false);

		if(IsUpdateCampaignData())return;

		ProductData productData = ed.nm.GetMasterProductItemData(jewel.product.productId);
		if(productData != null)
		{
			List<BoxData> presentList = ed.nm.GetPurchaseBonusList(productData.product_id);
			cm.OpenPaymentDialog(ExternalData.PaymentItemType.Purchase_Bonus, ed.GetLanguageData("system_630"), presentList,()=>
			{
				cm.CloseDialog();
			});
			var obj = GameObject.Find("CommonManager(Clone)").gameObject;
			obj = obj.transform.Find("UniversalResolutionLayer/SystemDialogLayer/Anchor/Event/PagePaymentItem/CommonDialog(Clone)/CommonButton(Clone)/BaseBg/Label").gameObject;
			var label = obj.GetComponent<UILabel>();
			label.text = SingleObject<ExternalData>.instance.GetLanguageData("common_name_257");
		}
	}

	/// <summary>
	/// Returns true, after opening a dialog whose confirmation closes it and calls sm.BackAction,
	/// when any of the three campaign states differs from SetData's snapshot. A Jewel without
	/// master data never triggers it.
	/// </summary>
	private bool IsUpdateCampaignData()
	{
		if(jewel != null && jewel.productMasterData != null)
		{
			var productData = jewel.productMasterData;
			bool isUpdate = false;
			bool isBonus = ed.nm.IsOpenBonusParentProductData(productData.product_id);
			bool isSale = ed.nm.IsOpenSaleProductData(productData.product_id);
			bool isChildSale = ed.nm.IsOpenSaleChildProductData(productData.product_id);
			if(isBonus != isCampaign)isUpdate = true;
			if(isSale != isSaleCampaign)isUpdate = true;
			if(isChildSale != isChildSaleCampaign)isUpdate = true;

			if(isUpdate){
				cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.ShopCampaignUpdate,(closeDialogOK)=>
				{
					closeDialogOK();
					sm.BackAction();
				});
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Shows the next reward using freshly fetched bonus data. Here the background takes the plain
	/// variant only when the count is exactly 1, so an empty list gets the 02 variant.
	/// </summary>
	public void OnFinishedBonusItemIconFadeAnimation() {
		List<BoxData> presentList = ed.nm.GetPurchaseBonusList(productNo);
		bonusIconBg.enabled = GetPresentIconBase (productNo, presentList);
		bonusIconBg.spriteName = string.Format ("shop_campain_info_bg{0}", presentList.Count == 1 ? string.Empty : "02");
	}
}
