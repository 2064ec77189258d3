/*
 * Drives the in-game UI: its button handlers play the click sound, show or hide overlay canvases
 * and pass work to GameController.Inst. Coin counts are read from and written to Common's stored
 * integers. Awake keeps the first instance as the static Inst, so other code can reach the panels
 * through GameFace.Inst. Opening the more-coin or hint panel turns touch input off, and it stays
 * off until a close handler, or BtnHintOk with too few coins, turns it back on. Hints take two
 * steps: BtnHint shows the price prompt, then BtnHintOk spends Common.COIN_PRICE and reveals
 * GameController's right word.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameFace : MonoBehaviour
{
    public Text txtCoinNum;
    public GameObject canvasRetry;
    public GameObject canvasSS;
    public Text txtCoinBonus;
    public Image imgCoinIcon;
    public Text txtYourWord;
    public GameObject canvasMoreCoin;
    public GameObject canvasHint;
    public Text txtHintMess;
    public Button btnHintOk;

    /// <summary>
    /// Set by Awake to the first instance; a later copy is destroyed rather than replacing it.
    /// </summary>
    public static GameFace Inst = null;

    void Awake()
    {
        if (Inst == null)
        {
            Inst = this;
        }
        else if (Inst != this)
        {
            // Destroys the whole GameObject, not only this component, so the second copy's UI goes
            // with it.
            Destroy(gameObject);
        }
        
    }
    void Start()
    {

    }

    public void SetCanvasVisible(GameObject _myCanvas, bool b)
    {
        _myCanvas.SetActive(b);
    }

    public void BtnRetryClose()
    {
        Common.ClickSound();
        SetCanvasVisible(canvasRetry, false);
        // Closing the retry panel also resets the game, exactly as BtnRetry does.
        GameController.Inst.Reset();
    }


    public void BtnRetry()
    {
        Common.ClickSound();
        SetCanvasVisible(canvasRetry, false);
        GameController.Inst.Reset();
    }

    public void BtnRate()
    {
        Common.ClickSound();
        Common.Rate();
    }

    public void BtnNext()
    {
        Common.ClickSound();
        SceneManager.LoadScene("LevelScene");
    }

    public void SetTxt(Text txt, string txtStr)
    {
        txt.text = txtStr;
    }

 

    public void BtnMoreCoin()
    {
        Common.ClickSound();
        // Touch stays off while this panel is open; BtnMoreCoinClose turns it back on.
        GameController.Inst.SetTouchAllowState(false);
        SetCanvasVisible(canvasMoreCoin, true);
    }

    public void BtnMoreCoinClose()
    {
        Common.ClickSound();
        SetCanvasVisible(canvasMoreCoin, false);
        GameController.Inst.SetTouchAllowState(true);
    }

    public void BtnWatchVideo()
    {
        Common.ClickSound();
        Common.CallRewardVid();
    }


    public void BtnHint()
    {
        Common.ClickSound();
        GameController.Inst.SetTouchAllowState(false);
        {
            int currCoin = Common.GetInt(Common.KEY_NUM_COIN);
            // Only picks the prompt text; no coins are taken here, and BtnHintOk checks the
            // balance again before charging.
            if (currCoin >= Common.COIN_PRICE)
            {
                txtHintMess.text = "Cost 50 COINS to show the key";
            }
            else
            {
                txtHintMess.text = "Not Enough Coin !";
            }
            // Shown again on every open because BtnHintOk hides it after a successful purchase.
            btnHintOk.gameObject.SetActive(true);
            SetCanvasVisible(canvasHint, true);
        }
        
    }

    public void BtnHintClose()
    {
        Common.ClickSound();
        SetCanvasVisible(canvasHint, false);
        GameController.Inst.SetTouchAllowState(true);
    }

    public void BtnHintOk()
    {
        Common.ClickSound();
        int currCoin = Common.GetInt(Common.KEY_NUM_COIN);
        // A balance exactly equal to COIN_PRICE passes this check and drops to 0.
        if (currCoin >= Common.COIN_PRICE)
        {
            txtHintMess.text = "Your word is : " + GameController.Inst.GetRightWord();
            // Hiding OK stops a second tap from charging again for the same word; the panel stays
            // open until BtnHintClose.
            btnHintOk.gameObject.SetActive(false);
            currCoin -= Common.COIN_PRICE;
            Common.SetInt(Common.KEY_NUM_COIN, currCoin);
            // The stored balance and the on-screen counter are both updated, so the two stay in
            // step.
            SetTxt(txtCoinNum, currCoin.ToString());
        }
        else
        {
            // With too few coins, OK just closes the panel and restores touch, as BtnHintClose
            // does.
            SetCanvasVisible(canvasHint, false);
            GameController.Inst.SetTouchAllowState(true);
        }



    }
}
