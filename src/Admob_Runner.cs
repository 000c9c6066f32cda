using System;
using GoogleMobileAds.Api;
using GoogleMobileAds.Api.Mediation.AppLovin;
using GoogleMobileAds.Api.Mediation.Vungle;
using UnityEngine;

/// <summary>
/// Owns one banner, one interstitial and the rewarded video. The interstitial and the video are
/// requested again after each close, so the next Show call can find a loaded ad.
/// </summary>
public class Admob_Runner : MonoBehaviour {

    public bool isTesting;

    [Header("Admob")]
    public string AppId;
    public string _bannerId;
    public string _interstitialId;
    public string _videoId;

    [Header("Vungle")]
    public string _vungleInterstitialId;
    public string _vungleRewardedId;

    BannerView bannerView;
    InterstitialAd interstitial;
    RewardBasedVideoAd videoView;

    bool isRewarded;

    // Use this for initialization
    void Start()
    {
        // When isTesting is set, the three AdMob unit ids from the inspector are replaced before
        // any request. The Vungle placement ids are left as they are.
        if (isTesting)
        {
            _bannerId = "ca-app-pub-3940256099942544/6300978111";
            _interstitialId = "ca-app-pub-3940256099942544/1033173712";
            _videoId = "ca-app-pub-3940256099942544/5224354917";
        }

        // MobileAds is initialized before any ad is requested below.
        MobileAds.Initialize(AppId);

        MobileAds.SetiOSAppPauseOnBackground(true);

        // Initialize the Google Mobile Ads Applovin adapter.
        AppLovin.Initialize();

        AppLovin.SetHasUserConsent(true);
        AppLovin.SetIsAgeRestrictedUser(true);

        RequestBanner();
        RequestInterstitial();
        LoadRewardedVideoAd();
    }

    void Update()
    {
        // The reward callback only raises this flag. The Stage3 reward runs here in Update, on the
        // next frame, rather than inside the ad callback.
        if (isRewarded)
        {
            // Needs an active Stage3 in the scene at the moment the flag is seen.
            FindObjectOfType<Stage3>().RewardedVideoADS();
            isRewarded = false;
        }
    }

    /// <summary>
    /// Only "Show" and "Hide" have an effect; any other string is ignored.
    /// </summary>
    public void BannerVisible(string _type)
    {
        switch (_type)
        {
            case "Show":
                bannerView.Show();
                break;
            case "Hide":
                bannerView.Hide();
                break;
        }
    }

    private void RequestBanner()
    {
        // Request a banner ad with AdMob.
        bannerView = new BannerView(_bannerId, AdSize.Banner, AdPosition.Bottom);
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
    }

    private void RequestInterstitial()
    {
        // Request an interstitial ad with AdMob and Vungle as the
        // mediation provider.

        var extras = new VungleInterstitialMediationExtras();
        extras.SetAllPlacements(new string[] { _vungleInterstitialId });

        interstitial = new InterstitialAd(_interstitialId);
        interstitial.OnAdClosed += InterstitialHandelClosed;
        AdRequest request = new AdRequest.Builder()
                .AddMediationExtras(extras)
                .Build();
        interstitial.LoadAd(request);
    }
    

    private void LoadRewardedVideoAd()
    {
        // Request an rewarded video ad with AdMob and Vungle as the
        // mediation provider.
        var extras = new VungleRewardedVideoMediationExtras();
        extras.SetAllPlacements(new string[] { _vungleRewardedId });
        videoView = RewardBasedVideoAd.Instance;
        // The instance is shared and this runs again after each close, so the handlers are
        // removed before they are added, to stay subscribed once.
        videoView.OnAdRewarded -= VideoHandelReward;
        videoView.OnAdClosed -= VideoAdClosed;
        videoView.OnAdRewarded += VideoHandelReward;
        videoView.OnAdClosed += VideoAdClosed;
        AdRequest request = new AdRequest.Builder()
                .AddMediationExtras(extras)
                .Build();

        videoView.LoadAd(request, _videoId);
    }

    /// <summary>
    /// The closed interstitial is destroyed, and a new one is created and loaded, so a later
    /// ShowInterstitial has something to show.
    /// </summary>
    private void InterstitialHandelClosed(object sender, EventArgs args) {
        interstitial.Destroy();
        RequestInterstitial();
    }

    public void VideoHandelReward(object sender, Reward args) {
        isRewarded = true;
    }

    private void VideoAdClosed(object sender, EventArgs args)
    {
        LoadRewardedVideoAd();
    }

    public void ShowInterstitial()
    {
        // If no ad has loaded yet, nothing is shown and nothing is retried.
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }

    public void ShowRewardedVideo()
    {
        if (videoView.IsLoaded())
        {
            videoView.Show();
        }
    }
}
