// Stands in for Prime31's Google in-app billing plugin (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo): nothing is ever paid unless tests set StandInPaid.
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

public class GooglePurchase
{
	public enum GooglePurchaseState
	{
		Purchased
	}

	public string orderId;
	public string productId;
	public string developerPayload;
	public string originalJson;
	public string signature;
	public GooglePurchaseState purchaseState;
}

public class GoogleSkuInfo
{
	public string productId;
	public string price;
	public string priceCurrencyCode;
}

public class GoogleIABManager : MonoBehaviour
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string, int> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	internal static void BillingSupported()
	{
		if (billingSupportedEvent != null)
			billingSupportedEvent();
	}

	internal static void QueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		if (queryInventorySucceededEvent != null)
			queryInventorySucceededEvent(purchases, skus);
	}

	internal static void PurchaseSucceeded(GooglePurchase purchase)
	{
		if (purchaseSucceededEvent != null)
			purchaseSucceededEvent(purchase);
	}

	internal static void PurchaseFailed(string error, int response)
	{
		if (purchaseFailedEvent != null)
			purchaseFailedEvent(error, response);
	}

	internal static void ConsumePurchaseSucceeded(GooglePurchase purchase)
	{
		if (consumePurchaseSucceededEvent != null)
			consumePurchaseSucceededEvent(purchase);
	}

	internal static void ConsumePurchaseFailed(string error)
	{
		if (consumePurchaseFailedEvent != null)
			consumePurchaseFailedEvent(error);
	}
}

public static class GoogleIAB
{
	// Only test code sets this: then a purchase goes through (as a local order) instead of being cancelled.
	public static bool StandInPaid = false;

	// Items bought while StandInPaid was set and not yet consumed.
	static readonly Dictionary<string, GooglePurchase> owned = new Dictionary<string, GooglePurchase>();
	static int orderCount;

	public static void init(string publicKey)
	{
		// Always reports billing as supported on the next frame and ignores the key, whereas
		// Prime31's plugin first binds to the Google Play billing service and can raise
		// billingNotSupportedEvent instead.
		PluginCallbacks.Later(GoogleIABManager.BillingSupported);
	}

	// Answers with the owned items and, for each known sku, the price written in the game's product list, in the
	// currency of the device's country (the device stand-in's getCountryCode), as the store does on a phone.
	public static void queryInventory(string[] skus)
	{
		List<GooglePurchase> purchases = new List<GooglePurchase>(owned.Values);
		List<GoogleSkuInfo> infos = new List<GoogleSkuInfo>();
		Dictionary<string, string> prices = ListedPrices();
		string currency = Currency();
		foreach (string sku in skus)
		{
			if (prices.ContainsKey(sku))
				infos.Add(new GoogleSkuInfo { productId = sku, price = prices[sku], priceCurrencyCode = currency });
		}
		// The query always succeeds here, so queryInventoryFailedEvent is never raised; on a
		// device the store can fail the query.
		PluginCallbacks.Later(() => GoogleIABManager.QueryInventorySucceeded(purchases, infos));
	}

	public static void purchaseProduct(string sku, string developerPayload)
	{
		if (!StandInPaid)
		{
			PluginCallbacks.Later(() => GoogleIABManager.PurchaseFailed("User canceled. (response: -1005:User cancelled)", -1005));
			return;
		}
		if (owned.ContainsKey(sku))
		{
			PluginCallbacks.Later(() => GoogleIABManager.PurchaseFailed("Unable to buy item (response: 7:Item Already Owned)", 7));
			return;
		}
		orderCount++;
		GooglePurchase purchase = new GooglePurchase();
		purchase.orderId = "local." + orderCount;
		purchase.productId = sku;
		purchase.developerPayload = developerPayload;
		purchase.purchaseState = GooglePurchase.GooglePurchaseState.Purchased;
		// Left empty, whereas a purchase from Google Play carries the store's signature of
		// originalJson.
		purchase.signature = string.Empty;
		purchase.originalJson = Prime31.Json.jsonEncode(new Dictionary<string, object> {
			{ "orderId", purchase.orderId }, { "productId", sku }, { "purchaseState", 0 }, { "developerPayload", developerPayload } });
		owned[sku] = purchase;
		PluginCallbacks.Later(() => GoogleIABManager.PurchaseSucceeded(purchase));
	}

	public static void consumeProduct(string sku)
	{
		GooglePurchase purchase;
		if (owned.TryGetValue(sku, out purchase))
		{
			owned.Remove(sku);
			PluginCallbacks.Later(() => GoogleIABManager.ConsumePurchaseSucceeded(purchase));
		}
		else
		{
			PluginCallbacks.Later(() => GoogleIABManager.ConsumePurchaseFailed("Item not owned: " + sku));
		}
	}

	public static void consumeProducts(string[] skus)
	{
		foreach (string sku in skus)
			consumeProduct(sku);
	}

	static string Currency()
	{
		object country;
		Engine.AndroidReturns.TryGetValue("getCountryCode", out country);
		switch (("" + country).ToUpperInvariant())
		{
			case "IN": return "INR";
			case "CN": return "CNY";
			case "VN": return "VND";
			default: return "USD";
		}
	}

	static Dictionary<string, string> ListedPrices()
	{
		Dictionary<string, string> prices = new Dictionary<string, string>();
		UnityEngine.Object list = Resources.Load("Xmls/InApp/purchaserewardsGoogle");
		if (list == null)
			return prices;
		foreach (XElement product in XDocument.Parse(list.ToString()).Descendants("product"))
		{
			XAttribute sku = product.Attribute("sku");
			XAttribute price = product.Attribute("price");
			if (sku != null && price != null)
				prices[sku.Value] = price.Value;
		}
		return prices;
	}
}
