// Stand-in for Prime31's store billing plug-in (Prime31, Prime31.IAP): unpaid - every purchase is cancelled unless a test sets standInPaymentSucceeds.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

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

		// The store's key that signs each receipt (the server stand-in verifies with its public half, rules.json
		// store_public_key), as the store signs the purchase data it hands back.
		const string SigningKey =
			"-----BEGIN PRIVATE KEY-----\n" +
			"MIIEvAIBADANBgkqhkiG9w0BAQEFAASCBKYwggSiAgEAAoIBAQCeo5/x0QyOTnLb\n" +
			"EID9y03hHeKE+YXaniEUs4ql6sFV8qW+ulW1uxeiM0HSGy/T6FLkbQXZjCpyhrh6\n" +
			"HAqO79uxnrpEuvXmpAHerbITe7yrsQw7wiMoaLH7uniu06gMdRhPW+MCmvKlNAJp\n" +
			"XJkL+7FMEC8rlyYEwZyWL3NChmyF9XIuGkpCtBWT8gKeOa9jppeawOzoxCfFLZl4\n" +
			"hzHEtx77qNSCpFo82E1NNro/JiCIv5Tonye9Hi5rHp5waqyHnARGY8/PQczNqGlN\n" +
			"a/WkKwTXWIY6Q2O7SnEIrSTvJlQwkt9SBYcd8A9qWvAJSeNc1FlErZyA718Cfwfh\n" +
			"dKLNVM6JAgMBAAECggEAK30Tpcj3NjPPTLqTgf+v09zLckStKydaTkCB68YVRiiE\n" +
			"w2p1gKJPckm265BEZkU0JCa3CdJg+JByFheF1XVvtpua2KigLKAdWxwmyyyKpk6c\n" +
			"2ez4kmVRFX8jAlpHoVKgXXEFJHuxtRQy7QtTcXOIQR/Wro56/6bL9GgBouUS7w3R\n" +
			"wZwlQsexdAo7QRQd2qXoxtF32ZvQOcGkkCCUnzkTd2vnmzx+qJb27xZBxxpd11DZ\n" +
			"a3rXUVoB7XTWaQlkkELSDSuZ15EdtLSs5+0uPwoyQFSphV0LEawlWKv76Tzk16PP\n" +
			"oNMqKnJpY9wtxdun5ilTDkZrXPpLtjFh6ub2dEOUOQKBgQDNuOKBD97wqD+qq6X5\n" +
			"jwSwJMCTJJpL4jGoalhZoPBVVbK9s/kOPaxNYI1ZBOXccOWrb5PawsRn68ukFToG\n" +
			"gl/yADPpi82NbUsnvPevd/p2LZ+VFFwvNaU3Zb2t3w7H2EAYA8du1CrZddCjlkQ0\n" +
			"7ZDHgCsPm9otp3zNLNtYsu2mmwKBgQDFaPcNzykYyMMjmyc7iJo3wjsTeWOKs4IF\n" +
			"fe/aORGr3Em3hXSjf+AdlyZcZFdHdeK8aZDcWZn+BQbySwF9VHCsvCV7sRoPllzy\n" +
			"ur6REBzRbUsGuIwXC21wgzKn3O0Vq6vnL6cRgtgbgUVWiYP18Hx2jrZzbQ2LoY4K\n" +
			"T7PNUflfqwKBgEpKkSmQhK8d41gMArU7y7KcoxrAJiRvPAWY2e0MLJ50g0b0nmVh\n" +
			"Kj8LNiBGn4fbEWW2totSuMDaq0DHFZxSKrnnDtgxT3raVEC2gi/QwRc6ZJ3eq2e1\n" +
			"FMQLrtMCcYED/Clv++5vGkZLwJvC4UDH5ffVtjc9zi2chXpGz7OZci8vAoGAM8eS\n" +
			"dbbOysduF9rMcZslCFcT88m1SF5JTnN4BD9P2UpQs6h3raMO//Pzhexz0DSlolH2\n" +
			"QzXlZHGhHtB5tYv+efBnzIfplAkWnDxLW/Vj+bK3KS4i4LCIpihjkxApx7NdxagE\n" +
			"JF2znZNMwqQTTuEjZF2Okbwa/3MCtMWvHb3QsT0CgYAGwe5cFKeeakGJfOrmsqCm\n" +
			"m2QPsCBuiqD5/q6RYrnxJu/pqBGLy76nff8RF3FOecZnARKUFs32eSDbSoz5NJs5\n" +
			"YxG423jdHYEgo9dQDydKtlln9uq8OLyoz+tQ92y21h13cjJVRHnWoB9MqVA352wY\n" +
			"VOVXBudfVJKKEX1QbU2FpQ==\n" +
			"-----END PRIVATE KEY-----";

		static string Sign(string data)
		{
			using (RSA rsa = RSA.Create())
			{
				rsa.ImportFromPem(SigningKey);
				return Convert.ToBase64String(rsa.SignData(Encoding.UTF8.GetBytes(data), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1));
			}
		}

		readonly Dictionary<string, KeyValuePair<IAPPurchase, Action<PurchaseStatus, IAPPurchase>>> pending = new Dictionary<string, KeyValuePair<IAPPurchase, Action<PurchaseStatus, IAPPurchase>>>();

		// The store's prices (yen) of the products it sells.
		static readonly Dictionary<string, long> prices = new Dictionary<string, long>
		{
			{ "jewel_005", 500 }, { "jewel_060", 4800 }, { "jewel_rookie", 1200 }, { "jewel_rookie2", 2400 },
		};

		// The store knows every id it is asked for, with its price from the table (none listed: 0).
		public void RequestProductData(string[] productIds, Action<List<IAPProduct>> completionHandler)
		{
			standInLog.Add("RequestProductData " + string.Join(",", productIds));
			var list = new List<IAPProduct>();
			foreach (string id in productIds)
			{
				long yen;
				prices.TryGetValue(id, out yen);
				list.Add(new IAPProduct(id, id) { price = "¥" + yen, priceAmountMicros = yen * 1000000, currencyCode = "JPY", currencySymbol = "¥" });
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
			string originalJson = "{\"orderId\":\"" + orderId + "\",\"productId\":\"" + productId + "\",\"developerPayload\":\"" + developerPayload + "\"}";
			var purchase = new IAPPurchase
			{
				productId = productId,
				orderId = orderId,
				developerPayload = developerPayload,
				originalJson = originalJson,
				signature = Sign(originalJson),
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
