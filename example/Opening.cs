/*
 * Drives the game's start-up headlessly. Start registers the four build scenes, hooks BuildScene
 * to every scene load and opens 00_IntroLoading, the only scene opened here. Main then steps
 * EngineHost frames until HomeScreenStarted holds, and prints the recorded Android activity calls
 * and whether the music plays.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays the Unity player's part for the opening of the game: the build list, the first scene, and
/// the few objects that each later scene's scripts look up as it loads.
/// </summary>
public static class Opening
{
    public static void Main()
    {
        SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("Scene loaded: " + scene.name);
        Start();
        // Stops on the first frame the home screen music plays, or after 1000 frames, so a scene
        // chain that stalls still ends and the last line then prints False.
        for (int i = 0; i < 1000 && !HomeScreenStarted(); i++)
        {
            EngineHost.Frame();
        }
        Console.WriteLine("Calls to the Android activity: " + string.Join(", ", EngineHost.ActivityCalls));
        Console.WriteLine("Music playing: " + HomeScreenStarted());
    }

    public static bool HomeScreenStarted()
    {
        // The music is the SoundManager child named after AudioName.GameplayMusic, one of the
        // AudioSource children BuildScene adds for every AudioName value; it stays null while
        // there is no SoundManager instance.
        Transform music = SoundManager.Instance == null ? null : SoundManager.Instance.transform.Find(AudioName.GameplayMusic.ToString());
        return SceneManager.GetActiveScene().name == "02_HomeScreen" && music != null && music.GetComponent<AudioSource>().isPlaying;
    }

    /// <summary>Sets up the engine and opens the first scene.</summary>
    public static void Start()
    {
        EngineHost.BuildScenes.AddRange(new[] { "00_IntroLoading", "LoadingScene", "01_Splash", "02_HomeScreen" });
        // Subscribed before OpenScene, so that the first scene's own load builds its objects too.
        SceneManager.sceneLoaded += (scene, mode) => BuildScene(scene.name);
        EngineHost.OpenScene("00_IntroLoading");
    }

    static void BuildScene(string name)
    {
        switch (name)
        {
            case "00_IntroLoading":
                new GameObject("IntroLoading", typeof(IntroLoading));
                GameObject sound = new GameObject("SoundManager", typeof(SoundManager));
                foreach (AudioName audio in Enum.GetValues(typeof(AudioName)))
                {
                    new GameObject(audio.ToString(), typeof(AudioSource)).transform.SetParent(sound.transform);
                }
                new GameObject("AndroidInterface", typeof(AndroidInterface));
                break;
            case "01_Splash":
                new GameObject("Splash", typeof(Splash));
                break;
            case "LoadingScene":
                new GameObject("LoadingScene", typeof(LoadingScene));
                break;
            case "02_HomeScreen":
                GameObject canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
                Child(canvas, "TransitionScreenHolder/AnimationHolder").AddComponent<Animator>();
                Child(canvas, "MainMenu/AnimationHolder/Logo/AnimationHolder").AddComponent<Animator>();
                MenuManager menu = canvas.AddComponent<MenuManager>();
                // Child reuses existing segments, so this path shares the MainMenu/AnimationHolder
                // made for the logo above and only adds ButtonContactUs.
                menu.contactUs = Child(canvas, "MainMenu/AnimationHolder/ButtonContactUs");
                break;
        }
    }

    /// <summary>
    /// Walks the slash-separated path with one Find per segment and creates an empty child,
    /// attached without keeping world position, wherever a segment is missing. It returns the last
    /// segment; for "A/B" under a parent that only has A, it returns a new B under A.
    /// </summary>
    static GameObject Child(GameObject parent, string path)
    {
        Transform t = parent.transform;
        foreach (string part in path.Split('/'))
        {
            Transform next = t.Find(part);
            if (next == null)
            {
                next = new GameObject(part).transform;
                next.SetParent(t, false);
            }
            t = next;
        }
        return t.gameObject;
    }
}
