/*
 * Tests a Store on a scene object, filled with one currency, two products, a pack and an in-app
 * product, that reports each listener callback as a short string in told so tests can assert both
 * stock and event order. Tests cover catalogue lookup, giving, taking and equipping, each
 * transaction kind, billing through the OpenIAB test double, keyed JSON storage, a timed gift, and
 * calls sent by SendMessage. xUnit builds a new instance for every test, so each test starts with
 * an empty told and zero stock. Host.Step runs after components are added and before they are
 * used.
 */
using System.Collections.Generic;
using Market;
using OnePF;
using UnityEngine;
using Xunit;

public class StoreTests : SceneTest, IStoreListener
{
	/// <summary>
	/// Each listener method appends one entry, for example "+2 item-1" for a stock increase of 2 on
	/// item-1.
	/// </summary>
	readonly List<string> told = new List<string>();
	readonly Store store;
	readonly Currency coins = new Currency { Id = "currency-1" };
	readonly Product item1 = new Product { Id = "item-1" }, item2 = new Product { Id = "item-2" };
	readonly ProductPack pack = new ProductPack { Id = "pack-1" };
	/// <summary>
	/// Only this product sets IdIAP, so it is the only sku the billing test expects to be mapped.
	/// </summary>
	readonly Product iap = new Product { Id = "android.test.purchased", IdIAP = "android.test.purchased" };

	/// <summary>The store as its caller sets it up: on a GameObject, with the catalogue that Market.Test names.</summary>
	public StoreTests()
	{
		store = Add<Store>("Store");
		Host.Step();
		// The pack holds 1 item-2 and 10 coins, which the pack test relies on: 8 coins, minus the
		// price of 5, plus 10 makes 13.
		pack.Items.Add(new PackItem { item = "item-2", quantity = 1 });
		pack.Items.Add(new PackItem { item = "currency-1", quantity = 10 });
		store.AddCurrency(coins);
		store.AddProduct(new[] { item1, item2, pack, iap });
		store.AddListener(this);
	}

#pragma warning disable xUnit1013
	/// <summary>
	/// The xUnit1013 warning is turned off around these members because they must be public to
	/// implement IStoreListener but are not tests.
	/// </summary>
	public void TransactionBegin(ITransaction t) { told.Add("begin"); }
	public void TransactionSuccess(ITransaction t) { told.Add("success"); }
	public void TransactionFail(ITransaction t) { told.Add("fail"); }
	public void TransactionEnd(ITransaction t) { told.Add("end"); }
	public void StockIncrease(Product p, float q) { told.Add("+" + q + " " + p.Id); }
	public void StockDecrease(Product p, float q) { told.Add("-" + q + " " + p.Id); }
	public void ProductEquipped(Product p) { told.Add("equip " + p.Id); }
	public void ProductUnequipped(Product p) { told.Add("unequip " + p.Id); }
#pragma warning restore xUnit1013

	[Fact]
	public void CatalogueAndStock()
	{
		Assert.Same(store, Store.Instance);
		Assert.Same(pack, store.FindProduct<ProductPack>("pack-1"));
		Assert.Null(store.FindProduct<ProductPack>("item-1"));
		Assert.Same(coins, store.FindCurrency("currency-1"));
		// Giving currency records no entry in told, and giving an id that is in neither catalogue
		// returns false.
		Assert.True(store.Give("item-1", 2));
		Assert.True(store.Give("currency-1", 5));
		Assert.False(store.Give("nothing", 5));
		Assert.True(store.Equip(item1));
		// Taking more than is held fails: 3 item-1 against 2, and 6 coins against 5.
		Assert.False(store.Take(item1, 3));
		Assert.False(store.Take(coins, 6));
		// Taking the last 2 item-1 also unequips it, so the later Equip and Unequip calls both
		// return false.
		Assert.True(store.Take(item1, 2));
		Assert.Equal(new float[] { 0, 5 }, new[] { item1.Quantity, coins.Stock });
		Assert.False(item1.Equipped);
		Assert.False(store.Equip(item1));
		Assert.False(store.Unequip(item1));
		Assert.Equal(new[] { "+2 item-1", "equip item-1", "-2 item-1", "unequip item-1" }, told);
	}

	[Fact]
	public void GiftGivesOnceWhenBuyOnce()
	{
		store.Buy(new TransactionGift(2, item1, true));
		// The second buy-once gift fails because item-1 is already held, leaving the quantity at
		// 2.
		store.Buy(new TransactionGift(2, item1, true));
		Assert.Equal(2, item1.Quantity);
		Assert.Equal(new[] { "begin", "+2 item-1", "success", "end", "begin", "fail", "end" }, told);
	}

