using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using System;
using UniRx;

/// <summary>
/// Handles the single non-consumable no-ads product through Unity IAP.
/// </summary>
public class IAPManager : MonoBehaviour, IStoreListener
{
    public static string kProductIDNonConsumable =
        "com.tornelix.noads";

    /// <summary>
    /// Static so the store connection outlives this component and is set up once per run.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    /// <summary>
    /// ReactiveProperty notifies only on change, so the same message twice in a row is not pushed
    /// again.
    /// </summary>
    public ReactiveProperty<string> purchaseSuccessMsg = new ReactiveProperty<string>();

    /// <summary>
    /// Singleton; any later copy destroys its GameObject.
    /// </summary>
    public static IAPManager instance;
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores,
        // followed by any number of individual stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Now we're ready to initialize Unity IAP.
        builder.AddProduct(kProductIDNonConsumable, ProductType.NonConsumable);

        // Asynchronous; OnInitialized or OnInitializeFailed follows, and IsInitialized stays false
        // until then.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyNonConsumable()
    {
        // Buy the non-consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductIDNonConsumable);
    }

    void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                // The panel shows only when a purchase really starts; ProcessPurchase or
                // OnPurchaseFailed hides it.
                LoadingPanel.instance.Show(true);
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
                // ... report the product look-up failure situation  
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
            // retrying initiailization.
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    /// <summary>
    /// Ownership is read from the store receipt each run, not saved locally.
    /// </summary>
    public bool HasPurchasedNoAds()
    {
        return IsPurchased(kProductIDNonConsumable);
    }

    public bool IsPurchased(string productId)
    {
        // Before initialization this reports the product as not purchased.
        if (!IsInitialized())
        {
            return false;
        }

        for(int i = 0; i < m_StoreController.products.all.Length; i++)
        {
            Product product = m_StoreController.products.all[i];
            // A product counts as owned only if the store holds a receipt for it.
            if(product.hasReceipt && string.Equals(product.definition.id, kProductIDNonConsumable, StringComparison.Ordinal))
            {
                return true;
            }
        }

        return false;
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
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

            // The restore callback hides this panel again, whatever the result.
            LoadingPanel.instance.Show(true);
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) =>{
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                LoadingPanel.instance.Show(false);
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
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    /// <summary>
    /// Purchasing then stays uninitialized, so buying and restoring only log failures.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Also called for restored and previously unfinished purchases, not only new ones.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        LoadingPanel.instance.Show(false);
        // A non-consumable product has been purchased by this user.
        if (string.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // The success message needs a receipt; without one, nothing is shown.
            if (args.purchasedProduct.hasReceipt)
            {
                purchaseSuccessMsg.Value = "YOUR PURCHASE WAS SUCCESSFULLY PROCESSED.";
            }
        } else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
            // Every other product id is reported as unrecognized.
            purchaseSuccessMsg.Value = "UNRECOGNIZED PRODUCT.";
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Is useful when saving purchased products to the cloud, 
        // and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        LoadingPanel.instance.Show(false);
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        // Only the no-ads product gets a user-facing failure message.
        if (string.Equals(product.definition.id, kProductIDNonConsumable, StringComparison.Ordinal))
        {
            purchaseSuccessMsg.Value = "SOMETHING WENT WRONG TRYING TO PROCESS PURCHASE.";
        }
    }
}
