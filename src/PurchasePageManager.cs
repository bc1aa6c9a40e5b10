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

	void Open(GameObject page)
	{
		foreach (GameObject root in new[] { rootPageAgeConfirm, rootPageAgeReconfirm, rootPageAgeError, rootPageAgeRegistryComplete, rootPageParentAgreePaymentConfirm, rootPageJewellPurchase })
		{
			if (root != null)
			{
				root.SetActive(root == page);
			}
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
}
