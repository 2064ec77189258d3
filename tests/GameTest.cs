using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh on clean PlayerPrefs and plays it through the example's commands.
/// </summary>
public abstract class GameTest
{
    private readonly StringWriter output = new StringWriter();

    /// <summary>
    /// What the launch printed.
    /// </summary>
    protected readonly string launched;

    protected GameTest()
    {
        Console.SetOut(output);
        PlayerPrefs.DeleteAll();
        Program.Launch();
        launched = output.ToString();
    }

    protected static int Coins => Common.GetInt(Common.KEY_NUM_COIN);

    protected static string Word => GameController.Inst.GetRightWord();

    /// <summary>
    /// The active tappable objects: board tiles are named "index_LETTER", choices by their letter.
    /// </summary>
    protected static GameObject[] Tappable => Host.Objects().Where(o => o.activeInHierarchy && o.GetComponent<BoxCollider2D>() != null).ToArray();

    protected static string[] Choices => Tappable.Select(o => o.name).Where(name => name.Length == 1).ToArray();

    /// <summary>
    /// The index of the second blank, at the join of the word's two parts.
    /// </summary>
    protected static int Join => Tappable.Select(o => o.name).Where(name => name.EndsWith("__")).Select(name => name[0] - '0').Max();

    protected static bool Open(string panel) => GameObject.Find(panel) != null;

    /// <summary>
    /// Runs the commands and returns what they printed.
    /// </summary>
    protected string Run(params string[] commands)
    {
        output.GetStringBuilder().Clear();
        foreach (string command in commands)
        {
            Program.Run(command);
        }
        return output.ToString();
    }

    protected string OpenLevel(int number) => Run("wait 3", "press PlayOnClick", "press Level" + number);

    protected string Fill(char first, char second) => Run("tap 0__", "tap " + first, "tap " + Join + "__", "tap " + second);

    protected string Solve() => Fill(Word[0], Word[Join]) + Run("wait 1");
}
