using System;
using UnityEngine;
using UnityEngine.Purchasing;

// Deriving this class from IStoreListener enables it to receive messages from Unity Purchasing.
public class AdRemover : MonoBehaviour, IStoreListener
{
    // Your products IDs.
    public static string _productID = "adRemover";
    /// <summary>
    /// Store ids for the single non-consumable product registered under _productID; both stores use
    /// the same string.
    /// </summary>
    private static string _productNameApple = "com.torlera.adremover";
    private static string _productNameGooglePlay = "com.torlera.adremover";

    /// <summary>
    /// Static, so the store state is shared by all instances and a second InitializePurchasing
    /// returns at once.
    /// </summary>
    private static IStoreController _storeController;
    private static IExtensionProvider _storeExtensionProvider;
    
    public static System.Action<bool> OnPurchaseDone;

    /// <summary>
    /// Set on success and on failure alike, so it means the attempt has ended, not that purchasing
    /// works.
    /// </summary>
    public bool InitializationDone;

    //
    // PUBLIC METHODS
    //

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            InitializationDone = true;
            return;
        }

        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(_productID, ProductType.NonConsumable, new IDs() { { _productNameApple, AppleAppStore.Name }, { _productNameGooglePlay, GooglePlay.Name } });

        // The outcome arrives asynchronously through OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }
    
    public bool IsInitialized()
    {
        return _storeController != null && _storeExtensionProvider != null;
    }

    public void Buy()
    {
        BuyProductID(_productID);
    }

    /// <summary>
    /// Ads are off when the product has a receipt, a 24-hour pause is running, or the saved
    /// AdsRemoved flag is set. The last two are local and count before the store is ready.
    /// </summary>
    public bool NoAds()
    {
        bool result = false;

        if (IsInitialized())
        {
            Product product = _storeController.products.WithID(_productID);

            if (product != null)
            {
                result = product.hasReceipt;
            }
        }

        return result || AdsDelayed() || Ixrito.Persistence.PersistenceManager<PersistentData>.Data.AdsRemoved;
    }

    public void DelayAds()
    {
        // Saves the pause start as DateTime.ToBinary text. AdsDelayed and DelayTimeLeft read it
        // back with long.Parse and FromBinary, so all three must keep this format.
        Ixrito.Persistence.PersistenceManager<PersistentData>.Data.NoAdsTime = DateTime.Now.ToBinary().ToString();
    }

    /// <summary>
    /// Stays empty until the store is initialized and has metadata for the product.
    /// </summary>
    public string GetPrice()
    {
        string text = string.Empty;
        if (IsInitialized())
        {
            Product product = _storeController.products.WithID(_productID);
            if (product != null)
            {
                if (product.metadata != null)
                {
                    text = product.metadata.localizedPriceString;
                }
            }
        }
        return text;
    }

    /// <summary>
    /// Counts only the store receipt, unlike NoAds, which also counts the pause and the saved flag.
    /// Returns false until initialized.
    /// </summary>
    public bool Bought()
    {
        bool result = false;
        if (IsInitialized())
        {
            Product product = _storeController.products.WithID(_productID);
            if (product != null)
            {
                if (product != null)
                {
                    result = product.hasReceipt;
                }
            }
        }
        return result;
    }

    public bool AdsDelayed()
    {
        DateTime time;

        long boo = long.Parse(Ixrito.Persistence.PersistenceManager<PersistentData>.Data.NoAdsTime);
        time = DateTime.FromBinary(boo);

        // The pause lasts 24 hours, inclusive: paused at 08:00, ads stay off through 08:00 the
        // next day and return just after.
        return (DateTime.Now - time).TotalHours <= 24;
    }

    public string DelayTimeLeft()
    {
        DateTime time;

        long boo = long.Parse(Ixrito.Persistence.PersistenceManager<PersistentData>.Data.NoAdsTime);
        time = DateTime.FromBinary(boo);

        // Paused 3 h 20 min ago leaves 20 h 40 min, shown as "20:40". Seconds are dropped, so 30 s
        // left shows "00:00".
        TimeSpan diff = new TimeSpan(24, 0, 0) - (DateTime.Now - time);
        return string.Empty + diff.Hours.ToString("D2") + ":" + diff.Minutes.ToString("D2");
    }

    //
    // PRIVATE METHODS
    //

    void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing system's products collection.
            Product product = _storeController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
                _storeController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
                // ... report the product look-up failure situation  
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                // No store callback follows this branch, so callers waiting on OnPurchaseDone get
                // false right away.
                if (OnPurchaseDone != null)
                {
                    OnPurchaseDone(false);
                }
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or retrying initiailization.
            Debug.Log("BuyProductID FAIL. Not initialized.");
            if (OnPurchaseDone != null)
            {
                OnPurchaseDone(false);
            }
        }
    }

    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = _storeExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) =>
            {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    //
    //  --- IStoreListener
    //
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        _storeController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        _storeExtensionProvider = extensions;

        // Set only after both references are stored, so IsInitialized is already true when a
        // caller sees this flag.
        InitializationDone = true;
    }

    /// <summary>
    /// Also marks the attempt as ended; IsInitialized stays false, so later Buy calls report false.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        InitializationDone = true;
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }
    
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Ordinal comparison against _productID. Any other product reports false but is still
        // completed.
        if (String.Equals(args.purchasedProduct.definition.id, _productID, StringComparison.Ordinal))
        {
            Debug.Log(String.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            if (OnPurchaseDone != null)
            {
                // Nothing is saved here; NoAds sees the purchase through the product receipt or
                // the saved AdsRemoved flag.
                OnPurchaseDone(true);
            }
        }
        else
        {
            if (OnPurchaseDone != null)
            {
                OnPurchaseDone(false);
            }
        }
        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Logs the store-specific id, not the general _productID.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        if (OnPurchaseDone != null)
        {
            OnPurchaseDone(false);
        }
    }
}
