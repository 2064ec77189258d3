/*
 * Plays level scenarios on top of GameTest. Each test opens a level from the start screen and
 * drives the board with tap and press commands. It then checks saved ints, on-screen texts and
 * what the ad, sound and URL calls print. Solve fills both blanks with the right letters and waits
 * a second, so the success screen is already up when the asserts run.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// A level: the board, the choices, right and wrong answers, hints, rewarded videos, next, rate and ads.
/// </summary>
public class LevelTests : GameTest
{
    [Fact]
    public void BoardShowsTheWordWithBlanksAtTheStartAndTheJoin()
    {
        OpenLevel(1);
        string[] level = File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "Levels.txt"))[0].Split(',');
        string[] tiles = Tappable.Select(o => o.name).ToArray();
        // Blanks sit at index 0 and at the first part's length. For a line such as
        // sun,flower,sunflower the expected tiles are 0__, 1_U, 2_N, 3__, 4_L and so on, and Join
        // is 3.
        string expected = "_" + level[2].Substring(1, level[0].Length - 1).ToUpper() + "_" + level[2].Substring(level[0].Length + 1).ToUpper();
        Assert.Equal(expected.Select((letter, i) => i + "_" + letter), tiles);
        Assert.Equal("50", GameFace.Inst.txtCoinNum.text);
    }

    [Fact]
    public void SavedLevelPastTheLastWrapsToTheFirst()
    {
        OpenLevel(1);
        string first = Word;
        Solve();
        // Levels are saved from index 0, so MAX_LEVEL is one past the last. Next replays the saved
        // level, which must wrap to index 0 and bring back level 1's word.
        Common.SetInt(Common.KEY_CURR_LEVEL, Common.MAX_LEVEL);
        Run("press NextOnClick");
        Assert.Equal(first, Word);
        Assert.Equal(0, Common.GetInt(Common.KEY_CURR_LEVEL));
    }

    [Fact]
    public void EachBlankOffersFiveDistinctLettersOneRightAndAPickFillsIt()
    {
        OpenLevel(1);
        // A lettered tile is not a blank, so tapping it offers no choices.
        Run("tap 1_" + Word[1]);
        Assert.Empty(Choices);
        Run("tap 0__");
        Assert.Equal(5, Choices.Distinct().Count());
        Assert.Contains(Word[0].ToString(), Choices);
        Run("tap " + Word[0]);
        // The output of the next tap shows the first blank filled with the picked letter.
        Assert.Contains("0__=" + Word[0], Run("tap " + Join + "__"));
        Assert.Equal(5, Choices.Distinct().Count());
        Assert.Contains(Word[Join].ToString(), Choices);
    }

    [Fact]
    public void RightAnswerOnTheFurthestLevelPaysAndUnlocksTheNext()
    {
        OpenLevel(1);
        string printed = Solve();
        Assert.True(Open("canvasSS"));
        Assert.Equal(Word, GameFace.Inst.txtYourWord.text);
        // On the first clear of the furthest level, the 50 start coins gain a bonus of 10 and the
        // reached level moves from 0 to 1.
        Assert.Equal("60", GameFace.Inst.txtCoinNum.text);
        Assert.Equal(1, Common.GetInt(Common.KEY_MAX_REACH_LEVEL));
        Assert.Contains("AdMob banner hidden (Bottom)", printed);
    }

    [Fact]
    public void ReplayPaysNothingAndHidesTheBonus()
    {
        Common.SetInt(Common.KEY_MAX_REACH_LEVEL, 3);
        OpenLevel(1);
        Solve();
        Assert.True(Open("canvasSS"));
        Assert.Equal(Common.COIN_PRICE, Coins);
        Assert.Equal(3, Common.GetInt(Common.KEY_MAX_REACH_LEVEL));
        Assert.False(Open("txtCoinBonus"));
        Assert.False(Open("imgCoinIcon"));
    }

    [Fact]
    public void LastLevelPaysButReachesNoFurther()
    {
        // The last level's index, MAX_LEVEL - 1, is already reached here. The bonus is still paid,
        // but the reach can't move past it.
        Common.SetInt(Common.KEY_MAX_REACH_LEVEL, Common.MAX_LEVEL - 1);
        OpenLevel(Common.MAX_LEVEL);
        Solve();
        Assert.Equal(Common.COIN_PRICE + Common.COIN_BONUS, Coins);
        Assert.Equal(Common.MAX_LEVEL - 1, Common.GetInt(Common.KEY_MAX_REACH_LEVEL));
    }

    [Fact]
    public void SuccessSometimesShowsAFullScreenAd()
    {
        OpenLevel(1);
        string printed = string.Empty;
        // Each round replays level 1 and stops at the first full-screen ad, for at most 30 rounds.
        // Because printed holds only the last round's output, the match fails if no round showed
        // one.
        for (int i = 0; i < 30 && !printed.Contains("interstitial shown") && !printed.Contains("video ad shown"); i++)
        {
            printed = Solve() + Run("wait 0.2", "press NextOnClick");
        }
        Assert.Matches("AdMob interstitial shown|Unity Ads: video ad shown", printed);
    }

    [Fact]
    public void WrongAnswerOffersRetryAfterOneSecondAndRetryOrCloseClearsTheBlanks()
    {
        OpenLevel(1);
        foreach (string button in new[] { "BtnRetry", "BtnRetryClose" })
        {
            Run("tap 0__");
            // Choices is read before Fill runs, so the tap above must open the first blank's
            // choices to pick a wrong letter from. Fill then taps that blank again itself.
            Fill(Choices.First(letter => letter[0] != Word[0])[0], Word[Join]);
            // The retry panel must not appear at 0.9 seconds but must appear at exactly 1.
            Run("wait 0.9");
            Assert.False(Open("canvasRetry"));
            Run("wait 0.1");
            Assert.True(Open("canvasRetry"));
            Assert.Empty(Choices);

            Run("press " + button);
            Assert.False(Open("canvasRetry"));
            // After either button, both blanks are empty again and the board still answers taps.
            Assert.Equal(2, Tappable.Count(o => o.name.EndsWith("__") && o.GetComponentInChildren<TMPro.TextMeshPro>().text == "_"));
        }
        Run("tap 0__");
        Assert.Equal(5, Choices.Length);
    }

    [Fact]
    public void HintCostsFiftyOnceAndShowsTheWord()
    {
        OpenLevel(1);
        Run("press BtnHint");
        Assert.Equal("Cost 50 COINS to show the key", GameFace.Inst.txtHintMess.text);
        Run("press BtnHintOk");
        Assert.Equal("Your word is : " + Word, GameFace.Inst.txtHintMess.text);
        Assert.Equal(0, Coins);
        Assert.Equal("0", GameFace.Inst.txtCoinNum.text);
        // A press on a button that isn't on screen prints no such thing. So OK is gone once the
        // hint is bought, and a second press can't charge again.
        Assert.Contains("no such thing", Run("press BtnHintOk"));
        Run("press BtnHintClose");
        Assert.False(Open("canvasHint"));
        Run("tap 0__");
        Assert.Equal(5, Choices.Length);
    }

    [Fact]
    public void HintWithoutCoinsSpendsNothingAndOkCloses()
    {
        OpenLevel(1);
        Common.SetInt(Common.KEY_NUM_COIN, Common.COIN_PRICE - 1);
        Run("press BtnHint");
        Assert.Equal("Not Enough Coin !", GameFace.Inst.txtHintMess.text);
        // While the hint panel is open, tapping the board gives no choices.
        Run("tap 0__");
        Assert.Empty(Choices);
        Run("press BtnHintOk");
        Assert.False(Open("canvasHint"));
        Assert.Equal(Common.COIN_PRICE - 1, Coins);
        Run("tap 0__");
        Assert.Equal(5, Choices.Length);
    }

    [Fact]
    public void WatchedVideoGivesAHundredCoinsAndKeepsTheNetwork()
    {
        OpenLevel(1);
        Run("press BtnMoreCoin");
        Assert.Contains("Unity Ads: rewarded video playing", Run("press BtnWatchVideo"));
        Assert.Equal(150, Coins);
        Assert.Equal("150", GameFace.Inst.txtCoinNum.text);
        Assert.False(Open("canvasMoreCoin"));
        // A watched Unity Ads video keeps that network for the next tap.
        Assert.Contains("Unity Ads: rewarded video playing", Run("press BtnMoreCoin", "press BtnWatchVideo"));
        Assert.Equal(250, Coins);
    }

    [Fact]
    public void SkippedVideoGivesNothingAndTheNextTapGoesToTheOtherNetwork()
    {
        OpenLevel(1);
        // With skip, the next video ends unwatched: no coins are paid, the panel stays open, and
        // the following tap plays the other network.
        Run("press BtnMoreCoin", "skip", "press BtnWatchVideo");
        Assert.Equal(50, Coins);
        Assert.True(Open("canvasMoreCoin"));
        Assert.Contains("AdMob rewarded video playing", Run("press BtnWatchVideo"));
        Assert.Equal(150, Coins);
        Assert.False(Open("canvasMoreCoin"));

        // The skip now falls on AdMob, so the next tap goes back to Unity Ads.
        Run("press BtnMoreCoin", "skip", "press BtnWatchVideo");
        Assert.Equal(150, Coins);
        Assert.Contains("Unity Ads: rewarded video playing", Run("press BtnWatchVideo"));
        Run("press BtnMoreCoin", "press BtnMoreCoinClose", "tap 0__");
        Assert.Equal(5, Choices.Length);
    }

    [Fact]
    public void NextGoesToThePickerOrPlaysTheLevelAgain()
    {
        OpenLevel(1);
        string word = Word;
        Solve();
        // NextOnClick replays the same level in GameScene, while BtnNext returns to the level
        // picker.
        Run("press NextOnClick");
        Assert.Equal("GameScene", Host.scene);
        Assert.Equal(word, Word);
        Assert.False(Open("canvasSS"));
        Solve();
        Run("press BtnNext");
        Assert.Equal("LevelScene", Host.scene);
    }

    [Fact]
    public void RateOpensTheStorePage()
    {
        OpenLevel(1);
        Solve();
        Assert.Contains("Open URL: " + Common.androidURL, Run("press BtnRate"));
        Assert.Contains("Open URL: " + Common.androidURL, Run("press RateOnClick"));
    }

    [Fact]
    public void BannerIsHiddenAtLaunchAndShownInALevelWithAnInterstitialLoaded()
    {
        Assert.Contains("AdMob banner hidden (Bottom)", launched);
        Assert.Contains("AdMob banner shown (Bottom)", OpenLevel(1));
        // Opening a level also loads an AdMob interstitial.
        Assert.True(Ads.instance.AdmobFullAdsAvailable());
    }
}
