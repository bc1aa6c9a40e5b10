/*
 * Fills one point-shop product row from a Product and, on a tap, sends the player to that
 * product's buy confirmation. SetData keeps the product for OnClickItem and creates the present
 * icon only on its first call, reusing it afterwards. It works out sold-out from the remaining
 * stock. A row shown inside the confirmation (_isConfirm) hides the new badge and never takes
 * taps.
 */
using UnityEngine;

/// <summary>
/// One product of the point shop (Nekobaa): what it gives, its price, stock and sale; a tap opens the buy confirmation.
/// </summary>
public class NekobaaListItem : LanguageUtil
{
	public GameObject presentIconPrefab;
	public Transform presentIconAnchor;
	public UILabel nameLabel;
	public UILabel priceLabel;
	public UILabel stockLabel;
	public UILabel limitTimeLabel;
	public GameObject newBadge;
	public GameObject saleBadge;
	public GameObject soldOutObject;
	public BoxCollider buttonCollider;

	private PresentIconBase presentIcon;
	private InfiniteScrollNekobaaListItem.Product product;

	public void SetData(InfiniteScrollNekobaaListItem.Product _product, bool _isConfirm)
	{
		product = _product;
		if (presentIcon == null)
		{
			presentIcon = ResourceManager.CreateObject<PresentIconBase>(presentIconPrefab, presentIconAnchor);
		}
		Net.ItemPackageData item = product.getItemData;
		if (item != null)
		{
			// Gasha tickets are named by g_ticket_id, not id, so the icon shows the right ticket.
			presentIcon.EditItemData((GameConfig.PresentItemType)item.type, item.type == (uint)GameConfig.PresentItemType.GashaTicket ? item.g_ticket_id : item.id, item.num);
		}
		nameLabel.text = product.itemName;
		priceLabel.text = product.practicalNum.ToString();
		int remain = ed.GetRemainNekobaaItem(product);
		// Only a limited product can be sold out. An unlimited one stays tappable even when remain
		// is 0.
		bool soldOut = product.isLimitedNumber && remain <= 0;
		stockLabel.gameObject.SetActive(product.isLimitedNumber);
		stockLabel.text = remain.ToString();
		limitTimeLabel.gameObject.SetActive(product.isLimitedTime);
		if (product.isLimitedTime)
		{
			// While on sale, the countdown runs to the sale's end; otherwise it runs to the
			// release end.
			limitTimeLabel.text = ed.GetRemainTimeText(product.isSale ? product.saleEndTime : product.releaseEndTime);
		}
		newBadge.SetActive(product.isNew && !_isConfirm);
		saleBadge.SetActive(product.isSale);
		soldOutObject.SetActive(soldOut);
		// The copy in the buy confirmation is only a picture of the product.
		buttonCollider.enabled = !_isConfirm && !soldOut;
	}

	public void OnClickItem()
	{
		NekobaaPageManager nbpm = sm.GetNowSceneCache() as NekobaaPageManager;
		// A tap before SetData, or outside the shop scene, does nothing.
		if (product == null || nbpm == null)
		{
			return;
		}
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume);
		// The shop id is stored before the transition so the confirmation page can read which
		// product to show.
		nbpm.selectShopItemId = product.shopId;
		sm.TransitTo(nbpm.confirmPage);
	}
}
