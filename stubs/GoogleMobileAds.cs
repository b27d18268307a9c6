// Stand-in for Google's mobile ads plug-in (GoogleMobileAds.Api): no ad service is reached;
// a requested interstitial counts as loaded and showing it only prints a line.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) { }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class InterstitialAd
    {
        bool loaded;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request) { loaded = true; }

        public bool IsLoaded() { return loaded; }

        public void Show() { Console.WriteLine("Ad: interstitial shown"); }
    }
}
