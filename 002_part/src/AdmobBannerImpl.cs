/*
 * Shows a Google Mobile Ads bottom banner. The first show request creates and loads the view, and
 * each show or hide call only records the wanted state. Every frame, Update pushes that state onto
 * the view. A hide call made before any show has nothing to act on, because Update returns while
 * the view is null.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using BundleFramework.AD;


public class AdmobBannerImpl : BannerAdHandlerMB, IBannerAdHandler {
    const string app_id = "YOUR_ADMOB_APP_ID";
    const string banner_id = "YOUR_ADMOB_BANNER_ID";

#pragma warning disable 0414
    private BannerView bannerView;
    private bool isRequested;
    public enum BANNER_STATE {
        SHOWING,
        HIDDEN
    }
    private BANNER_STATE bannerState = BANNER_STATE.HIDDEN;
#pragma warning restore 0414

    public override IBannerAdHandler Handler
    {
        get
        {
            return this;
        }
    }

    public event System.EventHandler OnAdError;

    /// <summary>
    /// The isRequested flag makes sure the banner view is built and loaded at most once, so showing
    /// again after hiding reuses the same view.
    /// </summary>
    void RequestBannerIfNeeded() {
        if(isRequested) return;
        bannerView = new BannerView(banner_id, AdSize.Banner, AdPosition.Bottom);
        AdRequest request = new AdRequest.Builder()
                .AddTestDevice("YOUR_TEST_DEVICE_ID")                 // My Device
                .Build();

        bannerView.LoadAd(request);
        isRequested = true;
    }

    public void HideBannerAds()
    {
        Debug.Log("AdmobBannerImpl::HideBannerAds");
        bannerState = BANNER_STATE.HIDDEN;
    }

    public void ShowBannerAds()
    {
        Debug.Log("AdmobBannerImpl::ShowBannerAds");
        RequestBannerIfNeeded();
        bannerState = BANNER_STATE.SHOWING;
    }

    public void Start() {
        MobileAds.Initialize(app_id);
    }

    /// <summary>
    /// The view's Show or Hide is called again on every frame, not just when the state changes.
    /// </summary>
    void Update() {
        if(bannerView == null) return;
        switch(bannerState) {
        
        case BANNER_STATE.HIDDEN:
            if(bannerView != null) {
                bannerView.Hide();
            }
                    break;
         case BANNER_STATE.SHOWING:
                    bannerView.Show();
                    break;
        }
    }
}
