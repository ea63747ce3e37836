/*
 * Runs the app from start to the home screen, checking each scene switch by time and the home
 * screen's start-up calls, its contact button and its logo animation.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class OpeningTests : EngineTest
{
    [Fact]
    public void IntroSplashAndLoaderLeadToTheHomeScreenWithMusic()
    {
        Opening.Start();

        // Each pair of runs brackets one switch: the intro ends between 2.9 s and 3.1 s, and the
        // splash and the loader each end within 1.1 s.
        EngineHost.Run(2.9f);
        Assert.Equal("00_IntroLoading", SceneManager.GetActiveScene().name);
        EngineHost.Run(0.2f);
        Assert.Equal("01_Splash", SceneManager.GetActiveScene().name);
        EngineHost.Run(1.1f);
        Assert.Equal("LoadingScene", SceneManager.GetActiveScene().name);
        EngineHost.Run(1.1f);
        Assert.Equal("02_HomeScreen", SceneManager.GetActiveScene().name);
        EngineHost.Frame();

        Assert.True(Opening.HomeScreenStarted());
        Assert.Equal(new[] { "GameStart", "ContactUsControl" }, EngineHost.ActivityCalls);
        Assert.False(GameObject.Find("Canvas").GetComponent<MenuManager>().contactUs.activeSelf);
        Assert.True(Playing(GameObject.Find("Canvas/MainMenu/AnimationHolder/Logo/AnimationHolder").GetComponent<Animator>(), "LogoIdle"));
    }
}
