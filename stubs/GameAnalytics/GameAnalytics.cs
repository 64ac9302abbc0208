// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK), an analytics service that is not rebuilt:
// it prints what it is asked to do.
namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void Initialize() => System.Console.WriteLine("GameAnalytics: initialised");
        public static void NewDesignEvent(string eventName) => System.Console.WriteLine("GameAnalytics: design event " + eventName);
    }
}
