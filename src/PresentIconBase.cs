using UnityEngine;

/// <summary>
/// The icon of a present or reward item (coins, jewels, gems, tickets, frames...): the item's
/// sprite in a frame (black frame when ed.presentIconType says so) and its count.
/// </summary>
public class PresentIconBase : LanguageUtil
{
	public UISprite ItemSprite;
	public UISprite frameSprite;
	public UILabel numLabel;

	private static readonly Color GrayColor = new Color(0.3137255f, 0.3137255f, 0.3137255f);
	private bool isBlackFrame;

	public GameObject cachedGameObject { get { return gameObject; } }

	public void EditItemData(GameConfig.PresentItemType type)
	{
		Show(type, 0u, 0u, false);
	}

	public void EditItemData(GameConfig.PresentItemType type, uint id, uint num)
	{
		Show(type, id, num, true);
	}

	public void EditItemData(PresentItemData data)
	{
		Show(data.type, data.id, data.num, true);
	}

	public void EditItemData(Net.BoxData box)
	{
		Show((GameConfig.PresentItemType)box.type, BoxItemId(box), box.num, true);
	}

	// A frame (profile frame) reward.
	public void EditItemData(uint frameId)
	{
		SetFrame();
		ItemSprite.spriteName = "present_icon_frame_" + frameId;
		numLabel.text = string.Empty;
	}

	public void EditItemDataExceptNum(Net.BoxData box)
	{
		Show((GameConfig.PresentItemType)box.type, BoxItemId(box), 0u, false);
	}

	// A jewel product of the shop, shown by its product icon.
	public void EditJewelPurchaseItem(uint productIconId)
	{
		SetFrame();
		ItemSprite.spriteName = "shop_jewel_icon_" + productIconId;
		numLabel.text = string.Empty;
	}

	// Shows or hides the icon's pictures.
	public void SetEnable(bool isEnable)
	{
		ItemSprite.enabled = isEnable;
		frameSprite.enabled = isEnable;
		numLabel.enabled = isEnable;
	}

	// An inactive icon is grayed.
	public void SetActive(bool isActive)
	{
		Color color = isActive ? Color.white : GrayColor;
		ItemSprite.color = color;
		frameSprite.color = color;
	}

	private void Show(GameConfig.PresentItemType type, uint id, uint num, bool isShowNum)
	{
		cachedGameObject.SetActive(true);
		SetFrame();
		string name = "present_icon_" + type.ToString().ToLower();
		bool hasId = type == GameConfig.PresentItemType.Gem_Limited || type == GameConfig.PresentItemType.GashaTicket || type == GameConfig.PresentItemType.LotteryTicket;
		ItemSprite.spriteName = hasId ? name + "_" + id : name;
		numLabel.text = isShowNum && num > 0 ? "x" + num : string.Empty;
	}

	// An icon given the black frame keeps it when it is filled again (the arena result's floors).
	private void SetFrame()
	{
		isBlackFrame |= ed.presentIconType == ExternalData.PresentIconType.Black_Frame;
		frameSprite.spriteName = isBlackFrame ? "present_frame_black" : "present_frame";
	}

	// The id within the item's type (the ticket or the limited gem).
	private static uint BoxItemId(Net.BoxData box)
	{
		switch ((GameConfig.PresentItemType)box.type)
		{
		case GameConfig.PresentItemType.GashaTicket:
			return box.g_ticket_id;
		case GameConfig.PresentItemType.Gem_Limited:
			return box.jewel_limited_id;
		default:
			return box.id;
		}
	}
}
