using UnityEngine;
using UnityEngine.Purchasing;

public class IAPManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// This holds whichever instance ran Awake most recently, and MapSelect reaches purchasing
    /// through it.
    /// </summary>
    public static IAPManager Instance { set; get; }

    /// <summary>
    /// These are static so the store connection outlives this object, and a new instance in a later
    /// scene skips initializing again.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    /// <summary>
    /// These strings are both the store product IDs and the PlayerPrefs keys that ProcessPurchase
    /// writes; MapSelect reads "map4unlock", so both must stay in step.
    /// </summary>
    public static string map4unlock = "map4unlock";
    public static string character3unlock = "character3unlock";
    private static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            this.InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (this.IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add the non-consumable products to sell / restore by way of their identifiers.
        builder.AddProduct(map4unlock, ProductType.NonConsumable);
        builder.AddProduct(character3unlock, ProductType.NonConsumable);
        // Initialization is asynchronous and ends in OnInitialized or OnInitializeFailed. Until it
        // succeeds, BuyProductID only logs "Not initialized".
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyMap4Unlock()
    {
        // Buy the non-consumable product using its general identifier. Expect a response either
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        this.BuyProductID(map4unlock);
    }

    public void BuyCharacter3Unlock()
    {
        // Buy the non-consumable product using its general identifier. Expect a response either
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        this.BuyProductID(character3unlock);
    }

    private void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (this.IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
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
            // ... report the fact Purchasing has not succeeded initializing yet.
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }


    // Called when Unity IAP is ready to make purchases.
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        m_StoreController = controller;
        // IsInitialized needs both of these references, so a failed initialization leaves every
        // purchase refused.
        m_StoreExtensionProvider = extensions;
    }

    // Called when Unity IAP encounters an unrecoverable initialization error.
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    // Called when a purchase completes.
    // 
    // May be called at any time after OnInitialized().
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // The map unlock has been purchased by this user.
        if (string.Equals(args.purchasedProduct.definition.id, map4unlock, System.StringComparison.Ordinal))
        {
            // Remember that the map is unlocked.
            PlayerPrefs.SetInt("map4unlock", 1);
            Debug.Log("Bought map4unlock");
        }

        else if (string.Equals(args.purchasedProduct.definition.id, character3unlock, System.StringComparison.Ordinal))
        {
            // Remember that the character is unlocked.
            PlayerPrefs.SetInt("character3unlock", 1);
            Debug.Log("Bought character3unlock");
        }

        // Or ... an unknown product has been purchased by this user.
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Complete tells the store the purchase is fully handled, so it is not delivered again.
        // The unlock has to be saved in PlayerPrefs before this return, and unknown products are
        // completed as well.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // This logs the store-specific ID, which may differ from the general ID used in
        // BuyProductID.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }

}