	[Fact]
	public void VirtualBuyNeedsEnoughCurrency()
	{
		coins.Stock = 15;
		// Each buy costs 10 coins for 2 item-1: 15 drops to 5, so the second buy fails and changes
		// nothing.
		store.Buy(new TransactionVirtual(5, 2, item1, coins, false));
		store.Buy(new TransactionVirtual(5, 2, item1, coins, false));
		Assert.Equal(new float[] { 2, 5 }, new[] { item1.Quantity, coins.Stock });
		Assert.Equal(new[] { "success", "fail" }, told.FindAll(s => s == "success" || s == "fail"));
	}

	[Fact]
	public void PackBuyGivesThePackAndEachOfItsItems()
	{
		coins.Stock = 8;
		store.Buy(new TransactionVirtualPack(5, 1, pack, coins, false));
		Assert.Equal(new float[] { 1, 1, 13 }, new[] { pack.Quantity, item2.Quantity, coins.Stock });
		coins.Stock = 4;
		store.Buy(new TransactionVirtualPack(5, 1, pack, coins, false));
		Assert.Equal(new float[] { 1, 4 }, new[] { pack.Quantity, coins.Stock });
		// The fail entry is second to last because end is always recorded after it.
		Assert.Equal("fail", told[told.Count - 2]);
	}

	[Fact]
	public void SeveralTransactionsSucceedOnlyTogether()
	{
		store.Buy(new TransactionMultiple(new[] { new TransactionGift(1, item1, false), new TransactionGift(1, item2, false) }));
		Assert.Equal(new[] { "begin", "+1 item-1", "+1 item-2", "success", "end" }, told);
		told.Clear();
		// item-1 is already held after the first call, so its buy-once gift fails and the whole
		// transaction fails.
		store.Buy(new TransactionMultiple(new[] { new TransactionGift(1, item1, true), new TransactionGift(1, pack, false) }));
		Assert.Equal(new[] { "begin", "fail", "end", "+1 pack-1" }, told);
	}

	StoreOpenIAB Billing()
	{
		// The billing component goes on the store's object with its market key field set.
		StoreOpenIAB billing = Add<StoreOpenIAB>(store, "m_marketKey", "market-key");
		Host.Step();
		return billing;
	}

	[Fact]
	public void InAppPurchasePaysOnlyWhenPaid()
	{
		Billing();
		// No purchase has been armed with PayNextPurchase yet, so both in-app buys fail and give
		// nothing.
		store.Buy(new TransactionOpenIAB(iap, 1, false));
		store.Buy(new TransactionPackOpenIAB(iap, new[] { new TransactionGift(3, item2, false) }, false));
		Assert.Equal(new float[] { 0, 0 }, new[] { iap.Quantity, item2.Quantity });
		OpenIAB.PayNextPurchase();
		store.Buy(new TransactionOpenIAB(iap, 1, false));
		OpenIAB.PayNextPurchase();
		// The paid pack gives the in-app product (now 2) as well as its gift of 3 item-2.
		store.Buy(new TransactionPackOpenIAB(iap, new[] { new TransactionGift(3, item2, false) }, false));
		Assert.Equal(new float[] { 2, 3 }, new[] { iap.Quantity, item2.Quantity });
		store.Buy(new TransactionPackOpenIAB(iap, new[] { new TransactionGift(3, item2, false) }, true));
		store.Buy(new TransactionOpenIAB(item1, 4, false));
		OpenIAB.PayNextPurchase();
		store.Buy(new TransactionOpenIAB(iap, 1, false));
		Assert.Equal(new float[] { 3, 3, 0 }, new[] { iap.Quantity, item2.Quantity, item1.Quantity });
		// The buy of item-1 records neither success nor fail, so there are six entries for seven
		// buys.
		Assert.Equal(new[] { "fail", "fail", "success", "success", "fail", "success" }, told.FindAll(s => s == "success" || s == "fail"));
	}

