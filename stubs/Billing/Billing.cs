// Plain stand-in for the Android and iOS billing plug-ins (UnionAssets.FLE events, the
// AndroidInAppPurchaseManager and the IOSInAppPurchaseManager), a billing service. It answers on a
// later frame, as the real plug-in does, and every purchase unpaid: only a test's own call to
// SetPaidForTest may let one purchase of a product be paid. Prices come from the store's catalog.
using System.Collections.Generic;
using UnionAssets.FLE;
using UnityEngine;

namespace UnionAssets.FLE
{
	public class CEvent
	{
		public string name;
		public object data;
		public CEvent(string name, object data) { this.name = name; this.data = data; }
	}

	public delegate void DataEventHandlerFunction(CEvent e);

	public class EventDispatcher : MonoBehaviour
	{
		readonly Dictionary<string, List<DataEventHandlerFunction>> listeners = new Dictionary<string, List<DataEventHandlerFunction>>();
		readonly Queue<CEvent> pending = new Queue<CEvent>();

		public void addEventListener(string eventName, DataEventHandlerFunction handler)
		{
			if (!listeners.ContainsKey(eventName)) listeners[eventName] = new List<DataEventHandlerFunction>();
			listeners[eventName].Add(handler);
		}
		public void removeEventListener(string eventName, DataEventHandlerFunction handler)
		{
			if (listeners.ContainsKey(eventName)) listeners[eventName].Remove(handler);
		}
		// The plug-in's one manager object, made on first use and kept across levels.
		protected static T Instance<T>(ref T instance) where T : EventDispatcher
		{
			if (instance == null)
			{
				GameObject go = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(go);
				instance = go.AddComponent<T>();
			}
			return instance;
		}

		// Answered on the next frame.
		protected void DispatchLater(string eventName, object data) { pending.Enqueue(new CEvent(eventName, data)); }

		void Update()
		{
			int count = pending.Count;
			for (int i = 0; i < count; i++)
			{
				CEvent e = pending.Dequeue();
				if (!listeners.ContainsKey(e.name)) continue;
				foreach (DataEventHandlerFunction h in listeners[e.name].ToArray()) h(e);
			}
		}
	}
}

public class GooglePurchaseTemplate
{
	public string SKU;
}

public class GoogleProductTemplate
{
	public string SKU;
	public string price = string.Empty;
}

public class BillingResult
{
	public bool isSuccess;
	public string message;
	public GooglePurchaseTemplate purchase;
	public BillingResult(bool isSuccess, string message, string sku = null)
	{
		this.isSuccess = isSuccess; this.message = message;
		if (sku != null) purchase = new GooglePurchaseTemplate { SKU = sku };
	}
}

public class AndroidInventory
{
	internal readonly Dictionary<string, GoogleProductTemplate> products = new Dictionary<string, GoogleProductTemplate>();
	internal readonly HashSet<string> purchased = new HashSet<string>();
	public GoogleProductTemplate GetProductDetails(string SKU)
	{
		GoogleProductTemplate p;
		return products.TryGetValue(SKU, out p) ? p : new GoogleProductTemplate { SKU = SKU };
	}
	public bool IsProductPurchased(string SKU) { return purchased.Contains(SKU); }
}

public class AndroidInAppPurchaseManager : EventDispatcher
{
	public const string ON_BILLING_SETUP_FINISHED = "BillingReady";
	public const string ON_RETRIEVE_PRODUC_FINISHED = "ProductsLoaded";
	public const string ON_PRODUCT_PURCHASED = "PurchaseAnswered";
	public const string ON_PRODUCT_CONSUMED = "ConsumeAnswered";

	// The store's catalog (product id to price), as the store console would hold it; kept by the device.
	public static readonly Dictionary<string, string> catalog = new Dictionary<string, string>();
	// Products the store account owns: only paid purchases land here, and it outlives the device.
	static readonly HashSet<string> owned = new HashSet<string>();
	static readonly HashSet<string> paidForTest = new HashSet<string>();
	static AndroidInAppPurchaseManager _instance;
	static AndroidInAppPurchaseManager() { Host.OnReset(() => { catalog.Clear(); paidForTest.Clear(); }); }

	readonly List<string> requested = new List<string>();
	public readonly AndroidInventory inventory = new AndroidInventory();
	public bool IsInventoryLoaded { get; private set; }

	public static AndroidInAppPurchaseManager instance { get { return Instance(ref _instance); } }

	// Only a test may call this: the next purchase of this product is paid.
	public static void SetPaidForTest(string SKU) { paidForTest.Add(SKU); }

	public void addProduct(string SKU) { if (!requested.Contains(SKU)) requested.Add(SKU); }
	public void loadStore(string base64EncodedPublicKey) { DispatchLater(ON_BILLING_SETUP_FINISHED, new BillingResult(true, "Store ready")); }
	public void retrieveProducDetails()
	{
		foreach (string sku in requested)
		{
			string price;
			inventory.products[sku] = new GoogleProductTemplate { SKU = sku, price = catalog.TryGetValue(sku, out price) ? price : string.Empty };
			if (owned.Contains(sku)) inventory.purchased.Add(sku);
		}
		IsInventoryLoaded = true;
		DispatchLater(ON_RETRIEVE_PRODUC_FINISHED, new BillingResult(true, "Products loaded"));
	}
	public void purchase(string SKU)
	{
		if (!paidForTest.Remove(SKU))
		{
			DispatchLater(ON_PRODUCT_PURCHASED, new BillingResult(false, "Payment declined: no payment was made."));
			return;
		}
		owned.Add(SKU);
		inventory.purchased.Add(SKU);
		DispatchLater(ON_PRODUCT_PURCHASED, new BillingResult(true, "Paid", SKU));
	}
	public void consume(string SKU)
	{
		bool had = inventory.purchased.Remove(SKU);
		owned.Remove(SKU);
		DispatchLater(ON_PRODUCT_CONSUMED, had ? new BillingResult(true, "Consumed", SKU) : new BillingResult(false, "Nothing to consume: the product is not owned"));
	}
}

public class IOSInAppPurchaseManager : EventDispatcher
{
	public const string TRANSACTION_COMPLETE = "TransactionAnswered";
	static IOSInAppPurchaseManager _instance;
	public static IOSInAppPurchaseManager instance { get { return Instance(ref _instance); } }
	// Unpaid, like every purchase here; the answer goes to whoever listens for it.
	public void buyProduct(string productId) { DispatchLater(TRANSACTION_COMPLETE, new BillingResult(false, "Payment declined: no payment was made.")); }
}
