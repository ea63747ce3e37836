/*
 * Shows or hides a UI item's locked look according to its StateOfItemEnum and marks which item in
 * a group is selected. Awake caches an optional "SelectedImage" child and the item's Button, hooks
 * the button's click to selection, then applies the state set in the Inspector. Only the Video
 * state has real lock logic: the item is shown as unlocked when a global flag is set or
 * PlayerPrefs holds a key equal to the GameObject's name. Otherwise the "LockedHolder" button
 * plays an ad through AndroidInterface, and the ad's callback plays an unlock animation and saves
 * that key. Normal shows the item image, and the remaining states only log.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class ItemState : MonoBehaviour
{
    [Tooltip("State Of Item ima 6 stanja: 1 - Normal(item je otkljucan), 2 - Video(item zakljucan za video), " +
        "3 - InApp(item zakljucan za inapp), 4 - Experience(item zakljucan za experience ili progres(lvl u svetu))," +
        " 5-Reward(item koji se dobija kao reward), 6-Currency(item zakljucan za neku monetu(coins, zlato, dijamant,banana))")]
     public StateOfItemEnum stateOfItem;
    public int ExpLevelToUnlock;
    public int Cost;
    public string InAppIDThatUnlocksItem;
    public string VideoID;
    public int RewardDay;
    GameObject selectedImage;
    Button itemButton;
    private void Awake()
    {
        // selectedImage stays null when there is no child named SelectedImage, and ItemSelected
        // checks for that before enabling it.
        if (transform.Find("SelectedImage") != null)
        {
            selectedImage = transform.Find("SelectedImage").gameObject;
        }
        itemButton = GetComponent<Button>();
        if (itemButton != null)
        {
            // The handler passes the name of the object the EventSystem has selected, so this item
            // lights up its own highlight only when that name equals its GameObject name.
            itemButton.onClick.AddListener(() =>
            {
                   if (EventSystem.current.currentSelectedGameObject != null)
                {
                    ItemSelected(EventSystem.current.currentSelectedGameObject.name);
                }
                   
            });
        }
        // Applying the Inspector value here sets up the lock UI before the item is first seen.
        UpdateState(stateOfItem);
    }


    public void StateOfItem(StateOfItemEnum value)
    {
        // Setting the field and then re-running UpdateState keeps the stored state and the visible
        // lock UI in step.
        stateOfItem = value;
        UpdateState(stateOfItem);
    }
/// <summary>
/// Watch a video to unlock the item
/// </summary>
    public void WatchVideoForItem()
    {
        // The unlock happens only inside the callback handed to PlayAd, not when the button is
        // pressed.
        SingletonMonoBehaviour<AndroidInterface>.Instance.PlayAd(() => { UnlockItemForVideo(); }); 
    }
    void UnlockItemForVideo()
    {
        transform.Find("LockedHolder/Locked_Video").GetComponentInChildren<Animator>().Play("UnlockItem");
        // UpdateState checks only that the key exists (HasKey), so the stored 0 is not read.
        // Because the key is the GameObject's name, items with the same name share one unlock.
        PlayerPrefs.SetInt(name, 0);
        PlayerPrefs.Save();
    }
    void UnlockItemForExperience()
    {

    }
    void UnlockItemForInApp()
    {
        Debug.Log("UnlockItemForInApp");
    }
    void UnlockItemForReward()
    {
        Debug.Log("UnlockItemForAds");
    }
    void UnlockItemForCurrency()
    {
        Debug.Log("UnlockItemForCoins");
    }
    /// <summary>
    /// Update state of item
    /// </summary>
    /// <param name="newState"></param>
    void UpdateState(StateOfItemEnum newState)
    {
        switch (newState)
        {
            case StateOfItemEnum.Experience:
                Debug.Log("Experience "+ name);
              break;
            case StateOfItemEnum.InApp:
                Debug.Log("InApp");
              break;
            case StateOfItemEnum.Video:
                // Any one of the three conditions unlocks the item: unlockAll, fullGameOwned, or a
                // saved key for this name.
                if(GlobalVariables.unlockAll || GlobalVariables.fullGameOwned || PlayerPrefs.HasKey(name))
                {
                    transform.Find("ItemImage").gameObject.SetActive(true);
                    transform.Find("LockedHolder").gameObject.SetActive(false);
                } else
                {
                    transform.Find("ItemImage").gameObject.SetActive(false);
                    transform.Find("LockedHolder").gameObject.SetActive(true);
                    // Clearing the listeners before adding one means repeated calls, for example
                    // through StateOfItem, leave one WatchVideoForItem handler rather than
                    // several, each of which would call PlayAd on one click.
                    transform.Find("LockedHolder").GetComponent<Button>().onClick.RemoveAllListeners();
                    transform.Find("LockedHolder").GetComponent<Button>().onClick.AddListener(WatchVideoForItem);
                    transform.Find("LockedHolder/Locked_Video").gameObject.SetActive(true);
                }
                break;
            case StateOfItemEnum.Reward:
                    Debug.Log("Reward");
              break;
            case StateOfItemEnum.Currency:
                Debug.Log("Currency");
              break;
            // This branch is reached only by Normal, which shows the item image and hides the
            // lock.
            default:
                transform.Find("ItemImage").gameObject.SetActive(true);
                transform.Find("LockedHolder").gameObject.SetActive(false);
            break;
        }
    }
    private void OnDisable()
    {
        switch (stateOfItem)
        {
            case StateOfItemEnum.Experience:
                break;
            case StateOfItemEnum.InApp:
                Debug.Log("InApp");
                break;
            case StateOfItemEnum.Video:
                break;
            case StateOfItemEnum.Reward:
                Debug.Log("Reward");
                break;
            case StateOfItemEnum.Currency:
                Debug.Log("Currency");
                break;

        }
    }
    private void OnDestroy()
    {
        switch (stateOfItem)
        {
            case StateOfItemEnum.Experience:
                break;
            case StateOfItemEnum.InApp:
                Debug.Log("InApp");
                break;
            case StateOfItemEnum.Video:
                // Detaches the handler that the Video branch of UpdateState attached to the
                // LockedHolder button.
                transform.Find("LockedHolder").GetComponent<Button>().onClick.RemoveListener(WatchVideoForItem);
                break;
            case StateOfItemEnum.Reward:
                Debug.Log("Reward");
                break;
            case StateOfItemEnum.Currency:
                Debug.Log("Currency");
                break;

        }
    }
    void ItemSelected(string itemName)
    {
        // Walks every child of the parent, this item included, so the item needs a parent.
        // Example: with three sibling items, all three highlights are turned off first.
        foreach (Transform item in this.transform.parent)
        {
            if (item.Find("SelectedImage") != null)
            {
                item.Find("SelectedImage").gameObject.SetActive(false);
            }
        }
        // Continuing the example, only the item whose name matches the clicked object's name turns
        // its highlight back on, so at most that one stays highlighted.
        if (selectedImage!= null && itemName == name)
        {
            selectedImage.SetActive(true);
        }

           


    }
    /// <summary>
    /// Normal comes first, so it is the value 0 and the default for a newly added component.
    /// </summary>
    public enum StateOfItemEnum
    {
        Normal,//default 
        Video,
        InApp,
        Experience,
        Reward,
        Currency
    }
}