	[Fact]
	public void BillingMapsSkusStartsWithTheKeyConsumesAndUnbinds()
	{
		// A purchase is paid and left owned before billing starts; once started, nothing remains
		// owned.
		OpenIAB.init(new Options());
		OpenIAB.PayNextPurchase();
		OpenIAB.purchaseProduct("android.test.purchased", string.Empty);
		StoreOpenIAB billing = Billing();
		Assert.Empty(OpenIAB.Owned.GetAllPurchases());
		Assert.Equal(new[] { "android.test.purchased" }, OpenIAB.MappedSkus.Keys);
		// The market key is passed under the Google store key.
		Assert.Equal("market-key", OpenIAB.StartedWith.storeKeys[OpenIAB_Android.STORE_GOOGLE]);
		OpenIAB.PayNextPurchase();
		store.Buy(new TransactionOpenIAB(iap, 1, false));
		Assert.Equal(1, iap.Quantity);
		Assert.Empty(OpenIAB.Owned.GetAllPurchases());
		// Destroying the billing object clears the start options.
		Object.Destroy(billing.gameObject);
		Assert.Null(OpenIAB.StartedWith);
	}

	StorageSJSON Storage(string file, string key)
	{
		StorageSJSON storage = Make<StorageSJSON>("Storage", "m_filePath", file, "m_key", key);
		Host.Step();
		return storage;
	}

	[Fact]
	public void StorageSavesAndReadsBackByKey()
	{
		// A fresh file name per run keeps this test from reading files left by others.
		string file = "store-" + System.Guid.NewGuid() + ".json", error;
		coins.Stock = 42.5f;
		item1.Quantity = 3;
		StorageSJSON storage = Storage(file, "key-1");
		storage.SetCurrency(coins);
		storage.SetProduct(item1);
		coins.Stock = 1;
		// Only the last value set before Save is written, so the file holds 1 coin, not 1 on top
		// of 42.5.
		storage.SetCurrency(coins);
		Assert.True(storage.Save(out error));
		coins.Stock = 0;
		item1.Quantity = 0;
		StorageSJSON other = Storage(file, "key-2");
		// Reading with a different key fails and leaves the currency at 0.
		Assert.False(other.Read(out error));
		Assert.Equal("Key does not match", error);
		Assert.Equal(0, other.GetCurrency("currency-1").Stock);
		StorageSJSON reader = Storage(file, "key-1");
		Assert.True(reader.Read(out error));
		Assert.Equal(1, reader.GetCurrency("currency-1").Stock);
		Assert.Equal(3, reader.GetProduct("item-1").Quantity);
		coins.Stock = 99;
		// Saving with key-2 replaces the file, which key-2 can then read back as 99 coins.
		other.SetCurrency(coins);
		Assert.True(other.Save(out error));
		coins.Stock = 0;
		other = Storage(file, "key-2");
		Assert.True(other.Read(out error));
		Assert.Equal(99, other.GetCurrency("currency-1").Stock);
		Assert.False(Storage("missing.json", "key-1").Read(out error));
		Assert.Equal("File does not exists", error);
	}

	[Fact]
	public void TimedGiftGivesOnceItsWaitHasPassed()
	{
		TimedGift gift = Make<TimedGift>("Gift", "m_currencyId", "currency-1", "m_gift", 5f, "m_secondsToWait", 90f);
		float received = 0;
		gift.GiftReceived += coinsReceived => received += coinsReceived;
		Host.Step();
		Assert.Equal(0, coins.Stock);
		// Setting the reward date 100 seconds back passes the 90 second wait, so the next steps
		// give 5 coins once and raise GiftReceived with 5.
		gift.RewardDate = System.DateTime.Now.AddSeconds(-100);
		Host.Step(2);
		Assert.Equal(new float[] { 5, 5 }, new[] { coins.Stock, received });
	}

	[Fact]
	public void ExampleCallsReachedBySendMessage()
	{
		// The assertions fix the stock after each group of messages sent to the Market.Test
		// component on the store's object.
		Add<Market.Test>(store);
		GameObject o = store.gameObject;
		float[] Stock() { return new[] { coins.Stock, item1.Quantity, item2.Quantity, pack.Quantity, iap.Quantity }; }
		o.SendMessage("Coins");
		o.SendMessage("Virtual");
		Assert.Equal(new float[] { 490, 2, 0, 0, 0 }, Stock());
		o.SendMessage("Pack");
		o.SendMessage("Gift");
		o.SendMessage("Multiple");
		Assert.Equal(new float[] { 500, 5, 2, 1, 0 }, Stock());
		o.SendMessage("IAP");
		o.SendMessage("Consume");
		Assert.Equal(new float[] { 500, 0, 2, 1, 0 }, Stock());
	}
}
