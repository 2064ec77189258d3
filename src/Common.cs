/*
 * Static constants and helpers shared across the game: PlayerPrefs persistence, sound, the store
 * link, ad routing and the scattered-letter background. Ad helpers go through the Ads, RewardAds
 * and AdmobRewardedAds singletons, so those objects must have woken before these helpers run.
 * Rewarded videos alternate between providers using a counter stored in PlayerPrefs. A successful
 * reward flows back through RewardSuccess to GameController.Inst, which adds the coins.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;

public class Common : MonoBehaviour
{
    /// <summary>
    /// Sorting order for letter tiles, which puts them above the background letters that ShowTxtBg
    /// spawns at order 0.
    /// </summary>
    public static int LETTER_ORDER = 20;
    public static Color32 redColor = new Color32(255, 0, 0, 255);

    /// <summary>
    /// Number of levels. GameController wraps the saved level back to 0 at or above this value and
    /// caps the highest reached level at MAX_LEVEL - 1.
    /// </summary>
    public static int MAX_LEVEL = 892;

    public static string KEY_CURR_LEVEL = "CURR_LEVEL";
    public static string NUM_HINT = "NUM_HINT";

    public static string KEY_FIRST_PLAY = "FIRST_PLAY";

    public static string KEY_NUM_COIN = "COIN_NUM";
    public static string KEY_MAX_REACH_LEVEL = "MAX_REACH_LEVEL";

    public static string KEY_REWARD_COUNT = "REWARD_COUNT";

    /// <summary>
    /// GameController.RewardSuccess grants twice COIN_PRICE (100 coins) per rewarded video;
    /// COIN_BONUS is added when the highest reached level is cleared.
    /// </summary>
    public static int COIN_PRICE = 50;
    public static int COIN_BONUS = 10;

    public static string[] alphaStrs = new string[26] { "a", "b", "c", "d", "e", "f", "g", "h", "i", "j", "k", "l", "m", "n", "o", "p", "q", "r", "s", "t", "u", "v", "w", "x", "y", "z" };


    /// <summary>
    /// Saving right after every write keeps the value on disk even if the app is killed afterwards.
    /// </summary>
    public static void SetInt(string keyStr, int val)
    {
        PlayerPrefs.SetInt(keyStr, val);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// A missing key reads as 0, so a fresh install starts at level 0 with 0 coins and a reward
    /// counter of 0.
    /// </summary>
    public static int GetInt(string keyStr)
    {
        int val = 0;
        if (PlayerPrefs.HasKey(keyStr))
        {
            val = PlayerPrefs.GetInt(keyStr);
        }
        return val;
    }

    public static void ClickSound()
    {
        AudioPlay.instance.PlayClick();
    }

    public static string androidURL = "https://play.google.com/store/apps/details?id=com.example.wordmissingchallenge";

    public static void Rate()
    {
        
        Application.OpenURL(androidURL);
    }

    public static void HideBanner()
    {
        Ads.instance.HideBanner();
    }


    public static void ShowBanner()
    {
        Ads.instance.ShowBanner();
    }



    /// <summary>
    /// A new interstitial is requested only when none is loaded, so a ready ad is not thrown away.
    /// </summary>
    public static void CreateAds()
    {
        if (!Ads.instance.AdmobFullAdsAvailable())
        {
            Ads.instance.RequestInterstitial();
        }
    }

    public static void ShowAds()
    {
        // Random.Range with int bounds excludes the upper bound, so rdNum is 0 to 9: values 0 to 7
        // go to AdMob, and 8 or 9 try Unity Ads first and fall back to AdMob.
        int rdNum = UnityEngine.Random.Range(0, 10);
        // 80% is admob, 20% is unity
        if (rdNum < 8)
        {
            Ads.instance.ShowInterstitial();
        }
        else
        {
            if (Ads.instance.IsUnityAdsAvailable())
            {
                Ads.instance.ShowUnityAds();
            }
            else
            {
                Ads.instance.ShowInterstitial();
            }
        }
    }

    public static void CallRewardVid()
    {
        int rwCount = GetInt(KEY_REWARD_COUNT);
        
        // An even count picks Unity Ads and an odd count picks AdMob. The count rises after every
        // call, whatever the outcome, and RewardSuccess raises it again; for example, 1 picks
        // AdMob and becomes 2, and an AdMob success makes it 3, so the next call picks AdMob
        // again.
        if ((rwCount % 2) == 0) // even number of clicked, toggle unity ads and admob ads
        {
            RewardAds.instance.CallRewarded();  // Unity ADS
        }
        else
        {
            AdmobRewardedAds.Inst.CallAdmobReward(); // AdmobReward
        }
        SetInt(KEY_REWARD_COUNT, rwCount + 1);
    }

    public static void RewardSuccess()
    {
        int rwCount = GetInt(KEY_REWARD_COUNT);
        SetInt(KEY_REWARD_COUNT, rwCount + 1);

        GameController.Inst.RewardSuccess();
    }

    public static void RewardFail()
    {
    }

    public static void ShowTxtBg(int col, GameObject _bgTxtPrefab)
    {
        // Screen.width / (col + 1) is integer division, truncated before conversion to float. For
        // example, width 1080 and col 5 give 180; height 1920 then gives row 10, and the grid is
        // 13 by 7, so it overfills the screen edges.
        float cellSize = Screen.width / (col + 1);

        int row = (int)(Screen.height / cellSize);
        int ts_row = row + 3;
        int ts_col = col + 2;

        Vector2[,] posArr = new Vector2[ts_row, ts_col];

        float py = 0;
        for (int i = 0; i < ts_row; i++)
        {
            float px = 0;
            for (int j = 0; j < ts_col; j++)
            {
                // Grid points are laid out in screen pixels from the bottom-left corner and
                // converted to world space before anything is spawned.
                posArr[i, j] = Camera.main.ScreenToWorldPoint(new Vector2(px, py));
                px += cellSize;
            }
            py += cellSize;
        }

        for (int i = 0; i < ts_row; i++)
        {
            for (int j = 0; j < ts_col; j++)
            {
                // random scale
                float txt_scale = Screen.width * RndInt(1, 4) / 10f / _bgTxtPrefab.GetComponent<SpriteRenderer>().sprite.rect.width;

                // Rotation is -45 to 44 degrees, the letter index is 0 to 25, and sorting order 0
                // keeps the letters behind the tiles.
                InstGO(_bgTxtPrefab, posArr[i, j], RndInt(-45, 45), alphaStrs[RndInt(0, alphaStrs.Length)], txt_scale, 0);
            }
        }
    }


    public static GameObject InstGO(GameObject _go, Vector2 pos, int rot, string s, float sc, int zOrder)
    {
        // instantiate
        GameObject spr = Instantiate(_go, pos, Quaternion.identity);

        // With a duration of 0, DORotate applies the rotation at once instead of animating it.
        spr.transform.DORotate(new Vector3(0, 0, rot), 0);

        SpriteRenderer sprR = spr.GetComponent<SpriteRenderer>();
        TextMeshPro txt = spr.GetComponentInChildren<TextMeshPro>();

        sprR.sortingOrder = zOrder;
        txt.text = s;
        spr.transform.localScale = new Vector2(sc, sc);

        return spr;
    }

    

    /// <summary>
    /// The end bound is exclusive, as in Random.Range for ints.
    /// </summary>
    public static int RndInt(int start, int end)
    {
        return UnityEngine.Random.Range(start, end);
    }



    /// <summary>
    /// Asks both reward providers to reload whichever one is not ready; GameController.Start calls
    /// this on each scene load.
    /// </summary>
    public static void CheckRewards()
    {
        if (!RewardAds.instance.UnityRewardAvailable())
        {
            RewardAds.instance.ReInit();
        }

        if (!AdmobRewardedAds.Inst.AdmobRewardAvailable())
        {
            AdmobRewardedAds.Inst.ReRequest();
        }
    }

}
