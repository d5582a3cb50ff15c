/*
 * Wraps Google Mobile Ads banner, interstitial and rewarded video ads for the game. Start
 * initializes the SDK and subscribes to rewarded video events, then waits five seconds before
 * creating a hidden banner, loading an interstitial and requesting a rewarded video. It also keeps
 * this object alive across scene loads. ShowRewardBasedVideo stores a reward type, which the
 * rewarded and left-application handlers later read to choose a GameManager callback. While an
 * interstitial is open, the game is paused through Time.timeScale.
 */
using System.Collections;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AdmobController : SingletonBehaviour<AdmobController> {

    private BannerView bannerView;
    private InterstitialAd interstitial;
    private RewardBasedVideoAd rewardBasedVideo;
    /// <summary>
    /// Holds the type from the latest ShowRewardBasedVideo call, even when no video was loaded to
    /// show.
    /// </summary>
    private RewardType rewardType;
    /// <summary>
    /// Counts InterstitialShow calls since an interstitial was last shown, and is reset to 0 when
    /// one is shown.
    /// </summary>
    private int interstitialLevelCount;

    // Admob
    private string admobBannerKey = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
    private string admobInterstitialKey = "ca-app-pub-XXXXXXXXXXXXXXXX/YYYYYYYYYY";
    private string admobRewardedKey = "ca-app-pub-XXXXXXXXXXXXXXXX/ZZZZZZZZZZ";

    IEnumerator Start () {
        string appId = "ca-app-pub-XXXXXXXXXXXXXXXX~XXXXXXXXXX";
        MobileAds.Initialize(appId);
        
        this.rewardBasedVideo = RewardBasedVideoAd.Instance;
        this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
        this.rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
        this.rewardBasedVideo.OnAdLeavingApplication += this.HandleRewardBasedVideoLeft;

        // The banner and interstitial fields stay null until this wait ends, so BannerShow,
        // BannerHide and InterstitialShow called earlier do nothing.
        yield return new WaitForSeconds(5);
        BannerSetup();
        InterstitialSetup();
        RequestRewardBasedVideo();
        // Keeps the banner, the loaded ads and the event subscriptions across scene changes.
        DontDestroyOnLoad(gameObject);
    }

    // Banner-----------------------------------------------------
    public void BannerSetup()
    {
        // An empty or whitespace key skips setup and leaves bannerView null.
        if (admobBannerKey.Trim().Length != 0)
        {
            // An existing banner is reused, so repeated calls only hide it again.
            if (bannerView == null)
            {
                bannerView = new BannerView(admobBannerKey, AdSize.Banner, AdPosition.Bottom);

                AdRequest request = new AdRequest.Builder().Build();
                // Load the banner with the request.
                bannerView.LoadAd(request);
                Debug.Log("Banner setup.......");
            }
            bannerView.Hide();
        } 
    }

    public void BannerShow()
    {
        Debug.Log("Banner Show......." + GameManager.prefs.GetNoBanner());
        // Stays hidden when the player's no-banner preference is set.
        if (bannerView != null && !GameManager.prefs.GetNoBanner())
        {
            bannerView.Show();
        }
    }

    public void BannerHide()
    {
        Debug.Log("Banner hide.......");
        if (bannerView != null)
        {
            bannerView.Hide();
        }
    }

    // Interstitial-------------------------------------------------------
    public void InterstitialSetup()
    {
        if (admobInterstitialKey.Trim().Length != 0)
        {
            // Each call creates a new interstitial and attaches the pause and resume handlers to
            // it.
            interstitial = new InterstitialAd(admobInterstitialKey);
            AdRequest request = new AdRequest.Builder().Build();
            interstitial.LoadAd(request);

            interstitial.OnAdOpening += HandleInterstitialOpening;
            interstitial.OnAdClosed += HandleInterstitialClosed;
        }
    }

    /// <summary>
    /// Returns true only when a loaded ad was shown; otherwise it returns false and the count keeps
    /// growing.
    /// </summary>
    public bool InterstitialShow()
    {
        interstitialLevelCount++;
        if (interstitial != null && interstitial.IsLoaded())
        {
            interstitial.Show();
            // Starts loading the next interstitial right after showing this one, so a later call
            // can find one ready.
            InterstitialSetup();
            interstitialLevelCount = 0;

            return true;
        }
        return false;
    }

    public void HandleInterstitialOpening(object sender, System.EventArgs args)
    {
        // A time scale of 0 stops time-scaled game updates until the closed handler sets it back
        // to 1.
        Time.timeScale = 0;
    }

    public void HandleInterstitialClosed(object sender, System.EventArgs args)
    {
        Time.timeScale = 1;
    }

    // RewardBasedVideo---------------------------------------------------
    private void RequestRewardBasedVideo()
    {
        AdRequest request = new AdRequest.Builder().Build();
        rewardBasedVideo.LoadAd(request, admobRewardedKey); 
    }

    public void ShowRewardBasedVideo(RewardType rType)
    {
        rewardType = rType;
        // If no video is loaded, nothing is shown and no reward follows.
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        // Reward types not listed here do nothing.
        switch (rewardType)
        {
            case RewardType.CONTINUE:
                GameManager.instance.ContinueAfterVideo();
                break;
            case RewardType.RESTART_PRIZE:
                GameManager.instance.GetPrizeAfterVideo();
                break;
            case RewardType.STORE_GOLD_PRIZE:
                GameManager.instance.GetPrizeStoreAfterVideo();
                break;
            case RewardType.STORE_VIDEO_PRIZE:
                GameManager.instance.WatchAfterVideo();
                break;
            case RewardType.DAILY_REWARD_PRIZE:
                GameManager.instance.GiveDailyPrizeAfterVideo();
                break;
        }
    }

    public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
    {
        // Requests a new video after each close, so the next show can find one loaded.
        RequestRewardBasedVideo();
    }

    public void HandleRewardBasedVideoLeft(object sender, System.EventArgs args)
    {
        // Only CONTINUE has handling for leaving the app; a new video is requested in every case.
        switch (rewardType)
        {
            case RewardType.CONTINUE:
                GameManager.instance.ContinueAfterVideoLeft();
                break;
            default:
                break;
        }
        RequestRewardBasedVideo();
    }

}
