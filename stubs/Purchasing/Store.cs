// Stand-in for Unity IAP's store side (UnityEngine.Purchasing: IStoreListener, IStoreController, IExtensionProvider, IAppleExtensions, Product and the result enums).
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum InitializationFailureReason { NoProductsAvailable }
    public enum PurchaseFailureReason { PaymentDeclined }
    public enum PurchaseProcessingResult { Complete }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }

        internal ProductDefinition(string id, string storeSpecificId)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
        }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; private set; }
    }

    /// <summary>
    /// The stand-in has no price list, so metadata stays null. A receipt exists once the store has delivered the product.
    /// </summary>
    public class Product
    {
        public ProductDefinition definition { get; private set; }
        /// <summary>
        /// Always null here; in Unity IAP an initialised product carries metadata such as
        /// localizedPriceString.
        /// </summary>
        public ProductMetadata metadata { get { return null; } }
        /// <summary>
        /// Always true in this stub, whatever the store lists.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
        public string receipt { get { return StandardPurchasingModule.ReceiptOf(definition.id); } }
        public bool hasReceipt { get { return receipt != null; } }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }
    }

    public class ProductCollection
    {
        internal List<Product> All = new List<Product>();

        public Product WithID(string id)
        {
            return All.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        internal PurchaseEventArgs(Product product)
        {
            purchasedProduct = product;
        }
    }

    /// <summary>
    /// The initialised store: controller and extensions in one. Paid products are delivered to ProcessPurchase,
    /// unpaid ones fail.
    /// </summary>
    internal class StoreController : IStoreController, IExtensionProvider, IAppleExtensions
    {
        #region MEMBERS //////////////////////////////////////////////////////////////////////////////
        private IStoreListener _listener;
        private ProductCollection _products = new ProductCollection();

        public ProductCollection products { get { return _products; } }
        #endregion

        #region METHODS //////////////////////////////////////////////////////////////////////////////
        internal StoreController(IStoreListener listener, List<ProductDefinition> definitions)
        {
            _listener = listener;
            foreach (ProductDefinition definition in definitions)
            {
                _products.All.Add(new Product(definition));
                // Products already owned come with their receipt, as the store reports them at start-up.
                if (StandardPurchasingModule.IsPaid(definition.id) && StandardPurchasingModule.ReceiptOf(definition.id) == null)
                {
                    StandardPurchasingModule.IssueReceipt(definition.id);
                }
            }
        }

        /// <summary>
        /// Answers within the call, calling ProcessPurchase or OnPurchaseFailed before
        /// InitiatePurchase returns; Unity IAP answers later, once the store replies.
        /// </summary>
        public void InitiatePurchase(Product product)
        {
            if (StandardPurchasingModule.IsPaid(product.definition.id))
            {
                Deliver(product);
            }
            else
            {
                _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            // Returns this controller for every extension type asked for, whatever the platform.
            return (T)(IStoreExtension)this;
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            foreach (Product product in _products.All)
            {
                if (StandardPurchasingModule.IsPaid(product.definition.id))
                {
                    Deliver(product);
                }
            }
            callback(true);
        }

        private void Deliver(Product product)
        {
            StandardPurchasingModule.IssueReceipt(product.definition.id);
            // The PurchaseProcessingResult returned by the listener is ignored here.
            _listener.ProcessPurchase(new PurchaseEventArgs(product));
        }
        #endregion
    }
}
