using UnityEngine;

/// <summary>
/// Initializes in Awake so design events sent from Start handlers, such as RatingPanel's, come
/// after setup.
/// </summary>
public class InitGA : MonoBehaviour {

    // Use this for initialization
    void Awake()
    {
        // Add to replace GameAnalytics.SG.asset
        GameAnalyticsSDK.GameAnalytics.Initialize();
    }
}
