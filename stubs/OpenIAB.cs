// Stands in for OpenIAB, the open in-app billing plugin (OnePF), as a store that is paid nothing:
// init reports billing supported; a purchase fails (purchaseFailedEvent) and the store knows no
// price, so an inventory query fails (queryInventoryFailedEvent). All answers come at once.
// Stand-in only: OpenIAB.SetTestPurchase(sku, succeeds) and OpenIAB.SetTestPrice(sku, price), for a
// test's own call to let a purchase succeed or give a price; the inventory then holds that price.
using System;
using System.Collections.Generic;

namespace OnePF
{
    public enum OptionsVerifyMode { VERIFY_EVERYTHING }

    public enum SearchStrategy { INSTALLER_THEN_BEST_FIT }

    public class Options
    {
        public int checkInventoryTimeoutMs;
        public int discoveryTimeoutMs;
        public bool checkInventory;
        public OptionsVerifyMode verifyMode;
        public string[] prefferedStoreNames;
        public string[] availableStoreNames;
        public Dictionary<string, string> storeKeys;
        public SearchStrategy storeSearchStrategy;
    }

    public class OpenIAB_Android
    {
        public const string STORE_GOOGLE = "com.google.play";
        public const string STORE_YANDEX = "com.yandex.store";
        public const string STORE_SLIDEME = "SlideME";
    }

    public class SkuDetails
    {
        public string Price { get; private set; }

        internal SkuDetails(string price)
        {
            Price = price;
        }
    }

    public class Purchase
    {
        public string Sku { get; private set; }

        internal Purchase(string sku)
        {
            Sku = sku;
        }
    }

    public class Inventory
    {
        readonly Dictionary<string, SkuDetails> skuMap = new Dictionary<string, SkuDetails>();

        internal void AddSkuDetails(string sku, SkuDetails details)
        {
            skuMap[sku] = details;
        }

        /// <summary>The details of a queried SKU the store knows, or null.</summary>
        public SkuDetails GetSkuDetails(string sku)
        {
            SkuDetails details;
            return skuMap.TryGetValue(sku, out details) ? details : null;
        }
    }

    public class OpenIABEventManager
    {
        public static event Action billingSupportedEvent;
        public static event Action<string> billingNotSupportedEvent;
        public static event Action<Inventory> queryInventorySucceededEvent;
        public static event Action<string> queryInventoryFailedEvent;
        public static event Action<Purchase> purchaseSucceededEvent;
        public static event Action<int, string> purchaseFailedEvent;
        public static event Action<Purchase> consumePurchaseSucceededEvent;
        public static event Action<string> consumePurchaseFailedEvent;

        internal static void BillingSupported()
        {
            if (billingSupportedEvent != null) billingSupportedEvent();
        }

        internal static void QueryInventorySucceeded(Inventory inventory)
        {
            if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(inventory);
        }

        internal static void QueryInventoryFailed(string error)
        {
            if (queryInventoryFailedEvent != null) queryInventoryFailedEvent(error);
        }

        internal static void PurchaseSucceeded(Purchase purchase)
        {
            if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase);
        }

        internal static void PurchaseFailed(int errorCode, string errorMessage)
        {
            if (purchaseFailedEvent != null) purchaseFailedEvent(errorCode, errorMessage);
        }
    }

    public class OpenIAB
    {
        static readonly Dictionary<string, bool> testPurchases = new Dictionary<string, bool>();
        static readonly Dictionary<string, string> testPrices = new Dictionary<string, string>();

        /// <summary>Stand-in only: a test lets purchases of sku succeed (or fail again).</summary>
        public static void SetTestPurchase(string sku, bool succeeds)
        {
            testPurchases[sku] = succeeds;
        }

        /// <summary>Stand-in only: a test gives sku a price (null: the store knows none).</summary>
        public static void SetTestPrice(string sku, string price)
        {
            testPrices[sku] = price;
        }

        public static void mapSku(string sku, string storeName, string storeSku)
        {
        }

        public static void init(Options options)
        {
            OpenIABEventManager.BillingSupported();
        }

        public static void purchaseProduct(string sku, string developerPayload = "")
        {
            bool succeeds;
            if (testPurchases.TryGetValue(sku, out succeeds) && succeeds)
                OpenIABEventManager.PurchaseSucceeded(new Purchase(sku));
            else
                OpenIABEventManager.PurchaseFailed(1, "The purchase of " + sku + " was not paid");
        }

        public static void queryInventory(string[] skus)
        {
            Inventory inventory = new Inventory();
            bool anyPrice = false;
            foreach (string sku in skus)
            {
                string price;
                if (testPrices.TryGetValue(sku, out price) && price != null)
                {
                    inventory.AddSkuDetails(sku, new SkuDetails(price));
                    anyPrice = true;
                }
            }
            if (anyPrice)
                OpenIABEventManager.QueryInventorySucceeded(inventory);
            else
                OpenIABEventManager.QueryInventoryFailed("No price is known for " + string.Join(", ", skus));
        }
    }
}
