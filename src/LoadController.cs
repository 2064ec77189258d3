using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // The splash screen stays for 3 seconds, then StartScene loads.
        StartCoroutine(NextScene(3.0f));

    }
    IEnumerator NextScene(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        SceneManager.LoadScene("StartScene");
    }
}
