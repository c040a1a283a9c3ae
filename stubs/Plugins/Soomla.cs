// Stand-in for the Soomla store SDK (billing): the catalogue, item balances kept in PlayerPrefs,
// and a market that answers unpaid. Only a test's own call (CompleteMarketPurchase) makes it pay.
using System;
using System.Collections.Generic;
using UnityEngine;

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

        protected VirtualItem(string name, string description, string itemId)
        {
            Name = name;
            Description = description;
            ItemId = itemId;
        }
    }

    public class VirtualCurrency : VirtualItem
    {
        public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
    }

    public abstract class PurchaseType { }

    public class PurchaseWithMarket : PurchaseType
    {
        public string ProductId;
        public double Price;

        public PurchaseWithMarket(string productId, double price)
        {
            ProductId = productId;
            Price = price;
        }
    }

    public abstract class PurchasableVirtualItem : VirtualItem
    {
        public PurchaseType PurchaseType;

        protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId)
        {
            PurchaseType = purchaseType;
        }
    }

    public class VirtualCurrencyPack : PurchasableVirtualItem
    {
        public int CurrencyAmount;
        public string CurrencyItemId;

        public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType)
        {
            CurrencyAmount = currencyAmount;
            CurrencyItemId = currencyItemId;
        }
    }

    public abstract class VirtualGood : PurchasableVirtualItem
    {
        protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType) { }
    }

    public class VirtualCategory { }

    public static class StoreEvents
    {
        public static Action OnSoomlaStoreInitialized = delegate { };
        public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged = delegate { };
        public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };
    }

    public static class SoomlaStore
    {
        internal static readonly Dictionary<string, VirtualItem> items = new Dictionary<string, VirtualItem>();
        static readonly List<VirtualCurrencyPack> pending = new List<VirtualCurrencyPack>();

        public static void Initialize(IStoreAssets storeAssets)
        {
            // Only currencies and currency packs are indexed; goods and categories are ignored
            // here, unlike Soomla, which registers all of them.
            items.Clear();
            foreach (var c in storeAssets.GetCurrencies()) items[c.ItemId] = c;
            foreach (var p in storeAssets.GetCurrencyPacks()) items[p.ItemId] = p;
            StoreEvents.OnSoomlaStoreInitialized();
        }

        internal static void StartMarketPurchase(VirtualCurrencyPack pack)
        {
            Debug.Log("Market purchase started, not paid: " + pack.ItemId);
            // The purchase stays pending and pays nothing unless CompleteMarketPurchase is called
            // for it.
            pending.Add(pack);
        }

        /// <summary>For tests only: the market reports a started purchase of that item as paid.</summary>
        public static bool CompleteMarketPurchase(string itemId)
        {
            var pack = pending.Find(p => p.ItemId == itemId);
            if (pack == null) return false;
            pending.Remove(pack);
            StoreInventory.GiveItem(pack.CurrencyItemId, pack.CurrencyAmount);
            StoreEvents.OnMarketPurchase(pack, string.Empty, new Dictionary<string, string>());
            return true;
        }
    }

    public static class StoreInventory
    {
        static string Key(string itemId) => "soomla.balance." + itemId;

        /// <summary>
        /// An unknown item id gives 0 here, read from a plain PlayerPrefs key; Soomla's
        /// StoreInventory throws VirtualItemNotFoundException for it.
        /// </summary>
        public static int GetItemBalance(string itemId) => PlayerPrefs.GetInt(Key(itemId));

        public static void GiveItem(string itemId, int amount) => Change(itemId, amount);
        public static void TakeItem(string itemId, int amount) => Change(itemId, -amount);

        static void Change(string itemId, int amount)
        {
            int balance = GetItemBalance(itemId) + amount;
            PlayerPrefs.SetInt(Key(itemId), balance);
            PlayerPrefs.Save();
            if (SoomlaStore.items.TryGetValue(itemId, out var item) && item is VirtualCurrency currency)
                StoreEvents.OnCurrencyBalanceChanged(currency, balance, amount);
        }

        /// <summary>A pack sold through the market is not paid here: nothing is given.</summary>
        public static void BuyItem(string itemId)
        {
            // An unknown id, or an item that is not a currency pack, is ignored without an error,
            // unlike Soomla, which throws for an unknown id.
            if (SoomlaStore.items.TryGetValue(itemId, out var item) && item is VirtualCurrencyPack pack)
                SoomlaStore.StartMarketPurchase(pack);
        }
    }
}
