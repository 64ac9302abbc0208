/*
 * Holds the fixed table that maps each purchase enum id to its store item code string, with
 * lookups in both directions. UnityIAPImpl uses the item code to find the product in the store
 * controller, so each code must match a product id in the purchasing catalog. Each lookup scans
 * the array in order and returns the first match.
 */
using UnityEngine;
using SelnetixGames;
using GameDataEditor;

public static class IAPUtil
{
    #region Store Item List
    // IAP Items
    // MAKE SURE YOU KEEP THIS UPDATED TO BE SAME AS Unity IAP
    public readonly static IAPItem[] items = new IAPItem[]
    {
        new IAPItem()
        {
            id = Enums.InAppPurchasesID.buygold_099,
            itemCode = "buygold.099"
        },
        new IAPItem()
        {
            id = Enums.InAppPurchasesID.buygoldnoads_299,
            itemCode = "buygoldnoads.299"
        },
		new IAPItem()
		{
			id = Enums.InAppPurchasesID.buygoldnoads_499,
			itemCode = "buygoldnoads.499"
		},
        new IAPItem()
        {
            id = Enums.InAppPurchasesID.doublereward_299,
            itemCode = "doublereward.299"
        },
        new IAPItem()
        {
            id = Enums.InAppPurchasesID.starterpack_199,
            itemCode = "starterpack.199"
        },

        // by any means necessary, do not change the string in the item code.
    };
    #endregion

    /// <summary>
    /// Returns the table entry for the id, or null after logging an error if the id has no entry.
    /// </summary>
    public static IAPItem GetItem(Enums.InAppPurchasesID id)
    {
        foreach (IAPItem item in items)
        {
            if (item.id == id)
            {
                return item;
            }
        }

        Debug.LogError("BundleIAP:GetItem() Item code not found! " + id);
        return null;
    }

    /// <summary>
    /// For example, buygold_099 gives "buygold.099". An id with no entry logs an error and returns
    /// an empty string.
    /// </summary>
    public static string GetItemCode(Enums.InAppPurchasesID id)
    {
        foreach (IAPItem item in items)
        {
            if (item.id == id)
            {
                return item.itemCode;
            }
        }

        Debug.LogError("BundleIAP:GetItemCode() Item code not found! " + id);
        return string.Empty;
    }

    /// <summary>
    /// This is the reverse lookup, and it needs an exact, case-sensitive match. An unknown code
    /// logs an error and then throws, so callers passing store ids must expect the exception.
    /// </summary>
    public static Enums.InAppPurchasesID GetID(string itemCode)
    {
        foreach (IAPItem item in items)
        {
            if (item.itemCode == itemCode)
            {
                return item.id;
            }
        }

        Debug.LogError("BundleIAP:GetID() Item Code not found! " + itemCode);
        throw new System.Exception();
    }
}
