/*
 * Runs one level of a fill-in-the-blanks word puzzle. Start reads the saved level's line from a
 * text asset, shows the word as tiles with two blanks, lays out two rows of five candidate slots
 * with backgrounds, and triggers banner, interstitial and reward preloads through Common. Update
 * turns taps into 2D raycasts: tapping a blank tile opens its row of candidate letters, and
 * tapping a candidate writes that letter into the blank chosen last. Once both blanks hold
 * letters, SetLetter either awards the level or shows the retry canvas. touchAllowed blocks input
 * while a result screen is pending.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    [Header("Prefabs")]
    public GameObject bgPlainTextPrefab;
    public GameObject bgBlurPrefab;
    public GameObject bgFocusPrefab;

    /// <summary>
    /// Each line of this asset is one level, split on commas. Only entries 0 and 2 are read: entry
    /// 2 is the full word, and the length of entry 0 gives the position of the second blank.
    /// </summary>
    public TextAsset texAsset;

    public GameObject bgLetter;
    public GameObject bgAnsLetter;

    // Word to find, 3 parts
    private string[] wordArr; // One is missing letter, 1 is up words, the other is bottom words
    /// <summary>
    /// Letter width in screen pixels. It starts at 1 and is set by GetWordPos, so GetAnsPos and
    /// InstBg must run after InstLetters.
    /// </summary>
    private float gDesignWidth = 1;
    private List<GameObject> letters = new List<GameObject>();


    private Vector2[] upPosArr;
    private Vector2[] bottomPosArr;

    private List<GameObject> upLetters = new List<GameObject>();
    private List<GameObject> bottomLetters = new List<GameObject>();
    private bool gameEnded = false;

    /// <summary>
    /// The two blanks: [0] is always at index 0 of the word, and [1] sits at index
    /// wordArr[0].Length.
    /// </summary>
    private MissingLetter[] missingLetter = new MissingLetter[2];

    /// <summary>
    /// Which blank (0 or 1) the candidate letters currently fill; set whenever a blank tile is
    /// tapped.
    /// </summary>
    private int currIndex;
    private string[] alphabet = new string[26] { "a","b","c","d","e","f","g","h","i","j","k","l","m","n","o","p","q","r","s","t","u","v","w","x","y","z"};

    private List<string> upAnsLst = new List<string>();
    private List<string> bottomAnsLst = new List<string>();


    /// <summary>
    /// Cleared once both blanks are filled and set again by Reset or RewardSuccess.
    /// </summary>
    private bool touchAllowed = true; // to prevent touch during showed selection charater
    public static GameController Inst;
    /// <summary>
    /// orthographicSize = height / 200 makes one world unit equal 100 screen pixels; for example,
    /// 1920 pixels gives 9.6.
    /// </summary>
    private void Awake()
    {
        Application.targetFrameRate = 60;
        // auto adjust camera
        Camera.main.orthographicSize = (float)Screen.height / 100 / 2;

        // To ensure there is only one instance of this class at any time.

        if (Inst == null)
        {
            Inst = this;
        }
        else if (Inst != this)
        {
            Destroy(this.gameObject);
        }
    }
    
    // Use this for initialization
    void Start()
    {
        Common.ShowTxtBg(5,bgPlainTextPrefab);

        // Display Coin
        GameFace.Inst.SetTxt(GameFace.Inst.txtCoinNum, Common.GetInt(Common.KEY_NUM_COIN).ToString());

        // get currLevel
        int currLevel = Common.GetInt(Common.KEY_CURR_LEVEL);
        // Wraps past the last level; for example, a saved 892 becomes 0 and is saved back.
        if (currLevel >= Common.MAX_LEVEL)
        {
            currLevel = 0;
            Common.SetInt(Common.KEY_CURR_LEVEL, currLevel);
        }
        // get words
        wordArr = GetWords(currLevel);

        // Instantiate Letter from words
        InstLetters();

        // Each row has five slots to match the five candidates built for it: the missing letter
        // plus four random decoys.
        upPosArr = GetAnsPos(5);
        bottomPosArr = GetAnsPos(5,1);
        // initiate background
        InstBg(upPosArr, bottomPosArr);

        // Show banner ads
        Common.ShowBanner();

        // create full ads
        Common.CreateAds();

        // check rewards
        Common.CheckRewards();
    }

    /// <summary>
    /// Background tiles are drawn at 99% of the letter width behind every candidate slot in both
    /// rows.
    /// </summary>
    public void InstBg(Vector2[] _upPosArr, Vector2[] _botPosArr)
    {
        
        
        for (int i = 0; i < _upPosArr.Length; i++)
        {
            InstGO(bgBlurPrefab, _upPosArr[i], 0.99f*gDesignWidth);
        }

        for (int i = 0; i < _botPosArr.Length; i++)
        {
            InstGO(bgBlurPrefab, _botPosArr[i], 0.99f*gDesignWidth);
        }
    }

    // get alphabet list
    List<string> CopyAlphabet()
    {
        // A fresh list on each call, so removals never touch alphabet; the letters are uppercase
        // to match MissingLetter.letterStr.
        List<string> _copyAlphabet = new List<string>();
        for (int i = 0; i < alphabet.Length; i++)
        {
            _copyAlphabet.Add(alphabet[i].ToUpper());
        }
        return _copyAlphabet;
    }

    //delete same letters from source list
    void RevStrFromLst(string str, List<string> lst)
    {
        // Removes only the first match and does nothing when the string is absent.
        int foundIndex = -1;
        for (int i = 0; i < lst.Count; i++)
        {
            if (str == lst[i])
            {
                foundIndex = i;
                break;
            }
        }
        if (foundIndex > -1)
        {
            lst.RemoveAt(foundIndex);
        }

    }

    // Random letters from source list

    void RndLetters(int size, List<string> srcLst, List<string> desLst)
    {
        // Draws without replacement, so the decoys are distinct and, because the answer was
        // removed first, never equal to it. srcLst must hold at least size entries; 25 remain
        // here.
        for (int i = 0; i < size; i++)
        {
            int index = RndInt(0, srcLst.Count);
            desLst.Add(srcLst[index]);
            srcLst.RemoveAt(index);
        }
    }

    int RndInt(int start, int end)
    {
        return UnityEngine.Random.Range(start, end);
    }

    /// <summary>
    /// Hides the bottom row so that only one row of candidates is visible while the top blank is
    /// being filled.
    /// </summary>
    void BottomInvisible()
    {
        if (bottomLetters.Count > 0)
        {
            for (int i = 0; i < bottomAnsLst.Count; i++)
            {
                bottomLetters[i].SetActive(false);
            }
                
        }
    }

    /// <summary>
    /// Counterpart of BottomInvisible for the top row; RetryIgnite calls both.
    /// </summary>
    void UpInvisible()
    {
        if (upAnsLst.Count > 0)
        {
            for (int i = 0; i < upLetters.Count; i++)
            {
                upLetters[i].SetActive(false);
            }
        }
    }

    void InstUpLetters(Vector2[] posArr)
    {
        // The other row is hidden first so only this blank's candidates can be tapped.
        BottomInvisible();

        // if there is nothing
        if (upAnsLst.Count == 0)
        {
            // On first use, the row is built from the answer plus four decoys, shuffled, with one
            // tile per slot; later taps only reactivate the tiles already built.
            List<string> copyAlphabet = CopyAlphabet();

            upAnsLst.Add(missingLetter[0].letterStr);
            RevStrFromLst(missingLetter[0].letterStr, copyAlphabet);

            RndLetters(4, copyAlphabet, upAnsLst);
            
            MessALst(upAnsLst);

            for (int i = 0; i < posArr.Length; i++)
            {
                // Each candidate is named by its letter, so its name is one character long, which
                // is how Update tells a candidate from a word tile.
                GameObject letter = InstGO(bgAnsLetter, posArr[i], gDesignWidth,upAnsLst[i],upAnsLst[i],Common.LETTER_ORDER);
                upLetters.Add(letter);
            }
        }
        else
        {
            for (int i = 0; i < upLetters.Count; i++)
            {
                upLetters[i].SetActive(true);
            }
            
        }
    }

    void InstBottomLetters(Vector2[] posArr)
    {
        UpInvisible();

        // if there is nothing
        if (bottomAnsLst.Count == 0)
        {
            // Same construction as the top row, but for the second blank's letter.
            List<string> copyAlphabet = CopyAlphabet();

            bottomAnsLst.Add(missingLetter[1].letterStr);
            RevStrFromLst(missingLetter[1].letterStr, copyAlphabet);

            RndLetters(4, copyAlphabet, bottomAnsLst);
            
            MessALst(bottomAnsLst);
            for (int i = 0; i < posArr.Length; i++)
            {
                GameObject letter = InstGO(bgAnsLetter, posArr[i], gDesignWidth,bottomAnsLst[i],bottomAnsLst[i],Common.LETTER_ORDER);
                bottomLetters.Add(letter);
            }
        }
        else
        {
            for (int i = 0; i < bottomAnsLst.Count; i++)
            {
                bottomLetters[i].SetActive(true);
            }
            
        }
    }

    /// <summary>
    /// Example: with entry 0 "rain" and word "rainbow", breakPoint is 4, the display becomes
    /// "_AIN_OW", and the blanks are (0, "R") and (4, "B").
    /// </summary>
    void InstLetters()
    {
        Vector2[] posArr = GetWordPos(wordArr[2]);
        string letterStrs = string.Empty;
        int breakPoint = wordArr[0].Length;
        int missIndex = 0;
        for (int i = 0; i < wordArr[2].Length; i++)
        {
            if ( i == 0 || i == breakPoint)
            {
                letterStrs += "_";
                missingLetter[missIndex] = new MissingLetter(i, wordArr[2][i].ToString().ToUpper());
                missIndex++;
                
            }
            else
            {
                letterStrs += wordArr[2][i].ToString().ToUpper();
            }
        }

        // LetterS
        for (int i = 0; i < posArr.Length; i++)
        {
            // The name is index, underscore and displayed letter; for example, the blank at 4
            // becomes "4__" and the tile at 1 becomes "1_A". Both are three characters long, which
            // Update parses.
            GameObject letter = InstGO(bgLetter, posArr[i], 0.99f*gDesignWidth, letterStrs[i].ToString(), i.ToString() + "_" + letterStrs[i].ToString().ToUpper(), Common.LETTER_ORDER);
            letters.Add(letter);
            if (i == 0 || i == breakPoint)
            {
                // Blank tiles take the focus prefab's sprite so they stand out from the filled
                // letters.
                letters[i].GetComponent<SpriteRenderer>().sprite = bgFocusPrefab.GetComponent<SpriteRenderer>().sprite;
            }
        }
    }

    void MessALst(List<string> lst)
    {
        // Swaps two random positions, possibly the same one, once per element.
        for (int i = 0; i < lst.Count; i++)
        {
            int rndIndex1 = RndInt(0, lst.Count);
            int rndIndex2 = RndInt(0, lst.Count);
            string temp = lst[rndIndex1];
            lst[rndIndex1] = lst[rndIndex2];
            lst[rndIndex2]= temp;
        }
    }

    Vector2[] GetAnsPos(int size,int p=0)
    {
        Vector2[] posArr = new Vector2[size];
        float py = 0;
        if(p == 0) // upper side
        {
            // The top row sits two letter widths above the screen centre, and the bottom row two
            // letter widths below it.
            py = (float)Screen.height / 2 + 2* gDesignWidth;
        }
        else // bottom
        {
            py = (float)Screen.height / 2 - 2* gDesignWidth;
        }
        
        // Example: width 1080, letter width 152.74 and size 5 give a gap of (1080 - 763.71) / 6 ≈
        // 52.71; the centres start at 129.08 and step by 205.45 to 950.9, symmetric about the
        // centre.
        float _dw = (Screen.width - size * gDesignWidth) / (size + 1);
        float px = -gDesignWidth/2;
        for (int i = 0; i < size; i++)
        {
            px += _dw + gDesignWidth;
            
            posArr[i] = Camera.main.ScreenToWorldPoint(new Vector2(px, py));
            
        }
        return posArr;
    }

    Vector2[] GetWordPos(string word)
    {
        Vector2[] posArr = new Vector2[word.Length];

        int wordLength_max = 8;
        int wordLength_fixed = 7;

        // At least 7 slots are reserved, so short words keep the tile size of a 7-letter word
        // instead of growing.
        if (word.Length < wordLength_fixed)
        {
            wordLength_max = wordLength_fixed;
        }
        else
        {
            wordLength_max = word.Length;
        }
        
        float py = 0.5f*Screen.height; // py = 1/2 height of Screen

        // The result is stored in gDesignWidth, which sizes every tile and positions the candidate
        // rows.
        float dw = (Screen.width * 0.99f) / wordLength_max; // Letter width
        gDesignWidth = dw;

        // Left to the middle

        float wordWidth = Screen.width - (word.Length * dw); // Width left beside the word
        // Example: "rainbow" on width 1080 gives dw 152.74 and 10.8 spare pixels, so the first
        // centre is 81.77 and the last is 998.2, leaving equal margins.
        float px = wordWidth / 2 - (dw/2); // left most pos

        for (int i = 0; i < word.Length; i++)
        {
            px += dw;
            posArr[i] = Camera.main.ScreenToWorldPoint(new Vector2(px, py)); 
        }
        return posArr;
    }

    int GetMaxLength()
    {
        int maxLength = 1;
        for (int i = 0; i < Common.MAX_LEVEL; i++)
        {
            string[] wordsArr = GetWords(i);
            if (maxLength < wordsArr[2].Length)
            {
                maxLength = wordsArr[2].Length;
            }
        }
        return maxLength;
    }



    //Update is called once per frame
    void Update()
    {
        if (touchAllowed)
        {
            if (Input.GetMouseButtonDown(0))
            {
                RaycastHit2D mouseOver = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                if (mouseOver)
                {
                    string transName = mouseOver.transform.name;
                    // A three-character name marks a word tile; its first digit is compared with
                    // both blank indices, so non-blank tiles do nothing.
                    if (transName.Length == 3)
                    {
                        int index = int.Parse(transName[0].ToString());
                        if (index == missingLetter[0].index)
                        {
                            InstUpLetters(upPosArr);
                            currIndex = 0;
                        }
                        else if (index == missingLetter[1].index)
                        {
                            InstBottomLetters(bottomPosArr);
                            currIndex = 1;
                        }
                    }
                    else if (transName.Length == 1)
                    {
                        if (currIndex == 0) // up
                        {
                            missingLetter[currIndex].letterFilled = transName;
                            SetLetter(currIndex, transName);
                        }
                        else if (currIndex == 1) // bottom
                        {
                            missingLetter[currIndex].letterFilled = transName;
                            SetLetter(currIndex, transName);
                        }
                    }
                }
            }
        }
        
    }

    /// <summary>
    /// Writes the tapped letter into the blank's tile. The answer is judged only when both blanks
    /// show something other than "_"; until then, letters can be overwritten freely.
    /// </summary>
    void SetLetter(int index,string _letter)
    {
        int letterIndex = missingLetter[index].index;
        letters[letterIndex].GetComponentInChildren<TextMeshPro>().text = _letter;

        if (FillAll())
        {
            if (CheckFinish())
            {

                Debug.Log("Done");
                touchAllowed = false;
                Success();

            }
            else
            {
                // On a wrong answer, touch is blocked, and the retry canvas appears after 1
                // second.
                touchAllowed = false;
                Debug.Log("Retry");
                StartCoroutine(RetryIgnite(1));
            }
        }
        
    }

    /// <summary>
    /// Coins are given only when the current level equals the highest reached level; replaying an
    /// earlier level hides the coin bonus UI instead. The highest reached level stops at MAX_LEVEL
    /// - 1, which is 891.
    /// </summary>
    void Success()
    {

        // If this is current levle -> increase max level and Give coin
        int _curLevle = Common.GetInt(Common.KEY_CURR_LEVEL);
        int maxLevel = Common.GetInt(Common.KEY_MAX_REACH_LEVEL);
        
        if (_curLevle == maxLevel) // max level reached
        {
            Common.SetInt(Common.KEY_NUM_COIN,Common.GetInt(Common.KEY_NUM_COIN) + Common.COIN_BONUS);
            GameFace.Inst.SetTxt(GameFace.Inst.txtCoinNum, Common.GetInt(Common.KEY_NUM_COIN).ToString());
            if (maxLevel < Common.MAX_LEVEL - 1)
            {
                Common.SetInt(Common.KEY_MAX_REACH_LEVEL, maxLevel + 1);
            }
        }
        else
        {
            GameFace.Inst.txtCoinBonus.gameObject.SetActive(false);
            GameFace.Inst.imgCoinIcon.gameObject.SetActive(false);
        }
        //pass right word to char success screen
        GameFace.Inst.txtYourWord.text = wordArr[2].ToUpper();


        // The 1-second delay leaves the completed word visible before the success canvas appears.
        StartCoroutine(SuccessIgnite(1));        
    }

    public string GetRightWord()
    {
        return wordArr[2].ToUpper();
    }
    // Retry callback
    IEnumerator RetryIgnite(float waitTime)
    {
        // After the delay, the retry canvas is shown and both candidate rows are hidden; Reset
        // clears the blanks for another try.
        yield return new WaitForSeconds(waitTime);
        GameFace.Inst.SetCanvasVisible(GameFace.Inst.canvasRetry, true);
        UpInvisible();
        BottomInvisible();
    }

    // set touch allowed for selection letter
    public void SetTouchAllowState(bool b)
    {
        touchAllowed = b;
    }

    public bool GetTouchAllowState()
    {
        return touchAllowed;
    }

    // Success callback
    IEnumerator SuccessIgnite(float waitTime)
    {
        // Shows the success canvas and hides the banner, then waits 0.15 seconds before the ad
        // roll.
        yield return new WaitForSeconds(waitTime);
        GameFace.Inst.SetCanvasVisible(GameFace.Inst.canvasSS, true);
        // Hide Banner Ads
        Common.HideBanner();
        // show full screen ads
        StartCoroutine(ShowAds(0.15f));
    }

    bool FillAll()
    {
        // Relies on "_" as the empty marker, which InstLetters and Reset write into the blank
        // tiles.
        bool f_all = false;

        int index_0 = missingLetter[0].index;
        int index_1 = missingLetter[1].index;

        string txt_0 = letters[index_0].GetComponentInChildren<TextMeshPro>().text;
        string txt_1 = letters[index_1].GetComponentInChildren<TextMeshPro>().text;

        if ((txt_0 != "_") && (txt_1 != "_"))
        {
            f_all = true;
        }

        return f_all;
    }
    bool CheckFinish()
    {
        bool f = false;
        // Both sides are uppercase: letterStr is uppercased in InstLetters, and candidate names
        // come from the uppercase CopyAlphabet list.
        if ((missingLetter[0].letterFilled == missingLetter[0].letterStr) && (missingLetter[1].letterFilled == missingLetter[1].letterStr))
        {
            f = true;
        }
        return f;
    }

    string[] GetWords(int level)
    {
        // The whole asset is split again on each call, and level indexes the resulting lines
        // directly.
        string[] _allLines = ReadAllLines(texAsset);

        // words of current level
        string[] subWords = _allLines[level].Split(','); /// each element in subword is a word

        return subWords;
    }

    string[] ReadAllLines(TextAsset textFile)
    {
        string[] _textLines = textFile.text.Split('\n');
        for (int i = 0; i < _textLines.Length; i++)
        {
            // Stripping "\r" lets files with Windows line endings yield clean words.
            _textLines[i] = _textLines[i].Replace("\n", string.Empty);
            _textLines[i] = _textLines[i].Replace("\r", string.Empty);
        }
        return _textLines;
    }

    // instantiate letter object

    GameObject InstGO(GameObject _go, Vector2 pos, float dw)
    {
        GameObject spr = Instantiate(_go, pos, Quaternion.identity);
        // Divides the target width in pixels by the sprite's pixel width; with the camera at 100
        // pixels per unit, the tile spans dw screen pixels when the sprite also uses 100 pixels
        // per unit.
        float scale = dw / spr.GetComponent<SpriteRenderer>().sprite.rect.width; // every letters fit in
        spr.transform.localScale = new Vector2(scale, scale);
        return spr;
    }

    GameObject InstGO(GameObject _go, Vector2 pos, float dw, string _letter,string name, int zOrder)
    {
        GameObject spr = InstGO(_go, pos, dw);
        spr.name = name;
        var sprR = spr.GetComponent<SpriteRenderer>();
        sprR.sortingOrder = zOrder;

        var txt = spr.GetComponentInChildren<TextMeshPro>();
        // The text sorts one above its tile so the letter draws on top.
        txt.sortingOrder = zOrder + 1;
        txt.text = _letter.ToUpper();

        return spr;
    }

    // Clear missing letter
    public void Reset()
    {
        // Time Start again
        this.touchAllowed = true;
        // Restoring "_" makes FillAll false again; clearing letterFilled means CheckFinish fails
        // until both blanks are filled again.
        int index_0 = missingLetter[0].index;
        int index_1 = missingLetter[1].index;

        letters[index_0].GetComponentInChildren<TextMeshPro>().text = "_";
        letters[index_1].GetComponentInChildren<TextMeshPro>().text = "_";
        missingLetter[0].letterFilled = string.Empty;
        missingLetter[1].letterFilled = string.Empty;
    }

    // Rate on click
    public void RateOnClick()
    {
        Common.ClickSound();
        Common.Rate();
    }

    public void NextOnClick()
    {
        Common.ClickSound();
        // Reloading the scene rebuilds everything through Start from whatever level is saved.
        SceneManager.LoadScene("GameScene");
    }

    // Show Banner Full Screen
    IEnumerator ShowAds(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // RndInt(0, 2) yields 0 or 1, so a full-screen ad is attempted after half of the
        // successes.
        int ran = RndInt(0, 2);
        if (ran == 0)
        {
            Common.ShowAds();
        }
        
    }

    void UpdateText(Text txt, string s)
    {
        txt.text = s;
    }

    public void RewardSuccess()
    {
        GameFace.Inst.SetCanvasVisible(GameFace.Inst.canvasMoreCoin, false);
        touchAllowed = true;
        // A reward adds 2 × 50 = 100 coins; the more-coins canvas closes and touch is re-enabled.
        int coinNum = Common.GetInt(Common.KEY_NUM_COIN) + 2* Common.COIN_PRICE;
        Common.SetInt(Common.KEY_NUM_COIN, coinNum);
        GameFace.Inst.SetTxt(GameFace.Inst.txtCoinNum, coinNum.ToString());
    }

}
/// <summary>
/// One blank in the word: its tile index, the expected uppercase letter, and the letter the player
/// picked, which is empty until a candidate is tapped.
/// </summary>
class MissingLetter
{
    public int index;
    public string letterStr;
    public string letterFilled;
    public MissingLetter(int _index, string _letterStr)
    {
        index = _index;
        letterStr = _letterStr;
        letterFilled = string.Empty;
    }
}
