/*
 * Drives the scene's UI. It keeps one current menu open at a time and opens and closes pop-ups
 * through their Menu Animator bool, setting GlobalVariables.paused while one is shown. The Cancel
 * button closes the last active pop-up in disabledObjects, or else asks for confirmation to exit
 * the game or go home. Scene changes record the target in GlobalVariables and play the
 * "TransitionShow" animation instead of loading directly. A static counter kept across scene loads
 * decides whether the opening transition is hidden at once, and other scripts reach this class
 * through the object named "Canvas".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour
{   

    /// <summary>
    /// These objects are hidden in Start. Update scans them from last to first on Cancel, so later
    /// entries take priority.
    /// </summary>
    public GameObject[] disabledObjects;

    bool buttonsExpanded;

    public Menu currentMenu;

    /// <summary>
    /// Set by ShowPopUpMenu, while ClosePopUpMenu works on the menu it is passed rather than on
    /// this field.
    /// </summary>
    Menu currentPopUpMenu;

    /// <summary>
    /// Being static, the count survives scene loads and counts how many times the home screen has
    /// started.
    /// </summary>
    static int mainSceneLoadCount;

    public GameObject contactUs;

    void Awake()
    {
        // Awake runs before Start's increment, so only the first home-screen load skips the hide.
        // On first launch the count is 0 and the scene matches, so nothing plays; on a later
        // return the count is 1, so TransitionHide plays.
        if (mainSceneLoadCount > 0 || SceneManager.GetActiveScene ().name != "02_HomeScreen")
        {
            transform.Find("TransitionScreenHolder/AnimationHolder").GetComponent<Animator>().Play("TransitionHide");
        }

    }

    void Start()
    {
        if (SceneManager.GetActiveScene ().name == "02_HomeScreen")
        {
            mainSceneLoadCount++;
            if (SoundManager.Instance != null)
            {
                SoundManager.Instance.Play_Music(AudioName.GameplayMusic);
            }
            GameObject.Find("Canvas/MainMenu/AnimationHolder/Logo/AnimationHolder").GetComponent<Animator>().Play("LogoIdle");
            // The Contact Us object appears only when AndroidInterface.contactUsControl is true.
            contactUs.SetActive(AndroidInterface.contactUsControl);
        }

        if (disabledObjects != null)
        {
            for (int i = 0; i < disabledObjects.Length; i++)
            {
                disabledObjects[i].SetActive(false);
            }
        }

    }

    void Update()
    {
        if (Input.GetButtonDown("Cancel"))
        {
            // Only the first active object found, counting from the end, handles the press, and
            // the return stops both the scan and the fallback below. Invoke runs the button's
            // listeners as a click would.
            for (int i = disabledObjects.Length - 1; i >= 0; i--)
            {
                if (disabledObjects[i].activeInHierarchy)
                {
                    // The match is by name: any name containing "PopUpDialog" presses No, exactly
                    // "PopUpMessage" presses Ok, and anything else presses ButtonExit if it has
                    // one.
                    if (disabledObjects[i].name.Contains("PopUpDialog"))
                    {
                        disabledObjects[i].transform.Find("AnimationHolder/Body/ButtonsHolder/ButtonNo").GetComponent<Button>().onClick.Invoke();
                    }
                    else if (disabledObjects[i].name == "PopUpMessage")
                    {
                        disabledObjects[i].transform.Find("AnimationHolder/Body/ButtonsHolder/ButtonOk").GetComponent<Button>().onClick.Invoke();
                    }
                    else
                    {
                        if(disabledObjects[i].transform.Find("AnimationHolder/Body/ButtonExit") != null)
                        {
                            disabledObjects[i].transform.Find("AnimationHolder/Body/ButtonExit").GetComponent<Button>().onClick.Invoke();
                        }
                    }

                    return;
                }
            }
            
            // The code reaches here only when no listed object is active: the home screen offers
            // to quit, and other scenes that have a home button offer to go home.
            if (SceneManager.GetActiveScene ().name == "02_HomeScreen")
            {
                // ButtonHome and this exit prompt share the Yes button, so runtime listeners are
                // cleared first; otherwise Yes would both quit and go home. Listeners set in the
                // Inspector are not removed by RemoveAllListeners.
                transform.Find("PopUps/PopUpDialog/AnimationHolder/Body/ButtonsHolder/ButtonYes").GetComponent<Button>().onClick.RemoveAllListeners();
                transform.Find("PopUps/PopUpDialog/AnimationHolder/Body/ButtonsHolder/ButtonYes").GetComponent<Button>().onClick.AddListener(
                () =>
                {
                    Application.Quit();
                });

                ShowPopUpDialog("Exit Game", "Are sure you want to exit the game?");
            }
            else if(transform.Find("UIButtonsHolder/ButtonHome") != null)
            {
                ButtonHome();
            }
        }

      
    }


    /// <summary>
    /// A null argument or an object whose activeSelf already matches is left alone.
    /// </summary>
    public void EnableObject(GameObject gameObject)
    {
        if (gameObject != null)
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
        }
    }
    public void DisableObject(GameObject gameObject)
    {
        Debug.Log("Disable Object");
        if (gameObject != null)
        {
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// An empty name is only logged, and any exception from LoadScene is caught and logged instead
    /// of propagating.
    /// </summary>
    public void LoadScene(string levelName)
    {
        if (levelName != "")
        {
            try
            {
                SceneManager.LoadScene(levelName);
            }
            catch (System.Exception e)
            {
                Debug.Log("Can't load scene: " + e.Message);
            }
        }
        else
        {
            Debug.Log("Can't load scene: Level name to set");
        }
    }

    public void LoadSceneAsync(string levelName)
    {
        if (levelName != "")
        {
            try
            {
                // The returned operation is discarded, so the scene switches whenever the load
                // completes.
                SceneManager.LoadSceneAsync(levelName);
            }
            catch (System.Exception e)
            {
                Debug.Log("Can't load scene: " + e.Message);
            }
        }
        else
        {
            Debug.Log("Can't load scene: Level name to set");
        }
    }

    public void ShowMenu(GameObject menu)
    {

        // The previous menu's bool is cleared and it is deactivated at once, so it gets no closing
        // animation. Passing the current menu again hides it and then reopens it.
        if (currentMenu != null)
        {
            currentMenu.IsOpen = false;
            currentMenu.gameObject.SetActive(false);
        }

        currentMenu = menu.GetComponent<Menu>();
        menu.gameObject.SetActive(true);
        currentMenu.IsOpen = true;
    }

    public void CloseMenu(GameObject menu)
    {
        if (menu != null)
        {
            // This does not clear currentMenu, so a later ShowMenu sets the already closed menu's
            // bool to false again.
            menu.GetComponent<Menu>().IsOpen = false;
            menu.SetActive(false);
        }
    }

    /// <summary>
    /// A pop-up pauses the game; HidePopUp leaves a pop-up that was opened again while closing
    /// active.
    /// </summary>
    public void ShowPopUpMenu(GameObject menu)
    {
        GlobalVariables.paused = true;
        ButtonClickSound();
        // The menu is activated before IsOpen is set, so its Animator is running when the bool
        // changes.
        menu.gameObject.SetActive(true);
        currentPopUpMenu = menu.GetComponent<Menu>();
        currentPopUpMenu.IsOpen = true;

    }

    public void ClosePopUpMenu(GameObject menu)
    {
        GlobalVariables.paused = false;
        ButtonClickSound();
        // Started by name so the menu can be passed as the coroutine argument.
        StartCoroutine("HidePopUp", menu);
    }

    IEnumerator HidePopUp(GameObject menu)
    {
        menu.GetComponent<Menu>().IsOpen = false;
        // The wait is the length of the state layer 0 is in right now. Because IsOpen was just
        // cleared, that state may still be the open one.
        yield return new WaitForSeconds(menu.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
        if (!menu.GetComponent<Menu>().IsOpen)
        {
            menu.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the pop-up and schedules ClosePopUpMenu after 5 seconds, which also clears the pause.
    /// </summary>
    public void GlimpsePopUpMenu(GameObject menu)
    {
        ShowPopUpMenu(menu);
        Timer.Schedule(this, 5.0f, () =>
        {
            ClosePopUpMenu(menu);
        });
    }

    /// <summary>
    /// Only logs the message; nothing appears on screen.
    /// </summary>
    public void ShowMessage(string message)
    {
        Debug.Log(message);
    }

    public void ShowStartInterstitial()
    {
    }

    public void ShowExitInterstitial()
    {
    }

    public void ShowPopUpMessage(string messageTitleText, string messageText)
    {
        transform.Find("PopUps/PopUpMessage/AnimationHolder/Body/HeaderHolder/TextHeader").GetComponent<Text>().text = messageTitleText;
        transform.Find("PopUps/PopUpMessage/AnimationHolder/Body/ContentHolder/TextBG/TextMessage").GetComponent<Text>().text = messageText;
        ShowPopUpMenu(transform.Find("PopUps/PopUpMessage").gameObject);
    }

    /// <summary>
    /// Sets only the header and does not open the pop-up, so it is meant to be called before a
    /// method that opens it.
    /// </summary>
    public void ShowPopUpMessageTitleText(string messageTitleText)
    {
        transform.Find("PopUps/PopUpMessage/AnimationHolder/Body/HeaderHolder/TextHeader").GetComponent<Text>().text = messageTitleText;
    }

    /// <summary>
    /// Opens the message pop-up with whatever header was last written.
    /// </summary>
    public void ShowPopUpMessageCustomMessageText(string messageText)
    {
        transform.Find("PopUps/PopUpMessage/AnimationHolder/Body/ContentHolder/TextBG/TextMessage").GetComponent<Text>().text = messageText;
        ShowPopUpMenu(transform.Find("PopUps/PopUpMessage").gameObject);
    }

    public void ShowPopUpDialog(string dialogTitleText, string dialogMessageText)
    {
        transform.Find("PopUps/PopUpDialog/AnimationHolder/Body/HeaderHolder/TextHeader").GetComponent<Text>().text = dialogTitleText;
        transform.Find("PopUps/PopUpDialog/AnimationHolder/Body/ContentHolder/TextBG/TextMessage").GetComponent<Text>().text = dialogMessageText;
        ShowPopUpMenu(transform.Find("PopUps/PopUpDialog").gameObject);
    }
    public void ShowPopUpBattle(string dialogTitleText, string dialogMessageText)
    {
        transform.Find("PopUps/PopUpBattle/AnimationHolder/Body/HeaderHolder/TextHeader").GetComponent<Text>().text = dialogTitleText;
        transform.Find("PopUps/PopUpBattle/AnimationHolder/Body/ContentHolder/TextBG/TextHeader").GetComponent<Text>().text = dialogMessageText;
        ShowPopUpMenu(transform.Find("PopUps/PopUpBattle").gameObject);
    }

    public void ShowPopUpDialogTitleText(string dialogTitleText)
    {
        transform.Find("PopUps/PopUpDialog/AnimationHolder/Body/HeaderHolder/HeaderTextBG/TextHeader").GetComponent<Text>().text = dialogTitleText;
    }

    public void ShowPopUpDialogCustomMessageText(string dialogMessageText)
    {
        transform.Find("PopUps/PopUpDialog/AnimationHolder/Body/ContentHolder/TextBG/TextMessage").GetComponent<Text>().text = dialogMessageText;
        ShowPopUpMenu(transform.Find("PopUps/PopUpDialog").gameObject);
    }

    /// <summary>
    /// Records the current and target scenes and plays TransitionShow; no scene load is called
    /// here.
    /// </summary>
    public void LoadAdequateScene(string nameOfScene)
    {
        GlobalVariables.previousScene = SceneManager.GetActiveScene ().name;
        GlobalVariables.sceneToLoad = nameOfScene;
        transform.Find("TransitionScreenHolder/AnimationHolder").GetComponent<Animator>().Play("TransitionShow");
    }

    public void ShowHideButtonsMenuHolder()
    {
    }

    public void ButtonClickSound()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.Play_SoundFX(AudioName.ButtonClick);
        }
    }

    public void OpenURL(string url)
    {
        Application.OpenURL(url);
    }

    public void ShowVideoReward()
    {
    }

    public void DontShowVideoReward()
    {

    }

    public void ActionInterstitialHome()
    {
    }

    public void ActionInterstitialNext()
    {
    }

    public void OpenPrivacyPolicyLink()
    {
    }

    public void ButtonHome()
    {
        ButtonClickSound();
        // Clearing first keeps the exit prompt's quit listener from firing along with
        // GoToHomeScreen.
        transform.Find("PopUps/PopUpDialog/AnimationHolder/Body/ButtonsHolder/ButtonYes").GetComponent<Button>().onClick.RemoveAllListeners();
        transform.Find("PopUps/PopUpDialog/AnimationHolder/Body/ButtonsHolder/ButtonYes").GetComponent<Button>().onClick.AddListener(GoToHomeScreen);
        ShowPopUpDialog("主菜单", "确定退出?");
    }

    void GoToHomeScreen()
    {
        // Globals are reset before the transition, so the home screen starts with no carried-over
        // selection.
        GlobalVariables.ResetGlobalVariables();
        LoadAdequateScene("02_HomeScreen");
    }

    public void SelectPotionRecipe(SpellBook book)
    {
        GlobalVariables.lastCreatureUnlocked = "";
        // Every GraphicRaycaster is disabled, so no UI clicks register during the 1-second
        // book-close animation that comes before the transition.
        foreach(GraphicRaycaster graphicRaycaster in FindObjectsOfType<GraphicRaycaster>())
        {
            graphicRaycaster.enabled = false;
        }
        // Stores the book's list entry itself, without copying it.
        GlobalVariables.selectedPotionRecipe = book.CurrentRecipe;
        book.GetComponentInChildren<Animator>().Play("BookClose");
        if(SoundManager.Instance != null)
        {
            SoundManager.Instance.Play_SoundFX(AudioName.Correct2);
        }
        Timer.Schedule(this, 1.0f, () =>
        {
            LoadAdequateScene("06_PotionMaking");
        });
    }

    public void SelectPotionRecipe(string recipeName)
    {
        GlobalVariables.lastCreatureUnlocked = "";
        // The asset is loaded from Resources and cloned with Instantiate, so later changes such as
        // task completion go to the copy. The cast fails unless the loaded asset is a
        // PotionRecipe.
        GlobalVariables.selectedPotionRecipe = (PotionRecipe) Instantiate(Resources.Load("PotionRecipes/Creatures/" + recipeName));
        Debug.Log("SelectedPotionRecipe: " + GlobalVariables.selectedPotionRecipe.name);
        foreach(GraphicRaycaster graphicRaycaster in FindObjectsOfType<GraphicRaycaster>())
        {
            graphicRaycaster.enabled = false;
        }

        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.Play_SoundFX(AudioName.Correct2);
        }

        LoadAdequateScene("06_PotionMaking");
    }
}
