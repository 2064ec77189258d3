/*
 * Title screen: sizes the camera from the screen height, draws the background text, and its play
 * button opens LevelScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class StartController : MonoBehaviour
{
    public GameObject bgTxtPrefab;
    void Awake()
    {
        Camera.main.orthographicSize = Screen.height / 100f / 2f;
    }
    void Start()
    {
        Common.ShowTxtBg(5, bgTxtPrefab);
    }

    public void PlayOnClick()
    {
        Common.ClickSound();
        SceneManager.LoadScene("LevelScene");
    }
}
