/*
 * One static coin count, shared by every script that reads or changes it.
 */
namespace SelnetixGames
{
    public static class DataManager
    {
        public static int totalCoins;
    }
}
