/*
 * Names the store's products; IAPUtil turns each into its store item code.
 */
namespace SelnetixGames
{
    public static class Enums
    {
        public enum InAppPurchasesID
        {
            buygold_099,
            buygoldnoads_299,
            buygoldnoads_499,
            doublereward_299,
            starterpack_199
        }
    }
}
