/*
 * Stand-in for the billing SDK (Soomla.Store): no store is reached. Initialize registers the
 * currencies and packs of the game's IStoreAssets by item id; StoreInventory keeps balances in
 * memory; a market purchase completes nothing (the player never pays here), so balances stay and
 * OnItemPurchased is not raised. OnItemPurchased is a public static delegate so that a test may
 * raise it as a paid purchase.
 */
using System;
using System.Collections.Generic;

namespace Soomla.Store {
    public interface IStoreAssets {
        int GetVersion();
        VirtualCurrency[] GetCurrencies();
        VirtualGood[] GetGoods();
        VirtualCurrencyPack[] GetCurrencyPacks();
        VirtualCategory[] GetCategories();
    }

    public class PurchaseType { }

    public class PurchaseWithMarket : PurchaseType {
        public string ProductId;
        public double Price;

        public PurchaseWithMarket(string productId, double price) {
            ProductId = productId;
            Price = price;
        }
    }

    public class VirtualItem {
        public string Name;
        public string Description;
        public string ItemId;

        protected VirtualItem(string name, string description, string itemId) {
            Name = name;
            Description = description;
            ItemId = itemId;
        }
    }

    public class VirtualCurrency : VirtualItem {
        public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
    }

    public class PurchasableVirtualItem : VirtualItem {
        public PurchaseType PurchaseType;

        protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId) {
            PurchaseType = purchaseType;
        }
    }

    public class VirtualCurrencyPack : PurchasableVirtualItem {
        public int CurrencyAmount;
        public string CurrencyItemId;

        public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount,
            string currencyItemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) {
            CurrencyAmount = currencyAmount;
            CurrencyItemId = currencyItemId;
        }
    }

    public class VirtualGood : PurchasableVirtualItem {
        protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType) { }
    }

    public class VirtualCategory { }

    public static class StoreEvents {
        public static Action<PurchasableVirtualItem, string> OnItemPurchased = delegate { };
    }

    public static class SoomlaStore {
        internal static readonly Dictionary<string, VirtualItem> items = new Dictionary<string, VirtualItem>();

        /// <summary>
        /// Registers the assets' currencies and packs; a new start of the in-memory store holds no
        /// balances and no listeners yet.
        /// </summary>
        public static void Initialize(IStoreAssets assets) {
            items.Clear();
            StoreInventory.balances.Clear();
            StoreEvents.OnItemPurchased = delegate { };
            foreach (VirtualCurrency c in assets.GetCurrencies())
                items[c.ItemId] = c;
            foreach (VirtualCurrencyPack p in assets.GetCurrencyPacks())
                items[p.ItemId] = p;
            foreach (VirtualGood g in assets.GetGoods())
                items[g.ItemId] = g;
        }

        /// <summary>
        /// There is no store to ask, so nothing is restored.
        /// </summary>
        public static void RestoreTransactions() { }

        public static bool TransactionsAlreadyRestored() {
            return false;
        }
    }

    public static class StoreInventory {
        internal static readonly Dictionary<string, int> balances = new Dictionary<string, int>();

        static VirtualItem Item(string itemId) {
            VirtualItem item;
            if (!SoomlaStore.items.TryGetValue(itemId, out item))
                throw new VirtualItemNotFoundException("itemId", itemId);
            return item;
        }

        /// <summary>
        /// A pack's amount goes to its currency; a currency changes itself.
        /// </summary>
        static void Change(string itemId, int amount) {
            VirtualItem item = Item(itemId);
            VirtualCurrencyPack pack = item as VirtualCurrencyPack;
            string currency = pack != null ? pack.CurrencyItemId : itemId;
            if (pack != null)
                amount *= pack.CurrencyAmount;
            int balance;
            balances.TryGetValue(currency, out balance);
            balances[currency] = Math.Max(0, balance + amount);
        }

        public static int GetItemBalance(string itemId) {
            VirtualItem item = Item(itemId);
            VirtualCurrencyPack pack = item as VirtualCurrencyPack;
            int balance;
            balances.TryGetValue(pack != null ? pack.CurrencyItemId : itemId, out balance);
            return balance;
        }

        public static void GiveItem(string itemId, int amount) { Change(itemId, amount); }
        public static void TakeItem(string itemId, int amount) { Change(itemId, -amount); }

        /// <summary>
        /// No market is reached: the purchase is never completed.
        /// </summary>
        public static void BuyItem(string itemId) {
            Item(itemId);
        }
    }

    public class VirtualItemNotFoundException : Exception {
        public VirtualItemNotFoundException(string lookupBy, string lookupVal)
            : base("Virtual item was not found when searching with " + lookupBy + "=" + lookupVal) { }
    }
}
