/*
 * Bridges the game to the Android activity through Unity's Java interop. Awake gets the current
 * activity from UnityPlayer, keeps this object across scene loads, and at once calls the
 * activity's GameStart and ContactUsControl. Each later public method calls the Java method of the
 * same name.
 */
using System;
using UnityEngine;

public class AndroidInterface : SingletonMonoBehaviour<AndroidInterface>
{
    private AndroidJavaClass jc;   // UnityPlayer class
    private AndroidJavaObject jo;  // UnityPlayerActivity java object

    /// <summary>
    /// Only the callback from the latest PlayAd call is kept, and OnAdPlayed runs that one.
    /// </summary>
    private Action onAdPlayed;
    
    public static bool contactUsControl = false;
    
    protected override void Awake()
    {
        base.Awake();
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        DontDestroyOnLoad(gameObject);
        GameStart();
        ContactUsControl();
    }

    private void Update()
    {
         // Escape also covers the Android back button, so either key asks the activity to quit.
         if (Input.GetKeyDown(KeyCode.Backspace) || Input.GetKeyDown(KeyCode.Escape))
        {
            Quit();
        }
    }

    // SEND VARIOUS CALLBACKS
    public void GameStart()
    {
        jo.Call("GameStart");
    }

    public void GameFinish()
    {
        jo.Call("GameFinish");
    }

    public void Quit()
    {
        jo.Call("Quit");
    }

    public void PlayAd(Action onAdPlayed)
    {
        this.onAdPlayed = onAdPlayed;
        jo.Call("PlayAd");
    }

    public void OnAdPlayed()
    {
        onAdPlayed();
    }

    public void ContactUsControl()
    {
        contactUsControl = jo.Call<bool>("ContactUsControl");
    }
}
