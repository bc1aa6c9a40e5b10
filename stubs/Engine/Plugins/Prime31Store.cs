// Stand-in for Prime31's store billing plug-in (Prime31, Prime31.IAP): unpaid - every purchase is cancelled unless a test sets standInPaymentSucceeds.
using System;
using System.Collections.Generic;

namespace Prime31
{
	public class IAPProduct
	{
		public string productId;
		public string title;
		public string price;
		public string description;
		public string currencySymbol;
		public string currencyCode;
		public long priceAmountMicros;

		public IAPProduct() { }

		public IAPProduct(string productId, string title)
		{
			this.productId = productId;
			this.title = title;
		}
	}
}

namespace Prime31.IAP
{
	public enum PurchaseStatus
	{
		Succeeded,
		Failed,
		Cancelled,
		Deferred,
	}

	public class IAPPurchase
	{
		public string productId;
		public string orderId;
		public string developerPayload;
		public string originalJson;
		public string signature;
	}

	public class ProductManager
	{
		// Not Prime31 members: only tests set these; standInLog records what the store was asked.
		public static bool standInPaymentSucceeds;
		public static List<string> standInLog = new List<string>();

		readonly Dictionary<string, KeyValuePair<IAPPurchase, Action<PurchaseStatus, IAPPurchase>>> pending = new Dictionary<string, KeyValuePair<IAPPurchase, Action<PurchaseStatus, IAPPurchase>>>();

		// The store knows every id it is asked for, with no price.
		public void RequestProductData(string[] productIds, Action<List<IAPProduct>> completionHandler)
		{
			standInLog.Add("RequestProductData " + string.Join(",", productIds));
			var list = new List<IAPProduct>();
			foreach (string id in productIds)
			{
				list.Add(new IAPProduct(id, id) { price = "0", currencyCode = "JPY", currencySymbol = "¥" });
			}
			completionHandler(list);
		}

		// purchaseHandler gets the payment's result; once the game calls FinishPendingTransaction, consumeHandler gets the consumption's.
		public void PurchaseNonConsumable(string productId, string developerPayload, Action<PurchaseStatus, IAPPurchase> purchaseHandler, Action<PurchaseStatus, IAPPurchase> consumeHandler)
		{
			standInLog.Add("PurchaseNonConsumable " + productId);
			if (!standInPaymentSucceeds)
			{
				purchaseHandler(PurchaseStatus.Cancelled, null);
				return;
			}
			string orderId = "standin-" + Guid.NewGuid().ToString("N");
			var purchase = new IAPPurchase
			{
				productId = productId,
				orderId = orderId,
				developerPayload = developerPayload,
				originalJson = "{\"orderId\":\"" + orderId + "\",\"productId\":\"" + productId + "\",\"developerPayload\":\"" + developerPayload + "\"}",
				signature = string.Empty,
			};
			pending[productId] = new KeyValuePair<IAPPurchase, Action<PurchaseStatus, IAPPurchase>>(purchase, consumeHandler);
			purchaseHandler(PurchaseStatus.Succeeded, purchase);
		}

		public void FinishPendingTransaction(string productId)
		{
			standInLog.Add("FinishPendingTransaction " + productId);
			KeyValuePair<IAPPurchase, Action<PurchaseStatus, IAPPurchase>> p;
			if (!pending.TryGetValue(productId, out p))
			{
				return;
			}
			pending.Remove(productId);
			if (p.Value != null)
			{
				p.Value(PurchaseStatus.Succeeded, p.Key);
			}
		}
	}
}
