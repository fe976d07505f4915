/*
 * Sells eight consumable diamond and bundle products through Unity IAP and credits what they
 * contain to the shared GlobalData singleton. Start registers the instance and, unless a
 * controller already exists, builds the product catalog and starts initialization. The store then
 * calls OnInitialized, which fills the static controller and extension fields that every purchase
 * and restore checks first. BuyConsumable maps a UI index to a product ID and starts an
 * asynchronous purchase, and the store later reports back through ProcessPurchase or
 * OnPurchaseFailed. The granted amounts are written only to GlobalData in memory, so they reach
 * player.dat when GlobalData saves on disable or pause.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class Purchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Assigned in Start by every Purchaser, so it points at the most recently started one.
    /// </summary>
    public static Purchaser instance;
    /// <summary>
    /// Static, so the connection is shared by every Purchaser instance; it stays null until
    /// OnInitialized runs.
    /// </summary>
    static IStoreController m_StoreController;          
    static IExtensionProvider m_StoreExtensionProvider; 

    /// <summary>
    /// Catalog IDs used by the builder, BuyConsumable and ProcessPurchase; ProcessPurchase compares
    /// them ordinally, so case and spelling must match exactly.
    /// </summary>
    private static string kIDHandFullOfDiamonds = "money.handfulldiamond";
    private static string kIDPouchOfDiamonds = "money.pouch";
    private static string kIDChestOfDiamonds = "money.chest";
    private static string kIDCartOfDiamonds = "money.cart";
    private static string kIDBudgetbundle = "money.budget";
    private static string kIDValuebundle = "money.value";
    private static string kIDMegabundle = "money.mega";
    private static string kIDLuxurybundle = "money.luxury";

    /// <summary>
    /// Store-specific IDs passed to both app stores in InitializePurchasing; each holds the same
    /// text as its matching catalog ID above.
    /// </summary>
    private static string productIDBuyHandfullOfDiamonds = "money.handfulldiamond";
    private static string productIDBuyPouchOfDiamonds = "money.pouch";
    private static string productIDBuyChestDiamonds = "money.chest";
    private static string productIDBuyCartOfDiamonds = "money.cart";
    private static string productIDBuyBudgetBundle = "money.budget";
    private static string productIDBuyValueBundle = "money.value";
    private static string productIDBuyMegaBundle = "money.mega";
    private static string productIDBuyLuxuryBundle = "money.luxury";

    void Start()
    {
        instance = this;
        // Skips a second initialization when an earlier instance already received a controller,
        // since that field is static.
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        // Returns early once OnInitialized has stored both static fields.
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Every product is Consumable, so it can be bought repeatedly and is granted once per
        // ProcessPurchase call; each maps one store-specific ID to both the Apple App Store and
        // Google Play.
        builder.AddProduct(kIDHandFullOfDiamonds, ProductType.Consumable, new IDs 
        {
            {productIDBuyHandfullOfDiamonds, AppleAppStore.Name},
            {productIDBuyHandfullOfDiamonds, GooglePlay.Name},
        });
        builder.AddProduct(kIDPouchOfDiamonds, ProductType.Consumable, new IDs 
        {
            {productIDBuyPouchOfDiamonds, AppleAppStore.Name},
            {productIDBuyPouchOfDiamonds, GooglePlay.Name},
        });
        builder.AddProduct(kIDChestOfDiamonds, ProductType.Consumable, new IDs 
        {
            {productIDBuyChestDiamonds, AppleAppStore.Name},
            {productIDBuyChestDiamonds, GooglePlay.Name},
        });

        builder.AddProduct(kIDCartOfDiamonds, ProductType.Consumable, new IDs 
        {
            {productIDBuyCartOfDiamonds, AppleAppStore.Name},
            {productIDBuyCartOfDiamonds, GooglePlay.Name},
        });
        builder.AddProduct(kIDBudgetbundle, ProductType.Consumable, new IDs 
        {
            {productIDBuyBudgetBundle, AppleAppStore.Name},
            {productIDBuyBudgetBundle, GooglePlay.Name},
        });
        builder.AddProduct(kIDValuebundle, ProductType.Consumable, new IDs 
        {
            {productIDBuyValueBundle, AppleAppStore.Name},
            {productIDBuyValueBundle, GooglePlay.Name},
        });
        builder.AddProduct(kIDMegabundle, ProductType.Consumable, new IDs 
        {
            {productIDBuyMegaBundle, AppleAppStore.Name},
            {productIDBuyMegaBundle, GooglePlay.Name},
        });
        builder.AddProduct(kIDLuxurybundle, ProductType.Consumable, new IDs 
        {
            {productIDBuyLuxuryBundle, AppleAppStore.Name},
            {productIDBuyLuxuryBundle, GooglePlay.Name},
        });

        // Initialization is asynchronous: the result arrives later through OnInitialized or
        // OnInitializeFailed, and purchases tried before then only log a not-initialized failure.
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    ///  Returns true if the initialize has been called and returned true
    /// </summary>
    /// <returns></returns>
    private bool IsInitialized()
    {
        // Both references are set together in OnInitialized, so a failed initialization leaves
        // this false.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// Indexes 0 to 3 buy the diamond packs and 4 to 7 the bundles, in catalog order; any other
    /// value matches no case and buys nothing.
    /// </summary>
    public void BuyConsumable(int type)
    {
        switch (type)
        {
            case 0:
                BuyProductID(kIDHandFullOfDiamonds);
                break;
            case 1:
                BuyProductID(kIDPouchOfDiamonds);
                break;
            case 2:
                BuyProductID(kIDChestOfDiamonds);
                break;
            case 3:
                BuyProductID(kIDCartOfDiamonds);
                break;
            case 4:
                BuyProductID(kIDBudgetbundle);
                break;
            case 5:
                BuyProductID(kIDValuebundle);
                break;
            case 6:
                BuyProductID(kIDMegabundle);
                break;
            case 7:
                BuyProductID(kIDLuxurybundle);
                break;
        }
    }

    void BuyProductID(string productId)
    {
        // Exceptions thrown while looking up or starting the purchase are caught and only logged,
        // so they do not reach the calling UI code.
        try
        {
            if (IsInitialized())
            {
                Product product = m_StoreController.products.WithID(productId);

                // A product the store did not return, or marked unavailable, is not bought, and
                // the caller gets no signal beyond the log.
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    // Only starts the purchase; the reward is granted later in ProcessPurchase,
                    // not here.
                    m_StoreController.InitiatePurchase(product);
                }
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else
            {
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }
        catch (Exception e)
        {
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }

    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Restore is only requested on iOS and macOS players; other platforms log a failure. The
        // callback only logs, and any restored transactions arrive through ProcessPurchase.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions((result) => {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }
    
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");

        // Kept in the static fields so IsInitialized and every later purchase use this connection.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Nothing retries here; the static controller stays null, so a later Start on a new
        // instance calls InitializePurchasing again.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    

    /// <summary>
    /// The store calls this for each completed or restored transaction. The ID is compared
    /// ordinally against each catalog ID, and the matching branch adds its contents to GlobalData;
    /// for example, the value bundle turns 10 diamonds, 2 key cards and 500 dollars into 110, 12
    /// and 20500. Each branch then calls PowerUpgradePanel.instance.SetData, so both singletons
    /// must exist when a purchase arrives.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        Debug.Log(args.purchasedProduct.definition.id);

        if (String.Equals(args.purchasedProduct.definition.id, kIDHandFullOfDiamonds, StringComparison.Ordinal))
        {
            GlobalData.instance.Diamonds += 25;
            PowerUpgradePanel.instance.SetData();
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

        }
        else if (String.Equals(args.purchasedProduct.definition.id, kIDPouchOfDiamonds, StringComparison.Ordinal))
        {
            GlobalData.instance.Diamonds += 60;
            PowerUpgradePanel.instance.SetData();
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kIDChestOfDiamonds, StringComparison.Ordinal))
        {
            GlobalData.instance.Diamonds += 150;
            PowerUpgradePanel.instance.SetData();
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kIDCartOfDiamonds, StringComparison.Ordinal))
        {
            GlobalData.instance.Diamonds += 400;
            PowerUpgradePanel.instance.SetData();
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kIDBudgetbundle, StringComparison.Ordinal))
        {
            // Bundles grant three currencies at once: diamonds, key cards and dollars.
            GlobalData.instance.Diamonds += 50;
            GlobalData.instance.KeyCards += 5;
            GlobalData.instance.TotalDollar += 10000;
            PowerUpgradePanel.instance.SetData();
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

        }
        else if (String.Equals(args.purchasedProduct.definition.id, kIDValuebundle, StringComparison.Ordinal))
        {
            GlobalData.instance.Diamonds += 100;
            GlobalData.instance.KeyCards += 10;
            GlobalData.instance.TotalDollar += 20000;
            PowerUpgradePanel.instance.SetData();
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kIDMegabundle, StringComparison.Ordinal))
        {
            GlobalData.instance.Diamonds += 250;
            GlobalData.instance.KeyCards += 15;
            GlobalData.instance.TotalDollar += 750000;
            PowerUpgradePanel.instance.SetData();
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kIDLuxurybundle, StringComparison.Ordinal))
        {
            GlobalData.instance.Diamonds += 500;
            GlobalData.instance.KeyCards += 25;
            GlobalData.instance.TotalDollar += 150000;
            PowerUpgradePanel.instance.SetData();
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Complete is returned for recognized and unrecognized IDs alike, which tells Unity IAP
        // the transaction is finished and is not to be delivered again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Only logs the store-specific ID and the reason; no currency was changed, so nothing
        // needs undoing.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
