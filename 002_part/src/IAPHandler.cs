/*
 * Defines a store service keyed by the product enum: callers ask for prices and item data, buy and
 * restore, and learn the outcome only through the events. A successful purchase carries its store
 * item ID, and IAPHandlerMB exposes the service from a scene component through Handler.
 */
using UnityEngine;
using SelnetixGames;
using GameDataEditor;

namespace BundleFramework.IAP
{
    public interface IIAPHandler
    {
        event System.EventHandler OnPurchaseFailure;
        event System.EventHandler OnRestoreSuccessful;
        event System.EventHandler OnRestoreFailure;
        event System.EventHandler<PurchaseSuccessfulEventArgs> OnPurchaseSuccessful;
        void InitializePurchasing();
        IAPItem GetStoreItemData(Enums.InAppPurchasesID itemID);
        void PurchaseStoreItem(Enums.InAppPurchasesID itemID);
        string GetLocalizedPriceString(Enums.InAppPurchasesID itemID);
        void RestorePurchases();
    }

    public abstract class IAPHandlerMB : MonoBehaviour
    {
        public abstract IIAPHandler Handler { get; }
    }

    public class PurchaseSuccessfulEventArgs : System.EventArgs
    {
        public string StoreItemID;
    }
}
