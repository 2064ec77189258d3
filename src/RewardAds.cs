/*
 * Wraps Unity Ads rewarded video with one instance that persists across scene loads. It
 * initializes the Ads SDK in Start and shows the rewardedVideo placement on request. CallRewarded
 * shows the ad when the placement is ready and otherwise retries initialization. The result
 * callback sends Finished to Common.RewardSuccess and sends Skipped or Failed to
 * Common.RewardFail, re-initializing after those two. UnityRewardAvailable lets callers check
 * readiness first.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class RewardAds : MonoBehaviour
{
    private bool testMode = false;
    private string androidRewardGameId = "YOUR_ANDROID_GAME_ID";
    private string iOSRewardGameId = string.Empty;
    public static RewardAds instance;
    private string rewardGameId;

    private string zoneId = "rewardedVideo";
    void Awake()
    {
        if (instance == null)
        {
            instance = this;

            // Make this object persist across scene changes
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            // Destroy this object if another instance already exists
            Destroy(gameObject);
        }
    }

    void Start()
    {
        rewardGameId = androidRewardGameId;

        InitUnityRewardAds();
    }

    private void InitUnityRewardAds()
    {
        // Each guard returns early, so Initialize is called only with a non-empty ID, on a
        // supported platform, when the SDK is not yet initialized.
        if (string.IsNullOrEmpty(rewardGameId))
        {
            Debug.LogError("Failed to initialize Unity Reward Ads. Game ID is null or empty.");
            return;
        }

        if (!Advertisement.isSupported)
        {
            Debug.LogWarning("Unable to initialize Unity Reward Ads. Platform not supported.");
            return;
        }

        if (Advertisement.isInitialized)
        {
            Debug.Log("Unity Reward Ads is already initialized.");
            return;
        }

        Debug.Log($"Initialize Unity Reward Ads using Game ID {rewardGameId} with Test Mode {(testMode ? "enabled" : "disabled")}.");
        // Initialization does not finish at once, so CallRewarded can find the placement not ready
        // and fall back to ReInit.
        Advertisement.Initialize(rewardGameId, testMode);
    }

    public void ReInit()
    {
        InitUnityRewardAds();
    }

    public void CallRewarded()
    {
        ShowOptions options = new ShowOptions();
        // The callback is registered before the readiness check but only runs when Show is called.
        options.resultCallback = HandleShowResult;

        if (Advertisement.IsReady(zoneId))
        {
            Advertisement.Show(zoneId, options);
        }
        else
        {
            Debug.Log("Unity Ads not ready !");
            // Neither RewardSuccess nor RewardFail is called on this path, so the caller gets no
            // result.
            ReInit();
        }
    }

    public bool UnityRewardAvailable()
    {
        return Advertisement.IsReady(zoneId);
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Video completed. User rewarded.");
                Common.RewardSuccess();
                break;

            case ShowResult.Skipped:
                Debug.LogWarning("Video was skipped.");
                Common.RewardFail();
                ReInit();
                break;

            case ShowResult.Failed:
                Debug.LogError("Video failed to show.");
                Common.RewardFail();
                ReInit();
                break;
        }
    }
}
