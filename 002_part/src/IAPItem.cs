/*
 * Pairs a product enum value with its store item code string.
 */
using SelnetixGames;

namespace GameDataEditor
{
    public class IAPItem
    {
        public Enums.InAppPurchasesID id;
        public string itemCode;
    }
}
