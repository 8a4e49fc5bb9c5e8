/*
 * Sells six consumable cash packs through Unity IAP and credits the bought cash to the player.
 * Awake registers the products and starts asynchronous initialization with this object as
 * listener. OnInitialized then caches each pack's trimmed title, price string and description by
 * list position and sets isInitialised. Button handlers route to Initiate_Purchase, which lets
 * only one purchase run at a time. Unity IAP answers with ProcessPurchase or OnPurchaseFailed, and
 * both clear that guard. ProcessPurchase validates the receipt on Google Play and Apple platforms,
 * turns the pack's cached description into a cash amount and adds it through GeneralManager.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System;
using UnityEngine.UI;
using UnityEngine.Purchasing.Security;

public class StoreManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Set in Awake so other scripts reach the store through StoreManager.instance; a later Awake
    /// replaces it.
    /// </summary>
    public static StoreManager instance = null;

    /// <summary>
    /// These IDs are registered in Awake and compared against the purchased product's ID in
    /// ProcessPurchase to pick the amount to credit.
    /// </summary>
    public const string IAP_ProductId1 = "com.cricketchallenge.cash20000";
    public const string IAP_ProductId2 = "com.cricketchallenge.cash30000";
    public const string IAP_ProductId3 = "com.cricketchallenge.cash40000";
    public const string IAP_ProductId4 = "com.cricketchallenge.cash50000";
    public const string IAP_ProductId5 = "com.cricketchallenge.cash75000";
    public const string IAP_ProductId6 = "com.cricketchallenge.cash100000";
    /// <summary>
    /// These are positions in controller.products.all. Index N-1 is paired with IAP_ProductIdN
    /// everywhere, which relies on the list keeping the order in which Awake adds the products.
    /// </summary>
    const int iap_CoinPack1_Index = 0;
    const int iap_CoinPack2_Index = 1;
    const int iap_CoinPack3_Index = 2;
    const int iap_CoinPack4_Index = 3;
    const int iap_CoinPack5_Index = 4;
    const int iap_CoinPack6_Index = 5;
    /// <summary>
    /// Set only at the end of OnInitialized, so true means every cost, title and description field
    /// below holds store data.
    /// </summary>
    [HideInInspector]
    public bool isInitialised = false;

    /// <summary>
    /// Filled from localizedPriceString, the store's ready-formatted price text.
    /// </summary>
    [HideInInspector]
    public string iap_CoinPack1_Cost;
    [HideInInspector]
    public string iap_CoinPack2_Cost;
    [HideInInspector]
    public string iap_CoinPack3_Cost;
    [HideInInspector]
    public string iap_CoinPack4_Cost;
    [HideInInspector]
    public string iap_CoinPack5_Cost;
    [HideInInspector]
    public string iap_CoinPack6_Cost;

    /// <summary>
    /// ProcessPurchase parses these with int.Parse as the cash to credit, so each store description
    /// must be a plain integer such as 5000. Any other text makes the parse throw before any cash
    /// is added.
    /// </summary>
    [HideInInspector]
    public string iap_CoinPack1_Description;
    [HideInInspector]
    public string iap_CoinPack2_Description;
    [HideInInspector]
    public string iap_CoinPack3_Description;
    [HideInInspector]
    public string iap_CoinPack4_Description;
    [HideInInspector]
    public string iap_CoinPack5_Description;
    [HideInInspector]
    public string iap_CoinPack6_Description;

    /// <summary>
    /// Each title is cut before its first '('. For example, "Cash Pack (My Game)" becomes "Cash
    /// Pack " with the trailing space kept, and a title without '(' is kept whole.
    /// </summary>
    [HideInInspector]
    public string iap_CoinPack1_Title;
    [HideInInspector]
    public string iap_CoinPack2_Title;
    [HideInInspector]
    public string iap_CoinPack3_Title;
    [HideInInspector]
    public string iap_CoinPack4_Title;
    [HideInInspector]
    public string iap_CoinPack5_Title;
    [HideInInspector]
    public string iap_CoinPack6_Title;

    IStoreController m_Controller;                          // The store controller.
    IAppleExtensions m_AppleExtensions;                     // The apple store extensions.

    bool m_IsGooglePlayStoreSelected;                       // Whether the Google Play store is selected on Android.
    string m_LastTransationID;                              // The last received transaction ID.
    string m_LastReceipt;                                   // The last received purchase receipt.
    string m_CloudMoolahUserName;                           // User's CloudMoolah user name (aka account ID) for this session.
    bool m_IsLoggedIn;                                      // Whether the user's app store identity is available.

    /// <summary>
    /// Set by Initiate_Purchase and cleared by ProcessPurchase or OnPurchaseFailed; while it is
    /// set, further purchase requests are refused.
    /// </summary>
    bool m_PurchaseInProgress;                              // Whether a purchase is in progress.
    Selectable m_InteractableSelectable;                    // Utility to make purchase buttons in the UI 'disabled'.

    // receipt validation
    private CrossPlatformValidator validator;
    private int totalLevelCoinsMultiplier;
    /// <summary>
    /// Runs before the store exists. It builds the configuration, adds the six consumables, creates
    /// the receipt validator from the tangle data and the app's bundle identifier, then passes
    /// everything to UnityPurchasing.Initialize.
    /// </summary>
    void Awake()
    {
        instance = this;

        var module = StandardPurchasingModule.Instance();
        var builder = ConfigurationBuilder.Instance(module);

        builder.Configure<IGooglePlayConfiguration>().SetPublicKey("YOUR_GOOGLE_PLAY_PUBLIC_KEY");

        // True only on Android with the Google Play store; ProcessPurchase uses it to decide
        // whether to validate receipts on Android.
        m_IsGooglePlayStoreSelected = Application.platform == RuntimePlatform.Android && module.androidStore == AndroidStore.GooglePlay;

        // Consumable products can be bought repeatedly, so each purchase is a fresh credit rather
        // than a one-time unlock.
        builder.AddProduct(IAP_ProductId1, ProductType.Consumable);
        builder.AddProduct(IAP_ProductId2, ProductType.Consumable);
        builder.AddProduct(IAP_ProductId3, ProductType.Consumable);
        builder.AddProduct(IAP_ProductId4, ProductType.Consumable);
        builder.AddProduct(IAP_ProductId5, ProductType.Consumable);
        builder.AddProduct(IAP_ProductId6, ProductType.Consumable);

        // setup validator
        validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.bundleIdentifier);

        // Initialization is asynchronous; Unity IAP later calls OnInitialized or
        // OnInitializeFailed on this object.
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Called by Unity IAP once the store is ready. It stores the controller used by
    /// Initiate_Purchase, registers the Apple deferred-purchase callback, logs every purchasable
    /// product and copies the pack metadata into the public fields.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Overall Purchasing system, configured with products for this application.
        m_Controller = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();

        // Register purchase deferred callback.
        // Asks to Unity IAP to call the OnDeferred callback set.
        m_AppleExtensions.RegisterPurchaseDeferredListener(OnDeferred);

        //get credencial info from the log result
        foreach (Product p in controller.products.all)
        {
            // This is logging only; products not available for purchase are skipped here but are
            // still read by index below.
            if (p.availableToPurchase)
            {
                Debug.Log(string.Join(" - ",
                new[]
                {
                            p.metadata.localizedTitle,
                            p.metadata.localizedDescription,
                            p.metadata.isoCurrencyCode,
                            p.metadata.localizedPrice.ToString(),
                            p.metadata.localizedPriceString,
                            p.transactionID,
                            p.receipt
                }));
            }
        }

        // Despite its name, spaceIndex holds the position of the first '('. Remove(spaceIndex)
        // drops that character and everything after it.
        string temp = controller.products.all[iap_CoinPack1_Index].metadata.localizedTitle;
        int spaceIndex = temp.IndexOf('(');
        iap_CoinPack1_Title = spaceIndex >= 0 ? temp.Remove(spaceIndex) : temp;

        temp = controller.products.all[iap_CoinPack2_Index].metadata.localizedTitle;
        spaceIndex = temp.IndexOf('(');
        iap_CoinPack2_Title = spaceIndex >= 0 ? temp.Remove(spaceIndex) : temp;

        temp = controller.products.all[iap_CoinPack3_Index].metadata.localizedTitle;
        spaceIndex = temp.IndexOf('(');
        iap_CoinPack3_Title = spaceIndex >= 0 ? temp.Remove(spaceIndex) : temp;

        temp = controller.products.all[iap_CoinPack4_Index].metadata.localizedTitle;
        spaceIndex = temp.IndexOf('(');
        iap_CoinPack4_Title = spaceIndex >= 0 ? temp.Remove(spaceIndex) : temp;

        temp = controller.products.all[iap_CoinPack5_Index].metadata.localizedTitle;
        spaceIndex = temp.IndexOf('(');
        iap_CoinPack5_Title = spaceIndex >= 0 ? temp.Remove(spaceIndex) : temp;

        temp = controller.products.all[iap_CoinPack6_Index].metadata.localizedTitle;
        spaceIndex = temp.IndexOf('(');
        iap_CoinPack6_Title = spaceIndex >= 0 ? temp.Remove(spaceIndex) : temp;

        iap_CoinPack1_Cost = controller.products.all[iap_CoinPack1_Index].metadata.localizedPriceString;
        iap_CoinPack2_Cost = controller.products.all[iap_CoinPack2_Index].metadata.localizedPriceString;
        iap_CoinPack3_Cost = controller.products.all[iap_CoinPack3_Index].metadata.localizedPriceString;
        iap_CoinPack4_Cost = controller.products.all[iap_CoinPack4_Index].metadata.localizedPriceString;
        iap_CoinPack5_Cost = controller.products.all[iap_CoinPack5_Index].metadata.localizedPriceString;
        iap_CoinPack6_Cost = controller.products.all[iap_CoinPack6_Index].metadata.localizedPriceString;

        iap_CoinPack1_Description = controller.products.all[iap_CoinPack1_Index].metadata.localizedDescription;
        iap_CoinPack2_Description = controller.products.all[iap_CoinPack2_Index].metadata.localizedDescription;
        iap_CoinPack3_Description = controller.products.all[iap_CoinPack3_Index].metadata.localizedDescription;
        iap_CoinPack4_Description = controller.products.all[iap_CoinPack4_Index].metadata.localizedDescription;
        iap_CoinPack5_Description = controller.products.all[iap_CoinPack5_Index].metadata.localizedDescription;
        iap_CoinPack6_Description = controller.products.all[iap_CoinPack6_Index].metadata.localizedDescription;
        // Set last so that other scripts never see the flag true while some pack fields are still
        // unset.
        isInitialised = true;
    }

    /// <summary>
    /// Called by Unity IAP for each completed purchase. An invalid receipt returns Complete without
    /// crediting. A valid or unchecked receipt credits the pack's cash, shows a notification, logs
    /// analytics and also returns Complete, which tells Unity IAP the consumable is finished.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        Debug.Log("Receipt: " + e.purchasedProduct.receipt);
        // Unified sample for purchase receipt validation.
        // This object is not durable as it does not actually perform
        // remote validation for the sake of simplicity.

        m_LastTransationID = e.purchasedProduct.transactionID;
        m_LastReceipt = e.purchasedProduct.receipt;

        // Cleared before validation, so both the rejected path and the credited path free the
        // guard for the next purchase.
        m_PurchaseInProgress = false;

        // Process receipt through the cross platform validator
        if (m_IsGooglePlayStoreSelected || Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.tvOS || Application.platform == RuntimePlatform.OSXPlayer)
        {
            // Receipts are checked only on Google Play, iPhone, tvOS and macOS players. Elsewhere,
            // including the editor, the purchase is credited without validation.
            try
            {
                // On Google Play or Apple, results will contain Receipt entities.
                IPurchaseReceipt[] results = validator.Validate(e.purchasedProduct.receipt);
                Debug.LogError("Receipt is valid. Contents:");

                // For informational purposes, we list the receipt(s)
                foreach (IPurchaseReceipt r in results)
                {
                    Debug.Log(r.productID);
                    Debug.Log(r.purchaseDate);
                    Debug.Log(r.transactionID);

                    GooglePlayReceipt google = r as GooglePlayReceipt;
                    if (null != google)
                    {
                        Debug.Log(google.purchaseState);
                        Debug.Log(google.purchaseToken);
                    }

                    AppleInAppPurchaseReceipt apple = r as AppleInAppPurchaseReceipt;
                    if (null != apple)
                    {
                        Debug.Log(apple.originalTransactionIdentifier);
                        Debug.Log(apple.subscriptionExpirationDate);
                        Debug.Log(apple.cancellationDate);
                        Debug.Log(apple.quantity);
                    }
                }
            }
            catch (IAPSecurityException reason)
            {
                Debug.LogError("Invalid receipt, not unlocking content:" + reason.Message);
                GoogleAnalyticsV4.instance.LogEvent("IAPPurchased", "Failed", "", 0);
                // Complete finishes the rejected transaction without crediting any cash.
                return PurchaseProcessingResult.Complete;
            }
        }

        // Stays 0 when the product ID matches none of the six constants; in that case 0 is added
        // and the message reads "0 cash credited".
        int amount=0;
        if (e.purchasedProduct.definition.id.Equals(IAP_ProductId1))
        {
            amount = int.Parse(iap_CoinPack1_Description);
        }
        else if (e.purchasedProduct.definition.id.Equals(IAP_ProductId2))
        {
            amount = int.Parse(iap_CoinPack2_Description);
        }
        else if (e.purchasedProduct.definition.id.Equals(IAP_ProductId3))
        {
            amount = int.Parse(iap_CoinPack3_Description);
        }
        else if (e.purchasedProduct.definition.id.Equals(IAP_ProductId4))
        {
            amount = int.Parse(iap_CoinPack4_Description);
        }
        else if (e.purchasedProduct.definition.id.Equals(IAP_ProductId5))
        {
            amount = int.Parse(iap_CoinPack5_Description);
        }
        else if (e.purchasedProduct.definition.id.Equals(IAP_ProductId6))
        {
            amount = int.Parse(iap_CoinPack6_Description);
        }
        // Reads the balance, adds the amount and writes it back through GeneralManager; for
        // example, a balance of 1000 plus a parsed description of 5000 stores 6000.
        GeneralManager.instance.SetTotalCash(GeneralManager.instance.GetTotalCash()+amount);
        GameManager.instance.ShowGenericNotification(amount + " cash credited", 2);
        GoogleAnalyticsV4.instance.LogEvent("IAPPurchased", e.purchasedProduct.definition.id,"",0);
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Only logs the failure and frees the purchase guard; no cash is credited.
    /// </summary>
    public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
    {
        Debug.Log("Purchase failed: " + item.definition.id);
        Debug.Log(r);

        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        m_PurchaseInProgress = false;
    }

    /// <summary>
    /// Only logs the reason; isInitialised stays false and the cached pack fields stay unfilled.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Billing failed to initialize!");
        switch (error)
        {
            case InitializationFailureReason.AppNotKnown:
                Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
                break;
            case InitializationFailureReason.PurchasingUnavailable:
                // Ask the user if billing is disabled in device settings.
                Debug.Log("Billing disabled!");
                break;
            case InitializationFailureReason.NoProductsAvailable:
                // Developer configuration error; check product metadata.
                Debug.Log("No products available for purchase!");
                break;
        }
    }

    private void OnTransactionsRestored(bool success)
    {
        Debug.Log("Transactions restored.");
    }

    /// iOS Specific.
    /// This is called as part of Apple's 'Ask to buy' functionality,
    /// when a purchase is requested by a minor and referred to a parent
    /// for approval.
    ///
    /// When the purchase is approved or rejected, the normal purchase events
    /// will fire.
    private void OnDeferred(Product item)
    {
        Debug.Log("Purchase deferred: " + item.definition.id);
    }

    private void OnEnable()
    {
    }
    
    /// <summary>
    /// index is a position in controller.products.all, 0..5 for the six packs. The guard is set
    /// before asking the store, so a second tap during a purchase is refused with a log.
    /// m_Controller is assigned only in OnInitialized, so this needs initialization to have
    /// succeeded.
    /// </summary>
    public void Initiate_Purchase(int index)
    {
        if (m_PurchaseInProgress)
        {
            Debug.Log("Please wait, purchasing ...");
            return;
        }

        m_PurchaseInProgress = true;
        m_Controller.InitiatePurchase(m_Controller.products.all[index]);
    }

    /// <summary>
    /// Each pack handler starts the purchase and then logs an IAPPressed event with the pack's ID,
    /// even when Initiate_Purchase refused it because another purchase was running.
    /// </summary>
    public void IAP_CoinPack1_Pressed()
    {
        Initiate_Purchase(iap_CoinPack1_Index);
        GoogleAnalyticsV4.instance.LogEvent("IAPPressed", IAP_ProductId1, "", 0);
    }

    public void IAP_CoinPack2_Pressed()
    {
        Initiate_Purchase(iap_CoinPack2_Index);
        GoogleAnalyticsV4.instance.LogEvent("IAPPressed", IAP_ProductId2, "", 0);
    }

    public void IAP_CoinPack3_Pressed()
    {
        Initiate_Purchase(iap_CoinPack3_Index);
        GoogleAnalyticsV4.instance.LogEvent("IAPPressed", IAP_ProductId3, "", 0);
    }

    public void IAP_CoinPack4_Pressed()
    {
        Initiate_Purchase(iap_CoinPack4_Index);
        GoogleAnalyticsV4.instance.LogEvent("IAPPressed", IAP_ProductId4, "", 0);
    }

    public void IAP_CoinPack5_Pressed()
    {
        Initiate_Purchase(iap_CoinPack5_Index);
        GoogleAnalyticsV4.instance.LogEvent("IAPPressed", IAP_ProductId5, "", 0);
    }
    public void IAP_CoinPack6_Pressed()
    {
        Initiate_Purchase(iap_CoinPack6_Index);
        GoogleAnalyticsV4.instance.LogEvent("IAPPressed", IAP_ProductId6, "", 0);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
