/*
 * Exercises the purchase handler exposed by the store component. Its four purchase and restore
 * events are gathered into one string, so a test checks both which events fired and their order.
 * Store(false) stops after load, before the first frame, which the tests treat as not yet
 * initialised; that frame completes initialisation. IAPUtil's mapping between ids and store codes
 * is checked on its own.
 */
using BundleFramework.IAP;
using SelnetixGames;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class IAPTests : Session
{
    string events = "";

    IIAPHandler Store(bool started = true)
    {
        IIAPHandler store = Add<UnityIAPImpl>().Handler;
        store.OnPurchaseSuccessful += (sender, e) => events += "bought " + e.StoreItemID;
        store.OnPurchaseFailure += (sender, e) => events += "purchase failed;";
        store.OnRestoreSuccessful += (sender, e) => events += "restored";
        store.OnRestoreFailure += (sender, e) => events += "restore failed;";
        scene.Load();
        if (started)
            scene.Frame();
        return store;
    }

    [Fact]
    public void UnpaidPurchaseFails()
    {
        // No payment was arranged, so the purchase is declined and the reason logged.
        Store().PurchaseStoreItem(Enums.InAppPurchasesID.buygold_099);
        Assert.Equal("purchase failed;", events);
        Assert.Contains("PurchaseFailureReason: PaymentDeclined", log.ToString());
    }

    [Fact]
    public void ItemIdsAndCodesMapBothWays()
    {
        // Every id must round-trip through its code, e.g. doublereward_299 and "doublereward.299".
        // An unknown code throws, and an out-of-range id has no item.
        foreach (Enums.InAppPurchasesID id in System.Enum.GetValues<Enums.InAppPurchasesID>())
            Assert.Equal(id, IAPUtil.GetID(IAPUtil.GetItemCode(id)));
        Assert.Equal("doublereward.299", IAPUtil.GetItemCode(Enums.InAppPurchasesID.doublereward_299));
        Assert.Throws<System.Exception>(() => IAPUtil.GetID("unknown.099"));
        Assert.Null(IAPUtil.GetItem((Enums.InAppPurchasesID)99));
    }

    [Fact]
    public void PriceComesFromTheCatalogOnceInitialised()
    {
        IIAPHandler store = Store(false);
        // Before the first frame the price is fallback text; after it, the catalogue's localised
        // price.
        Assert.Equal("NOT AVAILABLE", store.GetLocalizedPriceString(Enums.InAppPurchasesID.buygoldnoads_499));
        scene.Frame();
        Assert.Equal("$4.99", store.GetLocalizedPriceString(Enums.InAppPurchasesID.buygoldnoads_499));
    }

    [Fact]
    public void PaidPurchaseFiresSuccessWithTheItemCode()
    {
        // Marks the next purchase as paid; without this the purchase fails as in
        // UnpaidPurchaseFails.
        UnityPurchasing.PayNextPurchase();
        Store().PurchaseStoreItem(Enums.InAppPurchasesID.starterpack_199);
        Assert.Equal("bought starterpack.199", events);
    }

    [Fact]
    public void PurchaseBeforeInitialisationOrOfAnUnknownItemFails()
    {
        IIAPHandler store = Store(false);
        // The first attempt fails because the store is uninitialised. The second, after a frame,
        // fails because 99 is no known id.
        store.PurchaseStoreItem(Enums.InAppPurchasesID.buygold_099);
        scene.Frame();
        store.PurchaseStoreItem((Enums.InAppPurchasesID)99);
        Assert.Equal("purchase failed;purchase failed;", events);
    }

    [Fact]
    public void RestoreFailsBeforeInitialisationAndOffApplePlatforms()
    {
        IIAPHandler store = Store(false);
        // Fails first for lack of initialisation, then because each session sets a Linux platform.
        store.RestorePurchases();
        scene.Frame();
        store.RestorePurchases();
        Assert.Equal("restore failed;restore failed;", events);
    }

    [Fact]
    public void RestoreOnIOSSucceedsOnTheNextUpdate()
    {
        IIAPHandler store = Store();
        // On iPhone the restore succeeds, but only on the next frame, so nothing has fired right
        // after the call.
        Application.platform = RuntimePlatform.IPhonePlayer;
        store.RestorePurchases();
        Assert.Equal("", events);
        scene.Frame();
        Assert.Equal("restored", events);
    }
}
