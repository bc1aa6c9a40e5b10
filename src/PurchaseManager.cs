// Buying jewels through the store: the store plug-in's product manager and the purchase pages (age entry,
// parental consent, the jewel pack list).
using UnityEngine;

public class PurchaseManager : SingleObject<PurchaseManager>
{
	public Prime31.IAP.ProductManager productManager = new Prime31.IAP.ProductManager();
	[System.NonSerialized]
	public PurchasePageManager ppm;

	// The purchase pages are a prefab, as the common layer is.
	void Awake()
	{
		ppm = Instantiate(Resources.Load<PurchasePageManager>("Prefabs/Purchase/PurchasePageManager"), transform);
	}
}
