// The host's part, as Unity's player does it for the game: makes the prefabs with blank placeholder sprites,
// builds each scene as its Unity scene holds it, loads LoadScene, then runs frames at 60 a second from typed
// commands and prints the screen as text. Public, so that the tests drive the same scenes and commands.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// The prefabs made by Launch; Host.Asset keeps them out of the scene, so loads leave them
    /// alone, and the Build methods hand them to the scripts as fields.
    /// </summary>
    private static GameObject tile;
    private static GameObject choice;
    private static GameObject slot;
    private static GameObject focus;
    private static GameObject backgroundLetter;

    /// <summary>
    /// Reads commands until standard input ends, each through Run.
    /// </summary>
    public static void Main()
    {
        Launch();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    /// <summary>
    /// Starts the game at LoadScene, runs its first frame and prints the screen.
    /// </summary>
    public static void Launch()
    {
        // tile and choice get a collider and a lettered child, slot and focus get neither, and
        // backgroundLetter gets only the lettered child.
        tile = Prefab("bgLetter", true, true);
        choice = Prefab("bgAnsLetter", true, true);
        slot = Prefab("bgBlurPrefab", false, false);
        focus = Prefab("bgFocusPrefab", false, false);
        backgroundLetter = Prefab("bgTxtPrefab", false, true);
        backgroundLetter.AddComponent<TxtFloatTop>();
        // Host runs each builder with loading set, so Awake waits until the fields set below are
        // in place.
        Host.scenes["LoadScene"] = BuildLoadScene;
        Host.scenes["StartScene"] = BuildStartScene;
        Host.scenes["LevelScene"] = BuildLevelScene;
        Host.scenes["GameScene"] = BuildGameScene;
        // Host.Launch removes what an earlier run left in the scene; the prefabs survive because
        // Asset took them out of its roots.
        Host.Launch("LoadScene");
        // This first frame runs the Start of LoadScene's behaviours and their first Update.
        Host.Frame();
        Print();
    }

    /// <summary>
    /// Runs one command, then one more frame, and prints the screen.
    /// </summary>
    public static void Run(string command)
    {
        // Splitting at the first space only keeps a name such as Main Camera whole.
        string[] words = command.Trim().Split(' ', 2);
        // Find sees only active objects, so a button in a closed panel is no target and the
        // command is refused.
        GameObject target = words.Length > 1 ? GameObject.Find(words[1]) : null;
        float seconds = 0;
        if (words[0] == "tap" && target != null && target.GetComponent<BoxCollider2D>() != null)
        {
            // With the 1920-pixel screen and size 5 a unit is 192 pixels, so an object at (1, 0)
            // is pressed at (732, 960); this frame's Update sees the press and the frame releases
            // it.
            Input.Press(Camera.main.WorldToScreenPoint(target.transform.position));
            Host.Frame();
        }
        else if (words[0] == "press" && target != null && target.GetComponent<Button>() != null)
        {
            // The click runs inside this frame, after the due Start calls and before Update.
            Host.Frame(target.GetComponent<Button>().onClick.Invoke);
        }
        else if (words[0] == "wait" && words.Length > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) && seconds >= 0)
        {
            // 1.5 seconds gives 90 frames at 1/60 s, and 91 with the frame below; a negative or
            // unreadable time falls through to the error.
            for (int i = 0; i < Math.Round(seconds / Host.deltaTime); i++)
            {
                Host.Frame();
            }
        }
        else if (command.Trim() == "skip")
        {
            Host.skipVideo = true;
        }
        else
        {
            // A failed command runs no frame and does not print the screen.
            Console.WriteLine("Not a command, or no such thing shown: " + command);
            return;
        }
        Host.Frame();
        Print();
    }

    /// <summary>
    /// The scene, its tappable objects, its UI texts, the open panels and how many background letters.
    /// </summary>
    public static void Print()
    {
        // Children of a closed panel are inactive in the hierarchy, so they are left out of every
        // line.
        GameObject[] shown = Host.Objects().Where(o => o.activeInHierarchy).ToArray();
        Console.WriteLine("== " + Host.scene);
        // Each tappable object shows its name and the text of the first TextMeshPro on it or below
        // it, which the tappable prefabs carry as their Text child.
        Console.WriteLine("tap: " + string.Join(", ", shown.Where(o => o.GetComponent<BoxCollider2D>() != null).Select(o => o.name + "=" + o.GetComponentInChildren<TextMeshPro>().text)));
        Console.WriteLine("text: " + string.Join(", ", shown.Select(o => o.GetComponent<Text>()).Where(t => t != null && t.text != string.Empty).Select(t => t.name + "=" + t.text)));
        // A panel appears only while it is active; Panel makes each one inactive.
        Console.WriteLine("panels: " + string.Join(", ", shown.Where(o => o.name.StartsWith("canvas")).Select(o => o.name)));
        Console.WriteLine("background letters: " + shown.Count(o => o.GetComponent<TxtFloatTop>() != null));
    }

    /// <summary>
    /// A 100 by 100 sprite gives a collider a box one unit wide and high at scale 1.
    /// </summary>
    private static GameObject Prefab(string name, bool tappable, bool lettered)
    {
        GameObject prefab = new GameObject(name);
        prefab.AddComponent<SpriteRenderer>().sprite = new Sprite(100, 100);
        if (tappable)
        {
            prefab.AddComponent<BoxCollider2D>();
        }
        if (lettered)
        {
            Add<TextMeshPro>("Text", prefab);
        }
        return Host.Asset(prefab);
    }

    private static T Add<T>(string name, GameObject parent = null) where T : Component
    {
        GameObject o = new GameObject(name);
        if (parent != null)
        {
            o.transform.SetParent(parent.transform);
        }
        return o.AddComponent<T>();
    }

    private static void AddButton(string name, UnityAction click, GameObject parent = null)
    {
        Add<Button>(name, parent).onClick.AddListener(click);
    }

    /// <summary>
    /// A script must activate a panel before its buttons can be found or pressed.
    /// </summary>
    private static GameObject Panel(string name)
    {
        GameObject panel = new GameObject(name);
        panel.SetActive(false);
        return panel;
    }

    private static void BuildLoadScene()
    {
        Add<Camera>("Main Camera");
        Add<LoadController>("LoadController");
        AudioPlay audio = Add<AudioPlay>("AudioPlay");
        audio.clickClip = new AudioClip { name = "click" };
        audio.touchClip = new AudioClip { name = "touch" };
        Add<Ads>("Ads");
        Add<RewardAds>("RewardAds");
        Add<AdmobRewardedAds>("AdmobRewardedAds");
    }

    private static void BuildStartScene()
    {
        Add<Camera>("Main Camera");
        StartController controller = Add<StartController>("StartController");
        controller.bgTxtPrefab = backgroundLetter;
        AddButton("PlayOnClick", controller.PlayOnClick);
    }

    private static void BuildLevelScene()
    {
        Add<Camera>("Main Camera");
        LevelScene levels = Add<LevelScene>("LevelScene");
        levels.bgTxtPrefab = backgroundLetter;
        levels.scrollView = Add<ScrollRect>("scrollView").gameObject;
        levels.levelContent = new GameObject("levelContent");
        levels.levelContent.transform.SetParent(levels.scrollView.transform);
        // Buttons named Level1, Level2 and so on up to Common.MAX_LEVEL, so press Level3 finds
        // one; each has a Number text and a Lock image below it.
        for (int i = 1; i <= Common.MAX_LEVEL; i++)
        {
            GameObject button = Add<Button>("Level" + i, levels.levelContent).gameObject;
            Add<Text>("Level" + i + "Number", button);
            Add<Image>("Level" + i + "Lock", button);
        }
        levels.canvasGuide = Panel("canvasGuide");
        AddButton("BtnGuideClose", levels.BtnGuideClose, levels.canvasGuide);
        AddButton("BtnGuideOpen", levels.BtnGuideOpen);
    }

    private static void BuildGameScene()
    {
        Add<Camera>("Main Camera");
        GameController game = Add<GameController>("GameController");
        game.bgPlainTextPrefab = backgroundLetter;
        game.bgBlurPrefab = slot;
        game.bgFocusPrefab = focus;
        game.bgLetter = tile;
        game.bgAnsLetter = choice;
        // Levels.txt beside the program is read while the scene is built; if it is missing,
        // ReadAllText throws and the load fails.
        game.texAsset = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Levels.txt")));

        GameFace face = Add<GameFace>("GameFace");
        face.txtCoinNum = Add<Text>("txtCoinNum");

        face.canvasRetry = Panel("canvasRetry");
        AddButton("BtnRetry", face.BtnRetry, face.canvasRetry);
        AddButton("BtnRetryClose", face.BtnRetryClose, face.canvasRetry);

        face.canvasSS = Panel("canvasSS");
        face.txtCoinBonus = Add<Text>("txtCoinBonus", face.canvasSS);
        face.txtCoinBonus.text = "+10";
        face.imgCoinIcon = Add<Image>("imgCoinIcon", face.canvasSS);
        face.txtYourWord = Add<Text>("txtYourWord", face.canvasSS);
        AddButton("BtnNext", face.BtnNext, face.canvasSS);
        AddButton("BtnRate", face.BtnRate, face.canvasSS);
        AddButton("NextOnClick", game.NextOnClick, face.canvasSS);
        AddButton("RateOnClick", game.RateOnClick, face.canvasSS);

        face.canvasMoreCoin = Panel("canvasMoreCoin");
        AddButton("BtnWatchVideo", face.BtnWatchVideo, face.canvasMoreCoin);
        AddButton("BtnMoreCoinClose", face.BtnMoreCoinClose, face.canvasMoreCoin);

        face.canvasHint = Panel("canvasHint");
        face.txtHintMess = Add<Text>("txtHintMess", face.canvasHint);
        // BtnHintOk is kept in a field as well as given its listener, unlike the buttons AddButton
        // makes.
        face.btnHintOk = Add<Button>("BtnHintOk", face.canvasHint);
        face.btnHintOk.onClick.AddListener(face.BtnHintOk);
        AddButton("BtnHintClose", face.BtnHintClose, face.canvasHint);

        AddButton("BtnHint", face.BtnHint);
        AddButton("BtnMoreCoin", face.BtnMoreCoin);
    }
}
