/*
 * Drives the ad manager and its banner, interstitial and rewarded-video parts through a fresh
 * session per test, and checks the captured console or the events they fire. The Ads helper puts
 * all three parts on the manager's object, then loads the scene and runs one frame before any test
 * acts. Tests call the public show methods, or reach the private show-result handlers by
 * reflection.
 */
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class AdsTests : Session
{
    SampleAdManager Ads()
    {
        Advertisement.Initialize("test");
        SampleAdManager ads = Add<SampleAdManager>("services");
        ads.gameObject.AddComponent<AdmobBannerImpl>();
        ads.gameObject.AddComponent<UnityAdImpl>();
        ads.gameObject.AddComponent<UnityRewardVideoAdImpl>();
        // Loading and then running one frame takes the components through start-up, so each test
        // begins with the ads already set up.
        scene.Load();
        scene.Frame();
        return ads;
    }

    [Fact]
    public void BannerButtonsShowAndHideTheBannerRequestedOnce()
    {
        Ads();
        TestShowHideBanner buttons = Add<TestShowHideBanner>();
        buttons.ShowBanner();
        scene.Frame();
        buttons.HideBanner();
        scene.Frame();
        buttons.ShowBanner();
        scene.Frame();
        // Show, hide, show must load the banner view once only; the second show reuses it, as the
        // ordered log text below confirms.
        Assert.Single(Regex.Matches(log.ToString(), "BannerView: loads"));
        Assert.Contains("BannerView: shown\nAdmobBannerImpl::HideBannerAds\nBannerView: hidden\nAdmobBannerImpl::ShowBannerAds\nBannerView: shown", log.ToString());
    }

    [Fact]
    public void InterstitialIsShown()
    {
        SampleAdManager ads = Ads();
        ads.FetchAD();
        ads.ShowAD();
        Assert.Contains("Advertisement: plays video\nAd shown SUCCESSFULLY", log.ToString());
    }

    [Fact]
    public void RewardVideoIsShown()
    {
        Ads().ShowRewardVideo();
        Assert.Contains("Advertisement: plays rewardedVideo\nAd shown SUCCESSFULLY", log.ToString());
    }

    [Theory]
    [InlineData("HandleShowResult", ShowResult.Finished, "OnAdFinishSuccessful")]
    [InlineData("HandleShowResult", ShowResult.Skipped, "OnAdFinishSuccessful")]
    [InlineData("HandleShowResult", ShowResult.Failed, "OnAdError")]
    [InlineData("HandleRewardVideoShowResult", ShowResult.Finished, "OnVideoAdFinishSuccessful")]
    [InlineData("HandleRewardVideoShowResult", ShowResult.Skipped, "OnVideoAdHide")]
    [InlineData("HandleRewardVideoShowResult", ShowResult.Failed, "OnVideoAdError")]
    public void EachShowResultFiresItsEvent(string handler, ShowResult result, string expected)
    {
        UnityAdImpl ad = Add<UnityAdImpl>();
        string fired = "";
        // Each of the five events appends its own name to fired, so one expected name means
        // exactly that event fired and no other. For example, Skipped on the reward handler
        // appends only OnVideoAdHide.
        foreach (string name in new[] { "OnAdFinishSuccessful", "OnAdError", "OnVideoAdFinishSuccessful", "OnVideoAdHide", "OnVideoAdError" })
            typeof(UnityAdImpl).GetEvent(name).AddEventHandler(ad, new System.EventHandler((sender, e) => fired += name));
        typeof(UnityAdImpl).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(ad, new object[] { result });
        Assert.Equal(expected, fired);
    }

    [Fact]
    public void ManagerWithoutImplementationsLogsItsErrors()
    {
        // With no part components added, loading alone must log all three errors.
        Add<SampleAdManager>();
        scene.Load();
        Assert.Contains("Error: Interestial Ads implementation not found", log.ToString());
        Assert.Contains("Error: Reward Video Ads implementation not found", log.ToString());
        Assert.Contains("Error: Banner Ads implementation not found", log.ToString());
    }
}
