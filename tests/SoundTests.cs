/*
 * Exercises the sound manager and the sound settings button inside a hosted home-screen scene.
 * Scene creates one AudioSource child per AudioName before adding the SoundManager component, and
 * does this only when no instance exists. It can also add a button wired to
 * SoundSettings.SoundOnOff, with a muted marker that starts hidden. The tests set the static
 * musicOn and soundOn flags directly and check three things: playback read back through Source,
 * the MusicOn and SoundOn PlayerPrefs keys, and AudioListener.pause.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SoundTests : EngineTest
{
    /// <summary>
    /// Finds a source by the child named after the enum value, so it depends on Scene naming each
    /// child with the AudioName string.
    /// </summary>
    static AudioSource Source(AudioName audio) => SoundManager.Instance.transform.Find(audio.ToString()).GetComponent<AudioSource>();

    // The manager with a source per AudioName, and the settings button with its hidden muted marker.
    static SoundSettings Scene(bool withSettings = true)
    {
        SoundSettings settings = null;
        EngineHost.OpenScene("02_HomeScreen", () =>
        {
            // Skipped when a manager already exists, so a second Scene call in one test adds no
            // duplicate sources.
            if (SoundManager.Instance == null)
            {
                foreach (AudioName audio in Enum.GetValues(typeof(AudioName)))
                {
                    Make("SoundManager/" + audio, typeof(AudioSource));
                }
                Make("SoundManager", typeof(SoundManager));
            }
            // With withSettings false, only the manager is ensured and the returned settings stay
            // null.
            if (!withSettings) return;
            settings = Make("ButtonSound", typeof(Button), typeof(SoundSettings)).GetComponent<SoundSettings>();
            settings.GetComponent<Button>().onClick.AddListener(settings.SoundOnOff);
            settings.soundOnOff = Make("ButtonSound/Muted");
            settings.soundOnOff.SetActive(false);
        });
        // One frame lets the new components start before the test uses them.
        EngineHost.Frame();
        return settings;
    }

    [Fact]
    public void SoundButtonSwitchesBothFlagsAndANewManagerReadsThemBack()
    {
        SoundSettings settings = Scene();
        SoundManager.Instance.Play_Music(AudioName.GameplayMusic);
        Assert.True(Source(AudioName.GameplayMusic).isPlaying);
        EngineHost.Click(settings.gameObject);
        Assert.False(Source(AudioName.GameplayMusic).isPlaying);
        Assert.True(settings.soundOnOff.activeSelf);
        // GetInt defaults to 1 here, so a missing key would read as on; reading (0,0) proves both
        // keys were written as off.
        Assert.Equal((0, 0), (PlayerPrefs.GetInt("MusicOn", 1), PlayerPrefs.GetInt("SoundOn", 1)));

        // The next launch.
        SoundManager.musicOn = SoundManager.soundOn = 1;
        // The flags were just forced back to 1, so the fresh manager built by the next Scene call
        // can only read (0,0) by loading them from PlayerPrefs.
        UnityEngine.Object.Destroy(SoundManager.Instance.gameObject);
        EngineHost.Frame();
        Scene(false);
        Assert.Equal((0, 0), (SoundManager.musicOn, SoundManager.soundOn));
        // The button is added to the surviving manager, and its marker is expected to show at
        // once, reflecting the saved muted state.
        settings = Scene();
        Assert.True(settings.soundOnOff.activeSelf);
        EngineHost.Click(settings.gameObject);
        Assert.True(Source(AudioName.GameplayMusic).isPlaying);
        Assert.False(settings.soundOnOff.activeSelf);
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("MusicOn"), PlayerPrefs.GetInt("SoundOn")));
    }

    [Fact]
    public void SoundsPlayOnlyWhileTheirFlagIsOnAndStopWhateverTheFlags()
    {
        Scene();
        var events = Make<AnimEvents>("Holder");
        // With soundOn 0, PlaySound plays nothing, while Play_Music still plays because musicOn is
        // still 1.
        SoundManager.soundOn = 0;
        events.PlaySound(AudioName.Pop);
        Assert.False(Source(AudioName.Pop).isPlaying);
        SoundManager.Instance.Play_Music(AudioName.GameplayMusic);
        Assert.True(Source(AudioName.GameplayMusic).isPlaying);

        SoundManager.musicOn = 0;
        SoundManager.soundOn = 1;
        events.PlaySound(AudioName.Pop);
        Assert.True(Source(AudioName.Pop).isPlaying);
        // StopSound stops the music even though musicOn is 0, and Play_Music then will not restart
        // it.
        events.StopSound(AudioName.GameplayMusic);
        Assert.False(Source(AudioName.GameplayMusic).isPlaying);
        SoundManager.Instance.Play_Music(AudioName.GameplayMusic);
        Assert.False(Source(AudioName.GameplayMusic).isPlaying);

        // Muting all sounds is observed through AudioListener.pause, independent of either flag.
        SoundManager.Instance.MuteAllSounds();
        Assert.True(AudioListener.pause);
        SoundManager.Instance.UnmuteAllSounds();
        Assert.False(AudioListener.pause);
    }
}
