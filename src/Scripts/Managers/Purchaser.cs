/*
 * Wraps Unity IAP for three consumable coin packs and one non-consumable remove-ads product. Start
 * begins store initialization unless an earlier instance already finished it. Buy and restore
 * requests only log a failure until OnInitialized has stored the controller and extensions.
 * ProcessPurchase sends coin packs to the shop panel's ShopManager and remove-ads to AdsManager,
 * then marks the purchase complete.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class Purchaser : MonoBehaviour, IStoreListener {
    /// <summary>
    /// These IDs must match the products set up in the store; purchases are looked up and routed by
    /// exact ordinal comparison against them.
    /// </summary>
    public static string productIDCoinPack1 = "com.valdalia.orhigdsondaichin.coinpack1";
    public static string productIDCoinPack2 = "com.valdalia.orhigdsondaichin.coinpack2";
    public static string productIDCoinPack3 = "com.valdalia.orhigdsondaichin.coinpack3";
    public static string productIDRemoveAds = "com.valdalia.orhigdsondaichin.removeads";

    /// <summary>
    /// Static, so the initialized store is shared by every Purchaser instance and outlives any one
    /// of them.
    /// </summary>
    private static IStoreController iStoreController;
    private static IExtensionProvider iExtensionProvider;

    private AdsManager adsManager;

    void Awake () {
        adsManager = GameObject.Find("Ads").GetComponent<AdsManager>();
    }

	// Use this for initialization
	void Start () {
        if (iStoreController == null) {
            InitializePurchasing();
        }
	}

    public void InitializePurchasing () {
        if (IsInitialized()) {
            return;
        }

        // Consumables can be bought again and again. Remove-ads is non-consumable, so the store
        // keeps it as owned and can restore it.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(productIDCoinPack1, ProductType.Consumable);
        builder.AddProduct(productIDCoinPack2, ProductType.Consumable);
        builder.AddProduct(productIDCoinPack3, ProductType.Consumable);
        builder.AddProduct(productIDRemoveAds, ProductType.NonConsumable);
        // Initialization is asynchronous; the result arrives in OnInitialized or
        // OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized () {
        return iStoreController != null && iExtensionProvider != null;
    }

    public void BuyCoinPack (string productId) {
        BuyProductID(productId);
    }

    public void BuyRemoveAds () {
        BuyProductID(productIDRemoveAds);
    }

    private void BuyProductID (string productId) {
        if (IsInitialized()) {
            // WithID returns null for an ID outside the configured catalog, which leads to the
            // failure log.
            Product product = iStoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase) {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // The outcome arrives later through ProcessPurchase or OnPurchaseFailed.
                iStoreController.InitiatePurchase(product);
            } else {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        } else {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    public void RestorePurchases () {
        if (!IsInitialized()) {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Restore is attempted only on Apple platforms; elsewhere it logs and returns.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer) {
            Debug.Log("RestorePurchases started ...");

            var apple = iExtensionProvider.GetExtension<IAppleExtensions>();
            // The callback's flag reports whether the restore request ran; restored items
            // themselves arrive through ProcessPurchase.
            apple.RestoreTransactions((result) => {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        } else {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    public void OnInitialized (IStoreController controller, IExtensionProvider extensions) {
        Debug.Log("OnInitialized: PASS");
        iStoreController = controller;
        iExtensionProvider = extensions;
    }

    public void OnInitializeFailed (InitializationFailureReason error) {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Coin packs are routed through GameObject.Find. That returns only active objects, so the shop
    /// panel must be active when a coin purchase is delivered.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs args) {
        if (string.Equals(args.purchasedProduct.definition.id, productIDCoinPack1, System.StringComparison.Ordinal)) {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            var shopManager = GameObject.Find("Canvas/ShopPanel").GetComponent<ShopManager>();
            shopManager.OnPurchaseSuccess(productIDCoinPack1);
        } else if (string.Equals(args.purchasedProduct.definition.id, productIDCoinPack2, System.StringComparison.Ordinal)) {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            var shopManager = GameObject.Find("Canvas/ShopPanel").GetComponent<ShopManager>();
            shopManager.OnPurchaseSuccess(productIDCoinPack2);
        } else if (string.Equals(args.purchasedProduct.definition.id, productIDCoinPack3, System.StringComparison.Ordinal)) {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            var shopManager = GameObject.Find("Canvas/ShopPanel").GetComponent<ShopManager>();
            shopManager.OnPurchaseSuccess(productIDCoinPack3);
        } else if (string.Equals(args.purchasedProduct.definition.id, productIDRemoveAds, System.StringComparison.Ordinal)) {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            adsManager.RemoveAds();
        } else {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Returning Complete tells the store the purchase is handled so it is not delivered again;
        // unrecognized products are completed too.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed (Product product, PurchaseFailureReason failureReason) {
        // Logs the store-specific ID rather than the product's generic ID.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
