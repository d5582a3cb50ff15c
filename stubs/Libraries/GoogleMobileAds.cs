// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api), an ad service that is not
// rebuilt: ads load when asked and showing one prints an [ads] line; a rewarded video shown counts
// as watched.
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

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { Top, Bottom }

    public class Reward : EventArgs
    {
    }

    public class BannerView
    {
        private bool loaded;
        private bool shown;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

        public void LoadAd(AdRequest request) { loaded = true; }

        public void Show()
        {
            if (loaded && !shown)
                Console.WriteLine("[ads] banner shown");
            shown = loaded;
        }

        public void Hide()
        {
            if (shown)
                Console.WriteLine("[ads] banner hidden");
            shown = false;
        }
    }

    public class InterstitialAd
    {
        private bool loaded;

        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request) { loaded = true; }

        public bool IsLoaded() { return loaded; }

        /// <summary>
        /// Opens and, once the player has seen it, closes.
        /// </summary>
        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            Console.WriteLine("[ads] interstitial shown");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class RewardBasedVideoAd
    {
        private bool loaded;

        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public void LoadAd(AdRequest request, string adUnitId) { loaded = true; }

        public bool IsLoaded() { return loaded; }

        /// <summary>
        /// A video shown is watched to its end: rewarded, then closed; it must be loaded again.
        /// </summary>
        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            Console.WriteLine("[ads] rewarded video shown");
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
