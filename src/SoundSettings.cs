/*
 * Loads and toggles the shared sound and music flags kept in SoundManager, saves them to
 * PlayerPrefs, and shows the soundOnOff object while sound is off. Start restores the saved
 * values, and SoundOnOff flips both flags together.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class SoundSettings : MonoBehaviour
{
    public GameObject soundOnOff;

    void Start()
    {
        InitialiseSoundSettings();
    }

    public void InitialiseSoundSettings()
    {
        // Only the SoundOn key is checked before both keys are read, because SoundOnOff writes the
        // two keys together.
        if (PlayerPrefs.HasKey("SoundOn")){
            
            SoundManager.musicOn = PlayerPrefs.GetInt("MusicOn");
            SoundManager.soundOn = PlayerPrefs.GetInt("SoundOn");

        }
        // The object is only activated here and never hidden, so with sound on it keeps the state
        // set in the scene.
        if (SoundManager.soundOn == 0)
        {
            soundOnOff.SetActive(true);
            }

        
    
    }



    public void SoundOnOff()
    {
        SoundManager.Instance.Play_SoundFX(AudioName.ButtonClick);
        // A value of 1 means on, and any other value counts as off, so the else branch turns sound
        // on.
        if (SoundManager.soundOn == 1)
        {
            SoundManager.Instance.Stop_Audio(AudioName.GameplayMusic);
            SoundManager.soundOn = 0;
            SoundManager.musicOn = 0;
            soundOnOff.SetActive(true);
            Debug.Log("iskljui muziku");


        }
        else
        {
            SoundManager.soundOn = 1;
            SoundManager.musicOn = 1;
            soundOnOff.SetActive(false);
            SoundManager.Instance.Play_Music(AudioName.GameplayMusic);
            Debug.Log("ukljuci muziku");

        }
        // Both flags are saved on every toggle, so the next InitialiseSoundSettings reads matching
        // values.
        PlayerPrefs.SetInt("SoundOn", SoundManager.soundOn);
        PlayerPrefs.SetInt("MusicOn", SoundManager.musicOn);
        PlayerPrefs.Save();
    }
}
