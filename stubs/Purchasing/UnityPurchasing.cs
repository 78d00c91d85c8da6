// Stand-in for Unity IAP's set-up (UnityEngine.Purchasing: UnityPurchasing, StandardPurchasingModule, ConfigurationBuilder, IDs): a store that answers "unpaid" unless a test marks a product paid.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { NonConsumable }

    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    /// <summary>
    /// Store-specific ids of one product, by store name.
    /// </summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private Dictionary<string, string> _idByStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores)
            {
                _idByStore[store] = id;
            }
        }

        internal string For(string store, string fallback)
        {
            string id;
            return _idByStore.TryGetValue(store, out id) ? id : fallback;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return _idByStore.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class ConfigurationBuilder
    {
        internal List<ProductDefinition> Products = new List<ProductDefinition>();

        private ConfigurationBuilder() { }

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            Products.Add(new ProductDefinition(id, storeIDs.For(StandardPurchasingModule.StoreName, id)));
            return this;
        }
    }

    /// <summary>
    /// Holds what the store knows: which products the player has paid for and the receipts it has issued.
    /// </summary>
    public class StandardPurchasingModule
    {
        #region MEMBERS //////////////////////////////////////////////////////////////////////////////
        private static StandardPurchasingModule _instance;
        private static HashSet<string> _paid = new HashSet<string>();
        private static Dictionary<string, string> _receipts = new Dictionary<string, string>();
        #endregion

        #region METHODS //////////////////////////////////////////////////////////////////////////////
        public static StandardPurchasingModule Instance()
        {
            if (_instance == null)
            {
                _instance = new StandardPurchasingModule();
            }
            return _instance;
        }

        /// <summary>
        /// TEST ONLY: the store's records now say the player has paid for this product (general id).
        /// </summary>
        public static void MarkPaid(string productId)
        {
            _paid.Add(productId);
        }

        /// <summary>
        /// TEST ONLY: forgets every payment and receipt.
        /// </summary>
        public static void Reset()
        {
            _paid.Clear();
            _receipts.Clear();
        }

        internal static string StoreName
        {
            get
            {
                switch (Application.platform)
                {
                    case RuntimePlatform.IPhonePlayer:
                    case RuntimePlatform.OSXPlayer:
                        return AppleAppStore.Name;
                    case RuntimePlatform.Android:
                        return GooglePlay.Name;
                    default:
                        return "fake";
                }
            }
        }

        internal static bool IsPaid(string productId)
        {
            return _paid.Contains(productId);
        }

        internal static string ReceiptOf(string productId)
        {
            string receipt;
            return _receipts.TryGetValue(productId, out receipt) ? receipt : null;
        }

        internal static void IssueReceipt(string productId)
        {
            _receipts[productId] = "{\"Store\":\"" + StoreName + "\",\"TransactionID\":\"" + Guid.NewGuid().ToString("N") + "\"}";
        }
        #endregion
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// Calls the listener back at once: initialised with the listed products, or failed when none is listed.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.Products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
            }
            else
            {
                StoreController store = new StoreController(listener, builder.Products);
                listener.OnInitialized(store, store);
            }
        }
    }
}
