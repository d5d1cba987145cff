// Stand-in for the Android native plug-in's billing (AndroidInAppPurchaseManager, AndroidInventory, BillingResult, GooglePurchaseTemplate): products are listed; a purchase answers unpaid unless a test marked it paid.
using System;
using System.Collections.Generic;

public class GooglePurchaseTemplate
{
	public string SKU;
	public string OriginalJson;
	public string Signature;
}

public class BillingResult
{
	public BillingResult(bool isSuccess, GooglePurchaseTemplate purchase) { IsSuccess = isSuccess; Purchase = purchase; }

	public bool IsSuccess { get; private set; }
	public GooglePurchaseTemplate Purchase { get; private set; }
}

public class AndroidInventory
{
	public readonly List<string> Products = new List<string>();
	internal readonly Dictionary<string, GooglePurchaseTemplate> purchases = new Dictionary<string, GooglePurchaseTemplate>();

	public bool IsProductPurchased(string SKU) { return purchases.ContainsKey(SKU); }

	public GooglePurchaseTemplate GetPurchaseDetails(string SKU)
	{
		GooglePurchaseTemplate p;
		return purchases.TryGetValue(SKU, out p) ? p : null;
	}
}

public class AndroidInAppPurchaseManager
{
	public static readonly AndroidInAppPurchaseManager Client = new AndroidInAppPurchaseManager();

	public static event Action<BillingResult> ActionProductPurchased;
	public static event Action<BillingResult> ActionRetrieveProducsFinished;

	public readonly AndroidInventory Inventory = new AndroidInventory();
	readonly Dictionary<string, GooglePurchaseTemplate> paidByTest = new Dictionary<string, GooglePurchaseTemplate>();

	// For tests only: the next Purchase of this SKU answers paid, with this receipt.
	public void TestSetPaid(string SKU, string originalJson, string signature)
	{
		paidByTest[SKU] = new GooglePurchaseTemplate { SKU = SKU, OriginalJson = originalJson, Signature = signature };
	}

	public void AddProduct(string SKU) { if (!Inventory.Products.Contains(SKU)) Inventory.Products.Add(SKU); }

	/// <summary>
	/// Empty here; the real manager binds to the Google Play billing service and reports when setup
	/// finishes.
	/// </summary>
	public void Connect() { }

	public void RetrieveProducDetails()
	{
		if (ActionRetrieveProducsFinished != null) ActionRetrieveProducsFinished(new BillingResult(true, null));
	}

	/// <summary>
	/// Answers at once and in the same call, with no store dialog, where the real manager waits for
	/// the user and Google Play.
	/// </summary>
	public void Purchase(string SKU)
	{
		GooglePurchaseTemplate p;
		BillingResult result = new BillingResult(false, null);
		if (paidByTest.TryGetValue(SKU, out p))
		{
			paidByTest.Remove(SKU);
			Inventory.purchases[SKU] = p;
			result = new BillingResult(true, p);
		}
		if (ActionProductPurchased != null) ActionProductPurchased(result);
	}

	public void Consume(string SKU) { Inventory.purchases.Remove(SKU); }
}
