// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api), an ad service that is not rebuilt:
// it prints what it is asked to load, show and hide.
namespace GoogleMobileAds.Api
{
    public enum AdPosition { Bottom }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public static class MobileAds
    {
        public static void Initialize(string appId) => System.Console.WriteLine("MobileAds: initialised for " + appId);
    }

    public class AdRequest
    {
        internal string testDevice;

        public class Builder
        {
            readonly AdRequest request = new AdRequest();

            public Builder AddTestDevice(string deviceId)
            {
                request.testDevice = deviceId;
                return this;
            }

            public AdRequest Build() => request;
        }
    }

    public class BannerView
    {
        readonly string adUnitId;
        readonly AdPosition position;
        bool visible;

        /// <summary>
        /// The adSize argument is ignored here; the real BannerView sizes the banner by it.
        /// </summary>
        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.position = position;
        }

        public void LoadAd(AdRequest request) =>
            System.Console.WriteLine($"BannerView: loads banner {adUnitId} at {position} for test device {request.testDevice}");

        public void Show() => SetVisible(true);

        public void Hide() => SetVisible(false);

        void SetVisible(bool value)
        {
            if (visible != value)
                System.Console.WriteLine("BannerView: " + (value ? "shown" : "hidden"));
            visible = value;
        }
    }
}
