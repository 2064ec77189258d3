/*
 * Keeps one AdMob rewarded-video loader alive across scenes and forwards its results to Common.
 * Start initializes the SDK, takes the shared RewardBasedVideoAd instance, attaches the event
 * handlers and requests the first video. After that, a new request follows each failed load and
 * each close, so a video is usually loading or ready. Common.CallRewardVid calls CallAdmobReward
 * to show it; the Rewarded handler reports success through Common.RewardSuccess, and the failure
 * handler calls Common.RewardFail.
 */
using GoogleMobileAds.Api;
using System;
using UnityEngine;

public class AdmobRewardedAds : MonoBehaviour
{
    /// <summary>
    /// Set in Start from the SDK's shared instance and null before that, which is why
    /// AdmobRewardAvailable checks it for null.
    /// </summary>
    private RewardBasedVideoAd rewardBasedVideo;
    

    /// <summary>
    /// Static handle that Common uses to reach this component; it is set by the first instance to
    /// wake.
    /// </summary>
    public static AdmobRewardedAds Inst;

    private string androidAppId = "YOUR_ADMOB_APP_ID";
    private string androidAdmobRewardId = "YOUR_ADMOB_REWARDED_AD_UNIT_ID";

    /// <summary>
    /// The first instance claims Inst and survives scene loads; any later copy destroys its own
    /// GameObject, so Inst keeps pointing at the original.
    /// </summary>
    private void Awake()
    {
        if (Inst == null)
        {
            Inst = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (Inst != this)
        {
            Destroy(gameObject);
        }
    }

    
    void Start()
    {
        // Initialize the Google Mobile Ads SDK.
        MobileAds.Initialize(androidAppId);
        // RewardBasedVideoAd.Instance is one shared object, so the handlers below are attached to
        // it rather than to a per-request ad.
        rewardBasedVideo = RewardBasedVideoAd.Instance;

        // Called when an ad request has successfully loaded.
        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        // Called when an ad request failed to load.
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        // Called when an ad is shown.
        rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
        // Called when the ad starts to play.
        rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
        // Called when the user should be rewarded for watching a video.
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        // Called when the ad is closed.
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        // Called when the ad click caused the user to leave the application.
        rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;

        this.RequestRewardBasedVideo();
    }
    /// <summary>
    /// Builds an empty request and loads it against the rewarded unit id; the outcome arrives later
    /// through OnAdLoaded or OnAdFailedToLoad.
    /// </summary>
    private void RequestRewardBasedVideo()
    {
        AdRequest request = new AdRequest.Builder().Build();
        this.rewardBasedVideo.LoadAd(request, androidAdmobRewardId);
    }

    /// <summary>
    /// Public entry point that lets Common.CheckRewards and the handlers below start a fresh load.
    /// </summary>
    public void ReRequest()
    {
        this.RequestRewardBasedVideo();
    }
    /// <summary>
    /// Returns false until Start has set rewardBasedVideo, and otherwise whether a video is loaded
    /// and ready to show.
    /// </summary>
    public bool AdmobRewardAvailable()
    {
        if (rewardBasedVideo == null)
        {
            return false;
        }
        return rewardBasedVideo.IsLoaded();
    }

    /// <summary>
    /// When nothing is loaded, this call shows nothing and only starts a new load, so the player
    /// has to tap again once loading finishes.
    /// </summary>
    public void CallAdmobReward()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
            
        else
        {
            ReRequest();
        }
            
    }

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoLoaded event received");
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print(
            "HandleRewardBasedVideoFailedToLoad event received with message: "
                             + args.Message);
        // Failure is reported to Common first, and then another load is requested straight away.
        Common.RewardFail();
        ReRequest();
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoOpened event received");
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoStarted event received");
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoClosed event received");
        // Closing consumes the loaded video, so a new one is requested here for the next call.
        ReRequest();
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;
        print(
            "HandleRewardBasedVideoRewarded event received for "
                        + amount.ToString() + " " + type);
        // Reward type and amount are only logged here; Common.RewardSuccess decides the payout by
        // bumping the reward counter and letting GameController add coins.
        Common.RewardSuccess();
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoLeftApplication event received");
    }

}
