using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Store listener for the single ad-removal product; InitializePurchasing starts the store with
/// this listener, which then sets the controller fields.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
    public static string removeads = "cup.noad";

    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;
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

    /// <summary>
    /// Returns at once when the store is ready; otherwise starts it with the removeads product.
    /// </summary>
    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(removeads, ProductType.NonConsumable);
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// An uninitialized store makes the first press retry initialization instead of buying.
    /// </summary>
    public void BuyProduct()
    {
        if (!IsInitialized())
            InitializePurchasing();
        else
            BuyProductID(removeads);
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
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));// ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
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
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or retrying initiailization.
            Debug.Log("BuyProductID FAIL. Not initialized.");
            InitializePurchasing();
        }
    }


    /// <summary>
    /// When initialized this does nothing further.
    /// </summary>
    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            InitializePurchasing();
            return;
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


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Returning Complete tells Unity IAP the purchase is handled and will not be delivered again,
    /// so the noAds flag must be saved before returning.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (string.Equals(args.purchasedProduct.definition.id, removeads, System.StringComparison.Ordinal))//reklamları kaldır
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            //noads purchase success

            SaveLoadManager.setNoAds(1);
            // Assumes GameManager and AdManager instances exist when the store callback arrives.
            GameManager.instance.cameraController.SetCameraAfterPurchase();
            AdManager.instance.HideBanner();
            GameManager.instance.uiManager.btns.btn_noAds.gameObject.SetActive(false);
            GameManager.instance.uiManager.btns.btn_restorePurchase.gameObject.SetActive(false);
        }
        // Unrecognized purchase.
        else
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));

        // Return a flag indicating we have finished the purchase process. This avoids further
        // attempts to process this purchase by the system.   
        return PurchaseProcessingResult.Complete;
    }


    /// <summary>
    /// storeSpecificId is logged here, while ProcessPurchase logs the generic definition id.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // report the purchase failure
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));
    }
}
