/*
 * Checks menu navigation, pop-ups and the back key across scene loads. Build gives any scene a
 * Canvas with two pop-ups whose close buttons are wired, the menu buttons and a transition holder.
 * The first test hooks sceneLoaded, so every scene it reaches gets that Canvas and the loading
 * scene gets its component, and Go then walks each transition through LoadingScene. The second
 * test builds one scene and checks the menu animator, pop-ups that pause, and the back key closing
 * the top pop-up. Mm looks up the MenuManager again on each use because every load replaces the
 * Canvas.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class HomeScreenTests : EngineTest
{
    /// <summary>
    /// A fresh lookup on each access, since a cached MenuManager would point at the Canvas of a
    /// scene that was unloaded.
    /// </summary>
    static MenuManager Mm => GameObject.Find("Canvas").GetComponent<MenuManager>();

    static GameObject Find(string path) => Mm.transform.Find(path).gameObject;

    // A scene's Canvas: two pop-ups in disabledObjects, their close buttons wired, the menu buttons.
    static void Build()
    {
        var pops = new GameObject[2];
        // Pop-ups and close buttons pair by index: PopUpRate closes with ButtonExit, PopUpDialog
        // with ButtonsHolder/ButtonNo.
        string[] names = { "PopUpRate", "PopUpDialog" }, closes = { "ButtonExit", "ButtonsHolder/ButtonNo" };
        for (int i = 0; i < 2; i++)
        {
            GameObject pop = pops[i] = Make("Canvas/PopUps/" + names[i], typeof(RectTransform), typeof(Animator), typeof(Menu));
            // Each close button calls the ClosePopUpButton of its own pop-up's Menu.
            Make(pop, "AnimationHolder/Body/" + closes[i], typeof(Button)).GetComponent<Button>().onClick.AddListener(pop.GetComponent<Menu>().ClosePopUpButton);
        }
        // Only the dialog gets a Yes button and the header and message texts that the tests read.
        Make(pops[1], "AnimationHolder/Body/ButtonsHolder/ButtonYes", typeof(Button));
        Make(pops[1], "AnimationHolder/Body/HeaderHolder/TextHeader", typeof(Text));
        Make(pops[1], "AnimationHolder/Body/ContentHolder/TextBG/TextMessage", typeof(Text));
        Make("Canvas/MainMenu/AnimationHolder/Logo/AnimationHolder", typeof(Animator));
        Make("Canvas/UIButtonsHolder/ButtonHome");
        foreach (string b in new[] { "ButtonOpenMenu", "ButtonHomeScreen", "ButtonRateUs" })
        {
            Make("Canvas/MenuButtons/AnimationHolder/" + b, typeof(Button));
        }
        Make("Canvas/MenuButtons/AnimationHolder", typeof(Animator));
        Make("Canvas/MenuButtons", typeof(MenuButtonsController));
        Make("Canvas/TransitionScreenHolder/AnimationHolder", typeof(AnimEvents));
        MenuManager menu = Canvas();
        // The order sets rate at index 0 and dialog at index 1, which the second test relies on.
        menu.disabledObjects = pops;
        menu.contactUs = Make("Canvas/MainMenu/ButtonContactUs");
    }

    static void Back()
    {
        EngineHost.ButtonDown("Cancel");
        EngineHost.Frame();
    }

    static void Yes() => EngineHost.Click(Find("PopUps/PopUpDialog/AnimationHolder/Body/ButtonsHolder/ButtonYes"));

    // The transition's animation event, then the loading scene's second.
    static void Go(string scene)
    {
        Assert.True(Playing(TransitionOf(Mm), "TransitionShow"));
        // The animation event is called by hand; one frame later LoadingScene is active, and after
        // 1.1 s more the target scene shows with the transition hiding.
        TransitionOf(Mm).GetComponent<AnimEvents>().LoadScene();
        EngineHost.Frame();
        Assert.Equal("LoadingScene", SceneManager.GetActiveScene().name);
        EngineHost.Run(1.1f);
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
        Assert.True(Playing(TransitionOf(Mm), "TransitionHide"));
    }

    [Fact]
    public void BackKeyExitsFromHomeAndGoesHomeFromElsewhereThroughTheLoadingScene()
    {
        // Registered before the first load, so the home screen and each later load get the Canvas,
        // including the return home.
        SceneManager.sceneLoaded += (s, m) =>
        {
            if (s.name == "LoadingScene") new GameObject("Loading", typeof(LoadingScene));
            else Build();
        };
        EngineHost.OpenScene("02_HomeScreen");
        EngineHost.Frame();
        // On the home screen the back key opens the dialog as an exit prompt, and Yes asks the
        // host to quit.
        Back();
        Assert.Equal("Exit Game", Find("PopUps/PopUpDialog/AnimationHolder/Body/HeaderHolder/TextHeader").GetComponent<Text>().text);
        Yes();
        Assert.True(EngineHost.QuitRequested);

        // Loading a scene records the current scene as the previous one.
        Mm.LoadAdequateScene("04_DressUp");
        Assert.Equal("02_HomeScreen", GlobalVariables.previousScene);
        Assert.Equal("04_DressUp", GlobalVariables.sceneToLoad);
        Go("04_DressUp");
        GlobalVariables.selectedCharacter = "Witch";
        // Outside home, back and Yes go home and clear the selected character.
        Back();
        Yes();
        Assert.Null(GlobalVariables.selectedCharacter);
        Assert.Equal("04_DressUp", GlobalVariables.previousScene);
        Go("02_HomeScreen");
        Mm.OpenURL("url");
        Assert.Equal(new[] { "url" }, EngineHost.OpenedURLs);
    }

    [Fact]
    public void MenuButtonsOpenPopUpsThatPauseAndTheBackKeyClosesTheTopOne()
    {
        EngineHost.OpenScene("04_DressUp", Build);
        EngineHost.Frame();
        GameObject rate = Mm.disabledObjects[0], dialog = Mm.disabledObjects[1];
        Transform buttons = Mm.transform.Find("MenuButtons/AnimationHolder");
        EngineHost.Click(buttons.Find("ButtonOpenMenu").gameObject);
        Assert.True(buttons.GetComponent<Animator>().GetBool("ShowMenuButtons"));
        // A drag toggles the menu only when it starts on the open-menu button.
        EngineHost.Drag(buttons.parent.gameObject, Vector2.zero, Vector2.one);
        EventSystem.current.SetSelectedGameObject(null);
        EngineHost.Drag(buttons.parent.gameObject, Vector2.zero, Vector2.one);
        Assert.True(buttons.GetComponent<Animator>().GetBool("ShowMenuButtons"));
        EngineHost.Drag(buttons.Find("ButtonOpenMenu").gameObject, Vector2.zero, Vector2.one);
        Assert.False(buttons.GetComponent<Animator>().GetBool("ShowMenuButtons"));
        EngineHost.Click(buttons.Find("ButtonRateUs").gameObject);
        // Rate Us opens its pop-up and pauses the game.
        Assert.True(GlobalVariables.paused && rate.activeSelf && rate.GetComponent<Menu>().IsOpen);
        EngineHost.Click(buttons.Find("ButtonHomeScreen").gameObject);
        Assert.True(dialog.GetComponent<Menu>().IsOpen);

        // A pop-up opened again while closing stays open.
        Back();
        // The back key starts closing the dialog, so IsOpen is false while the object is still
        // active.
        Assert.False(dialog.GetComponent<Menu>().IsOpen);
        Mm.ShowPopUpMenu(dialog);
        EngineHost.Frame();
        Assert.True(dialog.activeSelf);

        Back();
        // The back key closes only the top pop-up: the dialog stays active until the next frame,
        // and rate stays open.
        Assert.True(dialog.activeSelf && rate.GetComponent<Menu>().IsOpen);
        EngineHost.Frame();
        Assert.False(dialog.activeSelf);
        Back();
        EngineHost.Frame();
        // Closing the last pop-up ends the pause.
        Assert.False(rate.activeSelf || GlobalVariables.paused);

        // Without a home button the back key does nothing here.
        Find("UIButtonsHolder").name = "Other";
        Back();
        Assert.False(dialog.activeSelf);
    }
}
