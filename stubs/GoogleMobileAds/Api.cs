// Stand-in for the Google Mobile Ads plug-in: nothing is contacted. LoadAd makes an ad loaded, and
// each Show prints a line naming the ad unit; a shown ad is not loaded until LoadAd again.
using System;
using System.Collections.Generic;
using GoogleMobileAds.Api.Mediation;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static string appId;
        public static bool pauseOnBackground;

        /// <summary>
        /// Only keeps the id here; the plug-in's Initialize starts the SDK.
        /// </summary>
        public static void Initialize(string appId) => MobileAds.appId = appId;

        public static void SetiOSAppPauseOnBackground(bool pause) => pauseOnBackground = pause;
    }

    public class AdRequest
    {
        public readonly List<MediationExtras> mediationExtras;

        AdRequest(List<MediationExtras> mediationExtras) { this.mediationExtras = mediationExtras; }

        public class Builder
        {
            readonly List<MediationExtras> extras = new List<MediationExtras>();

            public Builder AddMediationExtras(MediationExtras extras)
            {
                this.extras.Add(extras);
                return this;
            }

            public AdRequest Build() => new AdRequest(extras);
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public class Reward : EventArgs { }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class CustomNativeEventArgs : EventArgs { }

    public class BannerView
    {
        readonly string adUnitId;

        /// <summary>
        /// adSize and position are ignored here; the plug-in places a banner of that size at that
        /// position.
        /// </summary>
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { this.adUnitId = adUnitId; }

        /// <summary>
        /// Does nothing here; in the plug-in this requests a banner ad.
        /// </summary>
        public void LoadAd(AdRequest request) { }

        public void Show() => Console.WriteLine("Banner " + adUnitId + " shown");

        public void Hide() => Console.WriteLine("Banner " + adUnitId + " hidden");
    }

    /// <summary>Show closes the ad at once.</summary>
    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request) => loaded = true;

        public bool IsLoaded() => loaded;

        public void Destroy() => loaded = false;

        public void Show()
        {
            loaded = false;
            Console.WriteLine("Interstitial " + adUnitId + " shown");
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>One instance; Show pays the reward, then closes.</summary>
    public class RewardBasedVideoAd
    {
        string adUnitId;
        bool loaded;

        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        RewardBasedVideoAd() { }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            loaded = true;
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            loaded = false;
            Console.WriteLine("Rewarded video " + adUnitId + " shown");
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
