/*
 * Connects Unity IAP to the purchase handler interface. Start builds a product list from the
 * default catalog and begins asynchronous initialization. OnInitialized stores the controller and
 * extension provider in static fields, which every later call checks through IsInitialized.
 * Purchases and prices look up the item code through IAPUtil and then the product through the
 * controller. Successes arrive through ProcessPurchase, and failures through OnPurchaseFailed or a
 * direct failure event. Restore results from the Apple callback are passed through flags and
 * raised from Update.
 */
using UnityEngine;
using UnityEngine.Purchasing;

using BundleFramework.IAP;
using SelnetixGames;
using GameDataEditor;

/// <summary>
/// For now, there is no granularity for presenting product display option.
/// </summary>
public class UnityIAPImpl : IAPHandlerMB, IIAPHandler, IStoreListener
{
    #region Private Instance

    /// <summary>
    /// These fields are static, so they are shared by all instances and survive scene loads. They
    /// are assigned only in OnInitialized.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    #endregion 

    #region IIAPHandler implementation

    public override IIAPHandler Handler
    {
        get
        {
            return this;
        }
    }

    public event System.EventHandler OnPurchaseFailure;
    public event System.EventHandler OnRestoreSuccessful;
    public event System.EventHandler OnRestoreFailure;
    public event System.EventHandler<PurchaseSuccessfulEventArgs> OnPurchaseSuccessful;
    #endregion

    #region MonoBehaviour methods

    void Start()
    {
        // Skips initialization when an earlier instance already finished it.
        if (m_StoreController == null)
        {
            this.InitializePurchasing();
            Debug.Log("Purchasing Initialized!");
        }
    }
    #endregion
        
    #region IIAPHandler implementation

    public void InitializePurchasing() 
    {

        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        var productCatalog = ProductCatalog.LoadDefaultCatalog();

        // A product with store-specific ids is registered with all of them; otherwise only its
        // catalog id is used.
        foreach (var product in productCatalog.allValidProducts)
        {
            if (product.allStoreIDs.Count > 0)
            {
                var ids = new IDs();
                foreach (var storeID in product.allStoreIDs)
                {
                    ids.Add(storeID.id, storeID.store);
                }
                builder.AddProduct(product.id, product.type, ids);
            }
            else
            {
                builder.AddProduct(product.id, product.type);
            }
        }
        // Initialization is asynchronous. Until OnInitialized runs, IsInitialized is false, and
        // purchases and restores report failure.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized() 
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }
        
    #endregion
        
    #region IStoreListener implementation
    
    IAPItem IIAPHandler.GetStoreItemData(Enums.InAppPurchasesID itemID)
    {
        return IAPUtil.GetItem(itemID);
    }

    void IStoreListener.OnInitialized(IStoreController controller, IExtensionProvider extensions) 
    {
        Debug.Log("UnityIAPImpl::OnInitialized => PASS");
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }
        
    void IStoreListener.OnInitializeFailed(InitializationFailureReason error) 
    {
        Debug.Log("UnityIAPImpl::OnInitializeFailed => FAIL : " + error);
    }

    void IStoreListener.OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) 
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));

        if (OnPurchaseFailure != null)
        {
            OnPurchaseFailure(this, null);
        }
    }
    
    /// <summary>
    /// The args carry the catalog product id, which subscribers can map back through IAPUtil.GetID.
    /// Returning Complete tells Unity IAP the purchase is finished, so it is not delivered again.
    /// </summary>
    PurchaseProcessingResult IStoreListener.ProcessPurchase(PurchaseEventArgs e) 
    {
        Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", e.purchasedProduct.definition.id));

        PurchaseSuccessfulEventArgs eventArgs = new PurchaseSuccessfulEventArgs();
        eventArgs.StoreItemID = e.purchasedProduct.definition.id;
        if (OnPurchaseSuccessful != null)
        {
            OnPurchaseSuccessful(this, eventArgs);
        }
        Debug.Log("ProcessPurchase: END");
        return PurchaseProcessingResult.Complete;
     }

    #endregion

    #region IIAPhandler methods

    void  IIAPHandler.PurchaseStoreItem(Enums.InAppPurchasesID itemID) 
    { 
        try
        {
            if (IsInitialized())
            {
                IAPItem storeItem = IAPUtil.GetItem(itemID);
                // The lookup uses the IAPUtil item code, so that code must equal the product id
                // registered from the catalog.
                Product product = m_StoreController.products.WithID(storeItem.itemCode);
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    m_StoreController.InitiatePurchase(product);
                }
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");

                    if (OnPurchaseFailure != null)
                    {
                        OnPurchaseFailure(this, null);
                    }
                }
            }
            else
            {
                Debug.Log("BuyProductID FAIL. Not initialized.");
                if (OnPurchaseFailure != null)
                {
                    OnPurchaseFailure(this, null);
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
           
            if (OnPurchaseFailure != null)
            {
                OnPurchaseFailure(this, null);
            }
        }     
    }

    /// <summary>
    /// Returns "NOT AVAILABLE" before initialization, and also whenever the item or product lookup
    /// fails with an exception.
    /// </summary>
    string IIAPHandler.GetLocalizedPriceString(Enums.InAppPurchasesID itemID) 
    { 
        try
        {
            if (IsInitialized())
            {
                IAPItem storeItem = IAPUtil.GetItem(itemID);
                Product product = m_StoreController.products.WithID(storeItem.itemCode);
                return product.metadata.localizedPriceString;
            }
            return "NOT AVAILABLE";
        }
        catch (System.Exception)
        {
            return "NOT AVAILABLE";
        }
    }

    void  IIAPHandler.RestorePurchases() 
    { 
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            if (OnRestoreFailure != null)
            {
                OnRestoreFailure(this, null);
            }
            return;
        }

        // Restore is attempted only on iOS and macOS players. Other platforms get an immediate
        // failure event.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // The callback sets flags instead of raising events, so subscribers are called later
            // from Update in the normal frame loop.
            apple.RestoreTransactions((result) => 
            {
                Debug.Log("RestorePurchases continuing: " + result +
                    ". If no further messages, no purchases available to restore.");

                if (result)
                {
                    fireRestoreIsSuccessful = true;
                }
                else
                {
                    fireRestoreIsFailure = true;
                }
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            if (OnRestoreFailure != null)
            {
                OnRestoreFailure(this, null);
            }
        }
    }
    bool fireRestoreIsSuccessful = false;
    bool fireRestoreIsFailure = false;

    /// <summary>
    /// Each flag is cleared before its event is raised, so one restore result produces exactly one
    /// event.
    /// </summary>
    void Update()
    {
        if (fireRestoreIsSuccessful)
        {
            fireRestoreIsSuccessful = false;
            if (OnRestoreSuccessful != null)
            {
                OnRestoreSuccessful(this, null);
            }
        }

        if (fireRestoreIsFailure)
        {
            fireRestoreIsFailure = false;
            if (OnRestoreFailure != null)
            {
                OnRestoreFailure(this, null);
            }
        }
    }
    #endregion
}
