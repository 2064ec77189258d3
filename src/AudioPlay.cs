using UnityEngine;
/// <summary>
/// GetComponent&lt;AudioSource&gt; in Start depends on this attribute guaranteeing the component
/// exists.
/// </summary>
[RequireComponent (typeof (AudioSource))]

public class AudioPlay : MonoBehaviour
{
    public static AudioPlay instance;

    public AudioClip clickClip;
    public AudioClip touchClip;
    public AudioSource audio;

    void Awake()
    {
        // To ensure there is only one instance of this class at any time.
        // This is to ensure it always persist between scene.

        if (instance == null)
        {
            // Persistent singleton, so clicks keep playing across scene loads.
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {

        // This repeats the Awake check. A duplicate has already been destroyed there, so this
        // normally finds instance == this.
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        audio = GetComponent<AudioSource>();
    }

    public void PlayClick()
    {
        // PlayOneShot lets overlapping clicks play without cutting each other off.
        audio.PlayOneShot(clickClip);
    }

    public void PlayTouch()
    {
        audio.PlayOneShot(touchClip);
    }
}
