using UnityEngine;

/// <summary>
/// Sends tracking events to the ad-attribution service (none is linked here: each event is logged).
/// </summary>
public static class AdjustManager
{
	public static void PurchaseEvent(string eventToken, string productId, long priceAmountMicros, string currencyCode)
	{
		// The revenue is reported in whole currency units.
		double revenue = priceAmountMicros / 1000000.0;
		Debug.Log(string.Format("Adjust: event {0} product {1} revenue {2} {3}", eventToken, productId, revenue, currencyCode));
	}
}
