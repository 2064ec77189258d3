/*
 * Checks the screens before a level and the state kept between launches, on top of GameTest. It
 * covers the splash timing, the start screen's letters, the first-launch guide and coin gift, and
 * the picker's locks and scroll. It also covers the saved-int helpers, the type check extension
 * and the level file's format. Each test drives the game by wait and press commands, then reads
 * Host.scene, found objects and saved ints.
 */
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The splash, the start screen, the level picker and what the game keeps between launches.
/// </summary>
public class SceneTests : GameTest
{
    [Fact]
    public void SplashOpensTheStartScreenAfterThreeSeconds()
    {
        // The splash must still show at 2.9 seconds and switch at 3.
        Run("wait 2.9");
        Assert.Equal("LoadScene", Host.scene);
        Run("wait 0.1");
        Assert.Equal("StartScene", Host.scene);
    }

    [Fact]
    public void StartScreenShowsRotatedLettersWithTextAbovePlayOpensThePicker()
    {
        Run("wait 3");
        GameObject[] letters = Host.Objects().Where(o => o.GetComponent<TxtFloatTop>() != null).ToArray();
        Assert.NotEmpty(letters);
        foreach (GameObject letter in letters)
        {
            TextMeshPro text = letter.GetComponentInChildren<TextMeshPro>();
            Assert.Matches("^[a-z]$", text.text);
            // Each letter's text draws one sorting order above its sprite, and its tilt stays
            // within -45 to 44 degrees.
            Assert.Equal(letter.GetComponent<SpriteRenderer>().sortingOrder + 1, text.sortingOrder);
            Assert.InRange(letter.transform.rotation.eulerAngles.z, -45, 44);
        }
        Run("press PlayOnClick");
        Assert.Equal("LevelScene", Host.scene);
    }

    [Fact]
    public void ButtonsPlayTheClickSound()
    {
        Assert.Contains("Sound: click", Run("wait 3", "press PlayOnClick"));
    }

    [Fact]
    public void GuideAndFiftyCoinsOnTheFirstLaunchOnly()
    {
        Run("wait 3", "press PlayOnClick");
        Assert.True(Open("canvasGuide"));
        Assert.Equal(Common.COIN_PRICE, Coins);
        Run("press BtnGuideClose");
        Assert.False(Open("canvasGuide"));
        Run("press BtnGuideOpen");
        Assert.True(Open("canvasGuide"));

        Common.SetInt(Common.KEY_NUM_COIN, 7);
        // A second launch without clearing PlayerPrefs is not a first launch, so it shows no guide
        // and gives no new coins.
        Program.Launch();
        Run("wait 3", "press PlayOnClick");
        Assert.False(Open("canvasGuide"));
        Assert.Equal(7, Coins);
    }

    [Fact]
    public void PickerNumbersReachedLevelsScrollsToThemAndOpensOnlyThose()
    {
        Common.SetInt(Common.KEY_MAX_REACH_LEVEL, 10);
        Run("wait 3", "press PlayOnClick");
        Assert.Equal("11", GameObject.Find("Level11Number").GetComponent<Text>().text);
        Assert.Null(GameObject.Find("Level11Lock"));
        Assert.Equal(string.Empty, GameObject.Find("Level12Number").GetComponent<Text>().text);
        Assert.NotNull(GameObject.Find("Level12Lock"));
        // Reached level 10 unlocks Level11, and the scroll stops at 1 - 8/MAX_LEVEL, for example
        // 0.92 if there were 100 levels.
        Assert.Equal(1 - 8f / Common.MAX_LEVEL, LevelScene.Inst.scrollView.GetComponent<ScrollRect>().verticalNormalizedPosition);

        // A locked level plays no click and stays on the picker. Level11 opens index 10, since
        // levels are saved from 0.
        Assert.DoesNotContain("Sound: click", Run("press Level12"));
        Assert.Equal("LevelScene", Host.scene);
        Run("press Level11");
        Assert.Equal("GameScene", Host.scene);
        Assert.Equal(10, Common.GetInt(Common.KEY_CURR_LEVEL));
    }

    [Fact]
    public void SavedIntsReadBackAndUnsetOnesReadZero()
    {
        Assert.Equal(0, Common.GetInt("NEVER_SET"));
        Common.SetInt(Common.KEY_NUM_COIN, 42);
        Assert.Equal(42, Common.GetInt(Common.KEY_NUM_COIN));
    }

    [Fact]
    public void SameOrSubclassIsTrueForTheTypeAndItsBasesOnly()
    {
        AudioPlay audio = AudioPlay.instance;
        Assert.True(audio.IsSameOrSubclassOf<AudioPlay>());
        Assert.True(audio.IsSameOrSubclassOf<MonoBehaviour>());
        Assert.False(audio.IsSameOrSubclassOf<Camera>());
        // A null component is never the same type or a subclass.
        Assert.False(((Component)null).IsSameOrSubclassOf<Component>());
    }

    [Fact]
    public void LevelFileHoldsOneCompoundWordALevel()
    {
        string[] lines = System.IO.File.ReadAllLines(System.IO.Path.Combine(System.AppContext.BaseDirectory, "Levels.txt"));
        Assert.Equal(Common.MAX_LEVEL, lines.Length);
        foreach (string line in lines)
        {
            // Each line is the first part, the second part, then both joined. The first part's cap
            // of 9 letters keeps the second blank's index to one digit, which Join in GameTest
            // reads from the first character of the tile's name.
            Assert.Matches("^([a-z]{2,9}),([a-z]{2,}),\\1\\2$", line);
        }
        Assert.Equal(lines.Length, lines.Select(line => line.Split(',')[2]).Distinct().Count());
    }
}
