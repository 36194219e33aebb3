// Stand-in for the OpenIAB billing plug-in (namespace OnePF): no store is reached here. It answers
// unpaid: a purchase before init is not supported, and after init it fails, unless a test's own
// call to PayNextPurchase makes the next one pay. The inventory it is asked for is what was bought
// and not consumed.
using System;
using System.Collections.Generic;

namespace OnePF
{
	public enum OptionsVerifyMode { VERIFY_EVERYTHING, VERIFY_SKIP, VERIFY_ONLY_KNOWN }

	public class Options
	{
		public OptionsVerifyMode verifyMode;
		public bool checkInventory;
		public Dictionary<string, string> storeKeys = new Dictionary<string, string>();
	}

	public class Purchase
	{
		public string Sku { get; private set; }

		public Purchase(string sku) { Sku = sku; }
	}

	public class Inventory
	{
		readonly List<Purchase> m_purchases;

		public Inventory(IEnumerable<Purchase> purchases) { m_purchases = new List<Purchase>(purchases); }

		public List<Purchase> GetAllPurchases() { return new List<Purchase>(m_purchases); }
	}

	public static class OpenIAB_Android
	{
		public const string STORE_GOOGLE = "google";
	}

	public static class OpenIABEventManager
	{
		public static event Action<Purchase> purchaseSucceededEvent;
		public static event Action<string> purchaseFailedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<Inventory> queryInventorySucceededEvent;

		internal static void Succeeded(Purchase p) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(p); }
		internal static void Failed(string error) { if (purchaseFailedEvent != null) purchaseFailedEvent(error); }
		internal static void NotSupported(string error) { if (billingNotSupportedEvent != null) billingNotSupportedEvent(error); }
		internal static void InventoryQueried(Inventory inventory) { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(inventory); }
	}

	public static class OpenIAB
	{
		static bool s_payNext;

		/// <summary>Store SKU by SKU, as mapped.</summary>
		public static readonly Dictionary<string, string> MappedSkus = new Dictionary<string, string>();
		/// <summary>The options billing was started with; null until init and after unbindService.</summary>
		public static Options StartedWith { get; private set; }
		/// <summary>What was bought and not yet consumed.</summary>
		public static Inventory Owned { get { return new Inventory(s_owned); } }
		static readonly List<Purchase> s_owned = new List<Purchase>();

		/// <summary>A test's own call: the next purchase pays.</summary>
		public static void PayNextPurchase() { s_payNext = true; }

		public static void mapSku(string sku, string storeName, string storeSku) { MappedSkus[sku] = storeSku; }

		public static void init(Options options) { StartedWith = options; }

		public static void unbindService() { StartedWith = null; }

		public static void purchaseProduct(string sku, string developerPayload)
		{
			if (StartedWith == null)
			{
				OpenIABEventManager.NotSupported("Billing is not set up");
				return;
			}
			if (!s_payNext)
			{
				OpenIABEventManager.Failed("Not paid");
				return;
			}
			s_payNext = false;
			Purchase p = new Purchase(sku);
			s_owned.Add(p);
			OpenIABEventManager.Succeeded(p);
		}

		/// <summary>Answers with what is owned, once billing is set up.</summary>
		public static void queryInventory()
		{
			if (StartedWith != null)
				OpenIABEventManager.InventoryQueried(Owned);
		}

		public static void consumeProduct(Purchase purchase) { s_owned.Remove(purchase); }
	}
}
