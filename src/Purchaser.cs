/*
 * Sets up Unity IAP with one non-consumable "noads" product, starts a purchase of it, and restores
 * purchases on Apple platforms. Unity IAP calls back into this component: OnInitialized stores the
 * controller and extension provider in static fields, then starts ads through googleManager.
 * ProcessPurchase forwards a completed "noads" purchase to UImanager. checkreciept and every buy
 * or restore call depend on those static fields, so they only work after initialization has
 * succeeded.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System;

public class Purchaser : MonoBehaviour, IStoreListener
{
    public static string kProductIDNonConsumable = "noads";
    private static string kProductNameAppleSubscription = "com.unity3d.subscription.new";
    private static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";
    /// <summary>
    /// Static, so the controller and extensions outlive any single instance of this component; they
    /// stay null until OnInitialized runs, and IsInitialized and Start both read them.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;
    static Action<bool> ga;

    void Start()
    {
        // Because the controller is static, a later Purchaser instance finds it already set and
        // skips a second initialization.
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    public bool checkreciept()
    {
        // True when the store holds a receipt for the no-ads product; googleManager uses this to
        // decide whether the banner is shown.
        return m_StoreController.products.WithID(kProductIDNonConsumable).hasReceipt;
    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.AddProduct(kProductIDNonConsumable, ProductType.NonConsumable);

        // Initialization is asynchronous: the store answers later by calling OnInitialized or
        // OnInitializeFailed on this object.
        UnityPurchasing.Initialize(this, builder);
    }


    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyConsumable()
    {

    }

    public void BuyNonConsumable()
    {
        BuyProductID(kProductIDNonConsumable);
    }

    public void BuySubscription()
    {

    }

    void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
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

    public void RestorePurchases()
    {

        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Restoring is offered only on iOS and macOS players; restored purchases come back through
        // ProcessPurchase, and this callback only reports whether the restore finished.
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

        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
        // Ads are started only from here, so after a failed initialization this class does not
        // start them. The order matters because initializeAds calls checkreciept, which needs the
        // controller stored just above.
        FindObjectOfType<googleManager>().initializeAds();
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // An ordinal, case-sensitive comparison, so only the exact "noads" id counts as a known
        // purchase.
        if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            FindObjectOfType<UImanager>().btn_buyPizza();
        }
        else
        {
            FindObjectOfType<UImanager>().PurchaseFailed();
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Complete is returned from both branches, telling Unity IAP the purchase is finished so
        // it is not delivered again, even for an unrecognized product.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
