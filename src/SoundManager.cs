/*
 * Singleton audio player whose sounds are child objects with AudioSource components, looked up by
 * child name as a string or as an AudioName enum name. The static flags musicOn and soundOn (1
 * means on) are loaded from PlayerPrefs in Start and gate the play methods, while the stop methods
 * ignore them. The first instance to run Awake becomes the instance and survives scene loads, and
 * later copies destroy their own GameObject.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static int musicOn = 1;
    public static int soundOn = 1;

    private static SoundManager instance;
    public static SoundManager Instance
    {
        get
        {
            if (instance == null)
            {
                // Falls back to a scene search when no Awake has set the instance yet; the result
                // can still be null if no SoundManager exists.
                instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;
            }
            return instance;
        }
    }    
    
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            // This removes the whole GameObject holding the duplicate, not just this component.
            Destroy(gameObject);
        }

    }
    void Start()
    {
        // Called in Start, so a duplicate destroyed during Awake never marks itself persistent.
        DontDestroyOnLoad(gameObject);
        // Only the SoundOn key is checked, but both values are then read; PlayerPrefs.GetInt
        // returns 0 for a missing MusicOn, which turns music off.
        if (PlayerPrefs.HasKey("SoundOn")) 
        {
            musicOn = PlayerPrefs.GetInt("MusicOn");
            soundOn = PlayerPrefs.GetInt("SoundOn");
        }
        // Stops the device screen from dimming or sleeping while the game runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }


    public void Play_Music(string audioName)
    {
        // Only exactly 1 enables music; 0 or any other value skips playback silently.
        if (musicOn == 1)
        {
            if (transform.Find(audioName) != null)
            {
                transform.Find(audioName).GetComponent<AudioSource>().Play();
            }
            else
                Debug.Log("Missing audio in sound manager: " + audioName);
        }
    }

    public void Play_Music(AudioName audioName)
    {
        if (musicOn == 1)
        {
            if (transform.Find(audioName.ToString()) != null)
            {
                // Unlike the string overload, this one does not restart a clip that is already
                // playing, which suits looping music tracks.
                if (!transform.Find(audioName.ToString()).GetComponent<AudioSource>().isPlaying)
                {
                    transform.Find(audioName.ToString()).GetComponent<AudioSource>().Play();
                }
                else
                    Debug.Log("Music is allready playing: " + audioName);
            }
            else
                Debug.Log("Missing audio in sound manager: " + audioName);
        }
    }
    public void Play_SoundFX(string audioName)
    {
        if (soundOn == 1)
        {
            if (transform.Find(audioName) != null)
            {
                    transform.Find(audioName).GetComponent<AudioSource>().Play();
            }
             else
                  Debug.Log("Missing audio in sound manager: " + audioName);
        }
    }
    public void Play_SoundFX(AudioName audioName)
    {
        if (soundOn == 1)
        {
            // ToString gives the enum member name, so AudioName.ButtonClick needs a child named
            // exactly "ButtonClick".
            if (transform.Find(audioName.ToString()) != null)
            {
                transform.Find(audioName.ToString()).GetComponent<AudioSource>().Play();
            }
            else
                Debug.Log("Missing audio in sound manager: " + audioName);
        }
        if (audioName == AudioName.ButtonClick) Debug.Log("ButtonClick sound pusten");
    }

    public void Stop_Audio(string audioName)
    {
        // Stopping is not gated by musicOn or soundOn, so a track can be stopped even after audio
        // is turned off.
        if (transform.Find(audioName) != null)
        {
            transform.Find(audioName).GetComponent<AudioSource>().Stop();
        }
        else
            Debug.Log("Missing audio in sound manager: " + audioName);
    }
    public void Stop_Audio(AudioName audioName)
    {
        if (transform.Find(audioName.ToString()) != null)
        {
            transform.Find(audioName.ToString()).GetComponent<AudioSource>().Stop();
        }
        else
            Debug.Log("Missing audio in sound manager: " + audioName);
    }
    public void MuteAllSounds()
    {
        // Pauses every AudioSource through the global listener and leaves musicOn and soundOn
        // unchanged.
        AudioListener.pause = true;
    }
    public void UnmuteAllSounds()
    {
        AudioListener.pause = false;
    }
}
