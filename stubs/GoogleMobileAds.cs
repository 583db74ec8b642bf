// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): ads load at once, and showing one
// prints a line instead of drawing it. As in the SDK, an interstitial object is used once: after
// Show it loads no other ad.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition { Bottom }

    public class InterstitialAd
    {
        bool loaded;
        bool used;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request)
        {
            loaded = !used;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            Console.WriteLine("interstitial ad shown");
            loaded = false;
            used = true;
        }

        public void Destroy()
        {
            loaded = false;
            used = true;
        }
    }

    public class BannerView
    {
        bool up;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

        // A loaded banner shows itself.
        public void LoadAd(AdRequest request)
        {
            Show();
        }

        public void Show()
        {
            if (!up)
                Console.WriteLine("banner ad up");
            up = true;
        }

        public void Hide()
        {
            if (up)
                Console.WriteLine("banner ad hidden");
            up = false;
        }
    }
}
