// Buying jewels through the store: the store plug-in's product manager and the purchase pages (age entry,
// parental consent, the jewel pack list).
using UnityEngine;

public class PurchaseManager : SingleObject<PurchaseManager>
{
	public Prime31.IAP.ProductManager productManager = new Prime31.IAP.ProductManager();
	public PurchasePageManager ppm;

	void Awake()
	{
		if (ppm == null)
		{
			ppm = gameObject.AddComponent<PurchasePageManager>();
		}
	}
}
