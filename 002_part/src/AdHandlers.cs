/*
 * Sets out what an ad provider offers: banners shown and hidden on call, interstitials fetched and
 * then shown, and reward videos shown, each type reporting its outcome through events. The
 * abstract behaviours expose a provider through Handler, so a caller looks up the behaviour in the
 * scene and then talks only to the interface, never to the concrete class.
 */
using UnityEngine;

namespace BundleFramework.AD
{
    public interface IBannerAdHandler
    {
        event System.EventHandler OnAdError;
        void ShowBannerAds();
        void HideBannerAds();
    }

    public interface IInterestialAdHandler
    {
        event System.EventHandler OnAdFetchedSuccessful;
        event System.EventHandler OnAdFinishSuccessful;
        event System.EventHandler OnAdError;
        void FetchInterestialAds();
        bool ShowInterestialAd();
    }

    public interface IRewardVideoAdHandler
    {
        event System.EventHandler OnVideoAdFetchedSuccessful;
        event System.EventHandler OnVideoAdFinishSuccessful;
        event System.EventHandler OnVideoAdError;
        bool ShowVideoAds();
    }

    // MonoBehaviour abstract classes, by which SampleAdManager finds the implementations in a scene.
    public abstract class BannerAdHandlerMB : MonoBehaviour
    {
        public abstract IBannerAdHandler Handler { get; }
    }

    public abstract class InterestialAdHandlerMB : MonoBehaviour
    {
        public abstract IInterestialAdHandler Handler { get; }
    }

    /// <summary>
    /// UnityRewardVideoAdImpl follows this pattern: its Handler returns the UnityAdImpl on the same
    /// GameObject, so both must sit on one object.
    /// </summary>
    public abstract class RewardVideoAdHandlerMB : MonoBehaviour
    {
        public abstract IRewardVideoAdHandler Handler { get; }
    }
}
