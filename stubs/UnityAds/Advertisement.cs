// Stand-in for the Unity Ads service (UnityEngine.Advertisements), an ad service that is not rebuilt:
// it prints the placement it plays and reports the result to the callback it was handed.
namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public System.Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool isInitialized { get; private set; }

        // The host's part: the engine's service settings initialise the service.
        public static void Initialize(string gameId)
        {
            System.Console.WriteLine("Advertisement: initialised for game " + gameId);
            isInitialized = true;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            System.Console.WriteLine(isInitialized ? "Advertisement: plays " + placementId : "Advertisement: not initialised, cannot play " + placementId);
            options.resultCallback(isInitialized ? ShowResult.Finished : ShowResult.Failed);
        }
    }
}
