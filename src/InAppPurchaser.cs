using System;
using UnityEngine;

#if UNITY_PURCHASING
using UnityEngine.Purchasing;

// Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.
public class InAppPurchaser : MonoBehaviour, IStoreListener
{

    static IStoreController m_StoreController; // The Unity Purchasing system.
    static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.
	
    static Action<bool> mb;
    
    private bool restoreInProgress = true;

    private static InAppPurchaser instance = null;

    void Awake()
    {
        instance = this;
        restoreInProgress = true;
        DontDestroyOnLoad(gameObject);
    }

    void OnDestroy()
    {
        instance = null;
    }

    void Start()
    {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }

    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        Definitions.make_sure_defs_are_loaded();

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        foreach (var item in Definitions.shop.storeIdToItem)
        {
            if (item.Value.nonConsumable)
            {
                builder.AddProduct(item.Key, ProductType.NonConsumable);
            }
            else
            {
                builder.AddProduct(item.Key, ProductType.Consumable);
            }
        }

        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    public static void BuyProductID(string productId)
    {
        if (instance != null && instance.IsInitialized())
        {
            instance.restoreInProgress = false;
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.LogWarning("IAP::Purchasing:: product " + product.definition.id);

                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                // ... report the product look-up failure situation  
                Debug.LogWarning("IAP::Purchasing:: failed, product not found or not available for purchase");
            }
        }
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet.
            Debug.LogWarning("IAP::Purchasing:: service not initialized");
        }
    }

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
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions(delegate(bool result) {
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
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.LogWarning("IAP::Initialiation:: success");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;

        //set all the prices
        for (int i = 0; i < m_StoreController.products.all.Length; ++i)
        {
            var product = m_StoreController.products.all[i];
            ShopItemDefinition def = null;
            if (Definitions.shop.storeIdToItem.TryGetValue(product.definition.id, out def))
            {
                def.localizedPrice = product.metadata.localizedPriceString;
            }
        }
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.LogWarning("IAP::Initialiation:: fail with error: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        Debug.LogWarning("IAP::ProcessPurchase:: success " + args.purchasedProduct.definition.id + " while restore is: " + restoreInProgress);

        if (restoreInProgress)
        {
            //in case of restore we do not want to wait until the remove is delivered 
            GlobalEventManager.Events.InAppPurchaseTryAutoRestoreItem((args.purchasedProduct.definition.storeSpecificId));
            
        }
        else
        {
            ShopItemDefinition def = Definitions.shop.storeIdToItem[args.purchasedProduct.definition.id];
            GlobalEventManager.Events.InAppPurchaseSuceeded(def.id);
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        if (restoreInProgress && failureReason == PurchaseFailureReason.DuplicateTransaction)
        {
            GlobalEventManager.Events.InAppPurchaseTryAutoRestoreItem(product.definition.storeSpecificId);
        }
        else
        {
            // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
            // this reason with the user to guide their troubleshooting actions.
            Debug.LogWarning("IAP::ProcessPurchase:: failed with error " + failureReason + " for product: " + product.definition.id + " with specific store id: " + product.definition.storeSpecificId);
            GlobalEventManager.Events.InAppPurchaseFailed();
        }
    }
}
#endif
