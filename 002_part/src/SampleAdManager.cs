/*
 * Finds the interstitial, reward-video and banner ad implementations in the scene through their
 * abstract MonoBehaviour bases. It keeps their handler interfaces and exposes simple calls to
 * fetch and show ads and to show and hide the banner. Unity runs Awake before OnEnable on the same
 * object, so the handlers are already set when OnEnable subscribes the logging callbacks to their
 * events. OnDisable removes those same subscriptions. Any implementation that is missing is logged
 * as an error and its property stays null.
 */
using UnityEngine;
using SelnetixGames;
using GameDataEditor;
using BundleFramework.AD;

public class SampleAdManager : MonoBehaviour {
    
    #region Properties

    public IInterestialAdHandler InterestialADHandler { get; set; }
    public IRewardVideoAdHandler RewardVideoADHandler { get; set; }
    public IBannerAdHandler BannerADHandler { get; set; }

    #endregion

    #region MonoBehaviour methods

    /// <summary>
    /// Each lookup takes the first active object of that base type, and its Handler property gives
    /// the interface used from then on.
    /// </summary>
    private void Awake()
    {
        // locate the implementation using MonoBehaviour abstract class
        InterestialAdHandlerMB interestialImpl = GameObject.FindObjectOfType<InterestialAdHandlerMB>();

        // assign the handler to ADHandler
        if (interestialImpl != null) {
            InterestialADHandler = interestialImpl.Handler;

        } else {
            Debug.LogError("Interestial Ads implementation not found. Interestial Ads won't work. To fix: Provide an implementation in your scene.");
        }

        /////////////////////////////////////////////////////////////////////////////////

        // locate the implementation using MonoBehaviour abstract class
        RewardVideoAdHandlerMB rewardVideoImpl = GameObject.FindObjectOfType<RewardVideoAdHandlerMB>();

        // assign the handler to ADHandler
        if (rewardVideoImpl != null)
        {
            RewardVideoADHandler = rewardVideoImpl.Handler;

        }
        else
        {
            Debug.LogError("Reward Video Ads implementation not found. Reward Video Ads won't work. To fix: Provide an implementation in your scene.");
        }

        /////////////////////////////////////////////////////////////////////////////////

        BannerAdHandlerMB bannerImplementation = GameObject.FindObjectOfType<BannerAdHandlerMB>();

        // assign the handler to ADHandler
        if (bannerImplementation != null)
        {
            BannerADHandler = bannerImplementation.Handler;

        }
        else
        {
            Debug.LogError("Banner Ads implementation not found. Banner Ads won't work. To fix: Provide an implementation in your scene.");
        }
    }

    #endregion

    #region Public methods

    
    /// <summary>
    /// These methods call the handlers directly with no null check. They rely on Awake having found
    /// each implementation.
    /// </summary>
    public void FetchAD()
    {
        InterestialADHandler.FetchInterestialAds();
    }

    public void ShowAD()
    {
        InterestialADHandler.ShowInterestialAd();
    }

    public void ShowRewardVideo()
    {
        RewardVideoADHandler.ShowVideoAds();
    }

    public void ShowBanner()
    {
        BannerADHandler.ShowBannerAds();
    }

    public void HideBanner()
    {
        BannerADHandler.HideBannerAds();
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Subscriptions are made only for the handlers that were found. Each enable adds them again,
    /// which is why OnDisable has to remove them.
    /// </summary>
    private void OnEnable()
    {
        if (InterestialADHandler != null) 
        {
            InterestialADHandler.OnAdError += OnAdError;
            InterestialADHandler.OnAdFetchedSuccessful += OnAdFetchedSuccessful;
            InterestialADHandler.OnAdFinishSuccessful += OnAdFinishSuccessful;
        }

        if (RewardVideoADHandler != null)
        {
            RewardVideoADHandler.OnVideoAdError += OnAdError;
            RewardVideoADHandler.OnVideoAdFetchedSuccessful += OnAdFetchedSuccessful;
            RewardVideoADHandler.OnVideoAdFinishSuccessful += OnAdFinishSuccessful;
        }

        if (BannerADHandler != null)
        {
            BannerADHandler.OnAdError += OnAdError;
        }
    }

    /// <summary>
    /// This mirrors OnEnable exactly, so after a disable-and-enable cycle each event still carries
    /// only one copy of each callback.
    /// </summary>
    private void OnDisable()
    {
        if (InterestialADHandler != null)
        {
            InterestialADHandler.OnAdError -= OnAdError;
            InterestialADHandler.OnAdFetchedSuccessful -= OnAdFetchedSuccessful;
            InterestialADHandler.OnAdFinishSuccessful -= OnAdFinishSuccessful;
        }

        if (RewardVideoADHandler != null)
        {
            RewardVideoADHandler.OnVideoAdError -= OnAdError;
            RewardVideoADHandler.OnVideoAdFetchedSuccessful -= OnAdFetchedSuccessful;
            RewardVideoADHandler.OnVideoAdFinishSuccessful -= OnAdFinishSuccessful;
        }

        if (BannerADHandler != null)
        {
            BannerADHandler.OnAdError -= OnAdError;
        }
    }

    /// <summary>
    /// All three callbacks only log, and the same methods serve interstitial, video and banner
    /// events.
    /// </summary>
    private void OnAdError(object sender, System.EventArgs e) {
        Debug.Log("Ad has encountered an ERROR");
    }

    private void OnAdFetchedSuccessful(object sender, System.EventArgs e) {
        Debug.Log("Ad fetched SUCCESSFULLY.");
    }

    private void OnAdFinishSuccessful(object sender, System.EventArgs e) {
        Debug.Log("Ad shown SUCCESSFULLY");
    }

    #endregion
}
