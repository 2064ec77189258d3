/*
 * Owns the AdMob banner and interstitial ads and the Unity Ads initialization, as one object that
 * persists across scenes. Start copies the Android ids into the active id fields, creates a bottom
 * banner, hides it at once, and then initializes Unity Ads. Common later shows or hides the
 * banner, requests interstitials through RequestInterstitial, and chooses between ShowInterstitial
 * and ShowUnityAds. Each interstitial request destroys and replaces the previous InterstitialAd,
 * so after the first request, interstial refers to the most recently requested ad.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

public class Ads : MonoBehaviour
{
    private string androidGameId = "YOUR_UNITY_ADS_GAME_ID";
    private string iosGameId = string.Empty;

    private string androidAdmobId = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";
    private string iosAdmobId = string.Empty;

    private string androidBannerAds = "YOUR_ADMOB_BANNER_AD_UNIT_ID";
    private string iosBannerAds = string.Empty;
    /// <summary>
    /// Passed to Advertisement.Initialize; false asks for live ads rather than test ads.
    /// </summary>
    private bool testMode = false;
    /// <summary>
    /// Active ids filled in Start and read by InitUnityAds, RequestBanner and RequestInterstitial.
    /// </summary>
    private string gameId;
    private string admobAdsId;
    private string admobBannerAdsId;
    /// <summary>
    /// Created by RequestBanner in Start; HideBanner and ShowBanner use it directly, so they need
    /// Start to have run first.
    /// </summary>
    BannerView bannerView;

    /// <summary>
    /// Stays null until the first RequestInterstitial call.
    /// </summary>
    InterstitialAd interstial;


    public static Ads instance;


    /// <summary>
    /// The first instance claims the static handle and persists across scenes; later copies destroy
    /// themselves.
    /// </summary>
    private void Awake()
    {
        // To ensure there is only one instance of this class at any time.
        // This is to ensure it always persist between scene.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        gameId = androidGameId;
        admobAdsId = androidAdmobId;
        admobBannerAdsId = androidBannerAds;
        
        // The banner starts loading here but is hidden straight away; GameController.Start shows
        // it through Common.ShowBanner, and SuccessIgnite hides it again.
        RequestBanner(false);
        HideBanner();
        InitUnityAds();
    }

    /// <summary>
    /// isTop chooses the Top or Bottom position; SmartBanner sizes the ad to the screen width.
    /// </summary>
    private void RequestBanner(bool isTop)
    {
        if (isTop)
        {
            bannerView = new BannerView(admobBannerAdsId, AdSize.SmartBanner, AdPosition.Top);
        }
        else
        {
            bannerView = new BannerView(admobBannerAdsId, AdSize.SmartBanner, AdPosition.Bottom);
        }

        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
    }

    public void HideBanner()
    {
        bannerView.Hide();
    }

    // Show bottom banner
    public void ShowBanner()
    {
        bannerView.Show();
    }


    /// <summary>
    /// Three guards return early after a log line: an empty game id, an unsupported platform, or
    /// Unity Ads already initialized. Repeated calls, such as the one from ShowUnityAds, therefore
    /// only log.
    /// </summary>
    private void InitUnityAds()
    {
        if (string.IsNullOrEmpty(this.gameId))
        {
            Debug.LogError("Failed to initialize Unity Ads. Game ID is null or empty.");
            return;
        }
        if (!Advertisement.isSupported)
        {
            Debug.LogWarning("Unable to initialize Unity Ads. Platform not supported.");
            return;
        }
        if (Advertisement.isInitialized)
        {
            Debug.Log("Unity Ads is already initialized.");
            return;
        }
        Debug.Log(string.Format(
            "Initialize Unity Ads using Game ID {0} with Test Mode {1}.",
            this.gameId, (this.testMode ? "enabled" : "disabled")));
        Advertisement.Initialize(this.gameId, this.testMode);
    }

    /// <summary>
    /// Destroys any previous interstitial object and replaces it with a newly loading one.
    /// </summary>
    public void RequestInterstitial()
    {
        // The old ad's native object is destroyed before the reference is replaced.
        if (this.interstial != null)
        {
            this.interstial.Destroy();
        }

        // Initialize an InterstitialAd.
        this.interstial = new InterstitialAd(admobAdsId);

        AdRequest request = new AdRequest.Builder().Build();
        this.interstial.LoadAd(request);
    }

    // Show Interstitial AdsMob
    public void ShowInterstitial()
    {
        // Expects RequestInterstitial to have run so that interstial is set; if the ad is still
        // loading, nothing is shown and no new request is made.
        if (interstial.IsLoaded())
        {
            interstial.Show();
        }

    }

    /// <summary>
    /// Returns false when no request has been made yet or when the current ad has not finished
    /// loading.
    /// </summary>
    public bool AdmobFullAdsAvailable()
    {
        if (interstial == null)
        {
            return false;
        }
        if (interstial.IsLoaded())
        {
            return true;
        }
        return false;
    }

    // Show Unity ADS
    public void ShowUnityAds()
    {
        // When the default placement is not ready, nothing is shown and initialization is retried,
        // so a later call may succeed.
        if (!Advertisement.IsReady())
        {
            Debug.Log("Ads not ready for default placement");
            InitUnityAds();
            return;
        }

        Advertisement.Show();
    }

    /// <summary>
    /// Checks readiness of the default placement, which is the same one ShowUnityAds shows.
    /// </summary>
    public bool IsUnityAdsAvailable()
    {
        if (Advertisement.IsReady())
        {
            return true;
        }
        return false;
    }
}
