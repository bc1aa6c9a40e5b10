// The purchase pages over the shop and battle screens: the age entry and its checks, the parental consent
// and the list of jewel packs. Opening one shows it alone.
using UnityEngine;

public class PurchasePageManager : MonoBehaviour
{
	public GameObject rootPageAgeConfirm;
	public GameObject rootPageAgeReconfirm;
	public GameObject rootPageAgeError;
	public GameObject rootPageAgeRegistryComplete;
	public GameObject rootPageParentAgreePaymentConfirm;
	public GameObject rootPageJewellPurchase;
	public InfiniteScrollJewellPurchaseList dataPageJewellPurchase;
	public UIInput inputBirthday;
	public UILabel labelBirthday;

	string birthday;
	// The screen whose page opened the open page, and its mode then.
	ManagerPageBase owner;
	TransitMode ownerMode;

	ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
	SceneManager sm { get { return SingleObject<SceneManager>.instance; } }

	// No page shows before one is asked for.
	void Awake()
	{
		Open(null);
	}

	void Open(GameObject page)
	{
		foreach (GameObject root in new[] { rootPageAgeConfirm, rootPageAgeReconfirm, rootPageAgeError, rootPageAgeRegistryComplete, rootPageParentAgreePaymentConfirm, rootPageJewellPurchase })
		{
			if (root != null)
			{
				root.SetActive(root == page);
			}
		}
		owner = page == null ? null : sm.GetNowSceneCache();
		ownerMode = owner == null ? TransitMode.Transit_NONE : owner.transitMode;
	}

	// The open page closes when its screen goes on to another page or scene.
	void LateUpdate()
	{
		if ((object)owner != null && (owner == null || !owner.gameObject.activeInHierarchy || owner.transitMode != ownerMode))
		{
			Open(null);
		}
	}

	public void OpenAgeConfirm()
	{
		Open(rootPageAgeConfirm);
	}

	public void OpenAgeReconfirm()
	{
		Open(rootPageAgeReconfirm);
	}

	public void OpenAgeError()
	{
		Open(rootPageAgeError);
	}

	public void OpenAgeRegistryComplete()
	{
		Open(rootPageAgeRegistryComplete);
	}

	public void OpenParentAgreePaymentConfirm()
	{
		Open(rootPageParentAgreePaymentConfirm);
	}

	// The packs the store knows (asked for by the product check before this page opens).
	public void OpenJewelPurchase()
	{
		Open(rootPageJewellPurchase);
		dataPageJewellPurchase.UpdateItems(false);
	}

	public void OpenJewelPurchaseBattle()
	{
		Open(rootPageJewellPurchase);
		dataPageJewellPurchase.UpdateItems(true);
	}

	// The pages run over the shop or over a battle: each step has a mode in both.
	void TransitTo(TransitMode shop, TransitMode battle)
	{
		sm.TransitTo(sm.GetNowSceneCache() is BattlePageManager ? battle : shop);
	}

	// The age entry's OK: a valid birthday (yyyyMMdd) is shown back to confirm, anything else opens the error.
	public void OnClickAgeConfirmOk()
	{
		birthday = inputBirthday.value;
		if (!ed.checkBirthday(birthday))
		{
			TransitTo(TransitMode.Shop_AgeError, TransitMode.Battle_Shop_AgeError);
			return;
		}
		labelBirthday.text = birthday.Substring(0, 4) + "/" + birthday.Substring(4, 2) + "/" + birthday.Substring(6, 2);
		TransitTo(TransitMode.Shop_AgeReconfirm, TransitMode.Battle_Shop_AgeReconfirm);
	}

	// Back to the entry: the error page's OK, the reconfirm page's correction.
	public void OnClickAgeReenter()
	{
		TransitTo(TransitMode.Shop_AgeConfirm, TransitMode.Battle_Shop_AgeConfirm);
	}

	// The confirmed birthday gives the age (whole years to today) that the purchase checks read.
	public void OnClickAgeReconfirmOk()
	{
		if (birthday == null || !ed.checkBirthday(birthday))
		{
			OnClickAgeReenter();
			return;
		}
		PlayerPrefs.SetInt("PlayerAge", (int.Parse(TimeUtility.GetNow().ToString("yyyyMMdd")) - int.Parse(birthday)) / 10000);
		PlayerPrefs.Save();
		TransitTo(TransitMode.Shop_AgeRegistryComplete, TransitMode.Battle_Shop_AgeRegistryComplete);
	}

	// Under twenty a parent's consent comes first.
	public void OnClickAgeRegistryCompleteOk()
	{
		if (ed.getBirthdayCondition == ExternalData.BirthdayCondition.UnderTwenty)
		{
			TransitTo(TransitMode.Shop_ParentAgreePaymentConfirm, TransitMode.Battle_Shop_ParentAgreePaymentConfirm);
			return;
		}
		OnClickParentAgreePaymentConfirmOk();
	}

	public void OnClickParentAgreePaymentConfirmOk()
	{
		TransitTo(TransitMode.Shop_JewellPurchase, TransitMode.Battle_Shop_JewellPurchase);
	}

	// Leaves the purchase: the shop's menu, or the battle's continue question.
	public void OnClickClosePurchase()
	{
		BattlePageManager bpm = sm.GetNowSceneCache() as BattlePageManager;
		if (bpm != null)
		{
			bpm.OnClickCloseJewelPurchaseWindow();
			return;
		}
		sm.TransitTo(TransitMode.Shop_MenuTop);
	}
}
