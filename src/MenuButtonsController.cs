/*
 * Wires three buttons under the child "AnimationHolder". The open button toggles the
 * "ShowMenuButtons" animator bool, the home button asks the MenuManager on "Canvas" for its
 * confirmation dialog, and the rate button opens the "PopUps/PopUpRate" pop-up. A drag that starts
 * on the open button toggles the menu too, so a swipe acts like a tap.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MenuButtonsController : MonoBehaviour, IBeginDragHandler, IDragHandler
{
    private Animator menuButtonsAnimator;

    private MenuManager menuManager;

    void Awake()
    {
        menuManager = GameObject.Find("Canvas").GetComponent<MenuManager>();

        menuButtonsAnimator = transform.Find("AnimationHolder").GetComponent<Animator>();

        // Each of the three names must exist under AnimationHolder and carry a Button, because
        // GetMenuButton returns null otherwise.
        GetMenuButton("ButtonOpenMenu").onClick.AddListener(ShowHideMenuButtons);
        GetMenuButton("ButtonHomeScreen").onClick.AddListener(HomeButton);
        GetMenuButton("ButtonRateUs").onClick.AddListener(RateUs);
    }

    /// <summary>
    /// Looks the path up again for each check and logs which part is missing before returning null.
    /// </summary>
    public Button GetMenuButton(string buttonName)
    {
        if (transform.Find("AnimationHolder/" + buttonName) != null)
        {
            if (transform.Find("AnimationHolder/" + buttonName).GetComponent<Button>() != null)
            {
                return transform.Find("AnimationHolder/" + buttonName).GetComponent<Button>();
            }
            else
            {
                Debug.Log("There is no button component on object with name: " + buttonName);
                return null;
            }
        }
        else
        {
            Debug.Log("There is no object with name: " + buttonName);
            return null;
        }
    }

    void ShowHideMenuButtons()
    {
        // Flips the bool on each call, so a second call closes the menu that the first one opened.
        menuButtonsAnimator.SetBool("ShowMenuButtons", !menuButtonsAnimator.GetBool("ShowMenuButtons"));
    }

    void HomeButton()
    {
        GameObject.Find("Canvas").GetComponent<MenuManager>().ButtonHome();
    }

    void RateUs()
    {
        menuManager.ShowPopUpMenu(menuManager.transform.Find("PopUps/PopUpRate").gameObject);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        Debug.Log("Begin drag: " + eventData.pointerPress);
        // pointerPress is the object that received the pointer-down, so only drags that begin on
        // the open-menu button toggle the menu.
        if (eventData.pointerPress != null && eventData.pointerPress.name == "ButtonOpenMenu")
        {
            ShowHideMenuButtons();
        }
    }

    /// <summary>
    /// The empty handler is still needed, because the EventSystem picks the object implementing
    /// IDragHandler as the drag target that receives OnBeginDrag.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {

    }
}
