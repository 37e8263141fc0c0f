// Stand-in for the Soomla store and the phone's billing service. Every purchase answers unpaid
// (cancelled); only a test's own call (Billing.PayNextPurchase) makes the next one paid.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Soomla
{
    public static class SoomlaUtils
    {
        public static void LogDebug(string tag, string message) => UnityEngine.Debug.Log(tag + ": " + message.TrimEnd('='));
    }
}

namespace Soomla.Store
{
    public interface IStoreAssets
    {
        int GetVersion();
        VirtualCurrency[] GetCurrencies();
        VirtualGood[] GetGoods();
        VirtualCurrencyPack[] GetCurrencyPacks();
        VirtualCategory[] GetCategories();
    }

    public abstract class VirtualItem
    {
        public string Name, Description, ItemId;
        protected VirtualItem(string name, string description, string itemId) { Name = name; Description = description; ItemId = itemId; }
    }
    public class VirtualCurrency : VirtualItem { public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { } }
    public class PurchaseWithMarket
    {
        public string ProductId; public double Price;
        public PurchaseWithMarket(string productId, double price) { ProductId = productId; Price = price; }
    }
    public abstract class PurchasableVirtualItem : VirtualItem
    {
        public PurchaseWithMarket PurchaseType;
        protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseWithMarket purchase) : base(name, description, itemId) { PurchaseType = purchase; }
    }
    public class VirtualCurrencyPack : PurchasableVirtualItem
    {
        public int CurrencyAmount; public string CurrencyItemId;
        public VirtualCurrencyPack(string name, string description, string itemId, int amount, string currencyItemId, PurchaseWithMarket purchase)
            : base(name, description, itemId, purchase) { CurrencyAmount = amount; CurrencyItemId = currencyItemId; }
    }
    public abstract class VirtualGood : PurchasableVirtualItem { protected VirtualGood(string n, string d, string id, PurchaseWithMarket p) : base(n, d, id, p) { } }
    public class LifetimeVG : VirtualGood { public LifetimeVG(string n, string d, string id, PurchaseWithMarket p) : base(n, d, id, p) { } }
    public class EquippableVG : LifetimeVG { public EquippableVG(string n, string d, string id, PurchaseWithMarket p) : base(n, d, id, p) { } }
    public class UpgradeVG : VirtualGood { public UpgradeVG(string n, string d, string id, PurchaseWithMarket p) : base(n, d, id, p) { } }
    public class VirtualCategory
    {
        public string Name; public List<string> GoodItemIds;
        public VirtualCategory(string name, List<string> goodItemIds) { Name = name; GoodItemIds = goodItemIds; }
    }

    public static class StoreEvents
    {
        public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };
        public static Action<PurchasableVirtualItem> OnMarketRefund = delegate { };
        public static Action<PurchasableVirtualItem, string> OnItemPurchased = delegate { };
        public static Action<EquippableVG> OnGoodEquipped = delegate { };
        public static Action<EquippableVG> OnGoodUnEquipped = delegate { };
        public static Action<VirtualGood, UpgradeVG> OnGoodUpgrade = delegate { };
        public static Action OnBillingSupported = delegate { };
        public static Action OnBillingNotSupported = delegate { };
        public static Action<PurchasableVirtualItem> OnMarketPurchaseStarted = delegate { };
        public static Action<PurchasableVirtualItem> OnItemPurchaseStarted = delegate { };
        public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged = delegate { };
        public static Action<VirtualGood, int, int> OnGoodBalanceChanged = delegate { };
        public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate { };
        public static Action OnRestoreTransactionsStarted = delegate { };
        public static Action<bool> OnRestoreTransactionsFinished = delegate { };
        public static Action OnSoomlaStoreInitialized = delegate { };
        public static Action OnIabServiceStarted = delegate { };
        public static Action OnIabServiceStopped = delegate { };
    }

    public static class SoomlaStore
    {
        internal static readonly Dictionary<string, PurchasableVirtualItem> items = new Dictionary<string, PurchasableVirtualItem>();
        public static bool Initialized { get; private set; }

        public static bool Initialize(IStoreAssets assets)
        {
            foreach (var item in assets.GetCurrencyPacks().Cast<PurchasableVirtualItem>().Concat(assets.GetGoods())) items[item.ItemId] = item;
            Initialized = true;
            StoreEvents.OnSoomlaStoreInitialized();
            return true;
        }
        public static void StartIabServiceInBg() => StoreEvents.OnIabServiceStarted();
        public static void StopIabServiceInBg() => StoreEvents.OnIabServiceStopped();
    }

    public static class StoreInventory
    {
        public static void BuyItem(string itemId) => BuyItem(itemId, "");
        public static void BuyItem(string itemId, string payload)
        {
            // This stub logs an unknown item id and returns, unlike Soomla, which throws
            // VirtualItemNotFoundException.
            if (!SoomlaStore.items.TryGetValue(itemId, out var item)) { UnityEngine.Debug.LogError("billing: no item " + itemId); return; }
            StoreEvents.OnMarketPurchaseStarted(item);
            if (Billing.paidNext)
            {
                Billing.paidNext = false;
                UnityEngine.Player.Print("[billing] " + itemId + " paid");
                // Only OnMarketPurchase fires here, while in Soomla a paid purchase also gives the
                // item and fires the balance-changed and OnItemPurchased events.
                StoreEvents.OnMarketPurchase(item, payload, new Dictionary<string, string>());
            }
            else
            {
                UnityEngine.Player.Print("[billing] " + itemId + " not paid: the purchase is cancelled");
                StoreEvents.OnMarketPurchaseCancelled(item);
            }
        }
    }

    /// <summary>The billing service answers unpaid; only a test's own call makes the next purchase paid.</summary>
    public static class Billing
    {
        internal static bool paidNext;
        public static void PayNextPurchase() => paidNext = true;
    }
}
