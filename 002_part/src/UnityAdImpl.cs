/*
 * Wraps Unity Ads as both the interstitial and the reward-video handler, with Handler returning
 * this object. Fetch calls only log because Unity Ads loads its own content. Each show call starts
 * playback of a named placement and returns true at once. The outcome comes later through a result
 * callback, which is turned into the matching event, with null passed as the event arguments.
 */
using UnityEngine;
using UnityEngine.Advertisements;

using BundleFramework.AD;
using SelnetixGames;
using GameDataEditor;

/// <summary>
/// For now, there is no granularity for presenting product display option.
/// </summary>
public class UnityAdImpl : InterestialAdHandlerMB, IRewardVideoAdHandler, IInterestialAdHandler {
    public override IInterestialAdHandler Handler { get { return this; } }

    #region IRewardVideoAdHandler implementation

    // subscribe to events
    public event System.EventHandler OnVideoAdFetchedSuccessful;
    public event System.EventHandler OnVideoAdFinishSuccessful;
    public event System.EventHandler OnVideoAdError;
    public event System.EventHandler OnVideoAdHide;
    #endregion

    #region IInterestialAdHandler implementation
   
    public event System.EventHandler OnAdFetchedSuccessful;
    public event System.EventHandler OnAdFinishSuccessful;
    public event System.EventHandler OnAdError;
    #endregion

    #region MonoBehaviour methods

    /// <summary>
    /// Only reports whether the SDK is ready, and does not initialize it.
    /// </summary>
    void Start()
	{
		if(!Advertisement.isInitialized)
		{
			Debug.LogError("UnityAd is not initialised!");
		}
    }

    #endregion

    #region IRewardVideoAdHandler implementation

    public void FetchVideoAds() {
        Debug.Log("There is no need to fetch unityads, it is automated.");
    }

    /// <summary>
    /// The return value only means the request was made. Whether the video finished is known only
    /// once HandleRewardVideoShowResult runs.
    /// </summary>
    public bool ShowVideoAds() {
		ShowOptions options = new ShowOptions
		{
			resultCallback = HandleRewardVideoShowResult
		};
		Advertisement.Show("rewardedVideo", options);
		return true;
    }

	/// <summary>
	/// A finished video raises the finish event, a skipped one raises OnVideoAdHide, and a failed
	/// one raises the error event.
	/// </summary>
	private void HandleRewardVideoShowResult(ShowResult result)
	{
		switch (result)
		{
			case ShowResult.Finished:
                if (OnVideoAdFinishSuccessful != null)
                {
                    OnVideoAdFinishSuccessful(this, null);
                }
				break;
			case ShowResult.Skipped:
                if (OnVideoAdHide != null)
                {
                    OnVideoAdHide(this, null);
                }
				break;
			case ShowResult.Failed:
                if (OnVideoAdError != null)
                {
                    OnVideoAdError(this, null);
                }
				break;
		}
	}

    #endregion

    #region IInterestialAdHandler implementation
    public void FetchInterestialAds() {
        Debug.Log("There is no need to fetch unityads, it is automated.");
    }

    public bool ShowInterestialAd() {
		ShowOptions options = new ShowOptions
		{
			resultCallback = HandleShowResult
		};
		Advertisement.Show("video", options);
		return true;
    }

	/// <summary>
	/// Unlike the reward flow, a skipped interstitial counts as a successful finish, and only
	/// Failed raises OnAdError.
	/// </summary>
	private void HandleShowResult(ShowResult result)
	{
		switch (result)
		{
			case ShowResult.Finished:
                if (OnAdFinishSuccessful != null)
                {
                    OnAdFinishSuccessful(this, null);
                }
				break;
			case ShowResult.Skipped:
                if (OnAdFinishSuccessful != null)
                {
                    OnAdFinishSuccessful(this, null);
                }
				break;
			case ShowResult.Failed:
                if (OnAdError != null)
                {
                    OnAdError(this, null);
                }
				break;
		}
	}
#endregion
}
