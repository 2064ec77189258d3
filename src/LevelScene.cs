/*
 * Builds the level-select screen, where each child of levelContent is one level button. A button
 * is unlocked when its index is at most the stored max reached level. Awake sizes the orthographic
 * camera from the screen height and keeps the first instance in Inst. Start draws the background
 * text, wires the buttons and, on first run, shows the guide and sets the coin balance. Picking an
 * unlocked level stores its index as the current level and loads GameScene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
public class LevelScene : MonoBehaviour
{

    public GameObject bgTxtPrefab;
    public GameObject levelContent;
    public GameObject scrollView;

    public static LevelScene Inst = null;
    public GameObject canvasGuide;

    void Awake()
    {
        // Screen height divided by 100 and then by 2; for example, a 1920-pixel-high screen gives
        // a size of 9.6.
        Camera.main.orthographicSize = Screen.height / 100f / 2f;
        if (Inst == null)
        {
            Inst = this;
        }
        else if (Inst != this)
        {
            Destroy(gameObject);
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        Common.ShowTxtBg(5, bgTxtPrefab);
        ShowLevel();
        if(Common.GetInt(Common.KEY_FIRST_PLAY) == 0)
        {
            // Setting the flag at once keeps this branch from running again on later visits.
            Common.SetInt(Common.KEY_FIRST_PLAY, 1);
            canvasGuide.SetActive(true);
            // Overwrites the balance with exactly one hint's price.
            Common.SetInt(Common.KEY_NUM_COIN, Common.COIN_PRICE);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShowLevel()
    {
        int maxReachLevel = Common.GetInt(Common.KEY_MAX_REACH_LEVEL);
        for(int i=0;i<levelContent.transform.childCount;i++)
        {
            // Indexes are zero-based, so maxReachLevel 0 unlocks only the first button; locked
            // buttons keep their default label, and their child 1 stays active.
            if (i <= maxReachLevel)
            {
                Transform myTrans = levelContent.transform.GetChild(i);
                myTrans.transform.GetChild(0).GetComponent<Text>().text = (i+1).ToString();
                myTrans.transform.GetChild(1).gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < levelContent.transform.childCount; i++)
        {
            // Copying i gives each closure its own index; capturing the loop variable directly
            // would share one value across all listeners.
            int newI = i;
            Button myBtn = levelContent.transform.GetChild(i).GetComponent<Button>();
            myBtn.onClick.AddListener(delegate () {
                // Listeners are added to every button, so this check is what makes taps on locked
                // buttons do nothing.
                if(newI <= maxReachLevel )
                {
                    
                    Common.ClickSound();
                    Common.SetInt(Common.KEY_CURR_LEVEL, newI);
                    SceneManager.LoadScene("GameScene");
                }
            });
        }


        {
            // Rounds the max level down to a multiple of 4 and scrolls there; for example,
            // maxReachLevel 10 gives t = 8 and a position of 1 - 8/MAX_LEVEL, where 1 is the top.
            int r = maxReachLevel % 4;
            int t = maxReachLevel - r;
            scrollView.GetComponent<ScrollRect>().verticalNormalizedPosition = 1 - (float)t / Common.MAX_LEVEL;
        }      
    }

    public void BtnGuideClose()
    {
        Common.ClickSound();
        canvasGuide.SetActive(false);
    }
    public void BtnGuideOpen()
    {
        Common.ClickSound();
        canvasGuide.SetActive(true);
    }
}
