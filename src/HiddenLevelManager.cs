/*
 * Runs a hidden-object round. Awake pauses the game and collects the sibling index of every hidden
 * object into a pool. Start restores the saved hint count, picks a random level layout, chooses
 * the objects to find and starts a time-attack countdown. Update turns a released tap or click
 * into a 2D raycast, then either checks the hit object against chosenItems or shows a miss marker.
 * chosenItems is the shared state: ChooseItems fills it, CheckClickedItem removes found entries
 * and wins the round when it empties, and Hint points at its first entry. Timing out also ends the
 * round, and both endings load the potion-making scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HiddenLevelManager : MonoBehaviour
{
    [Header("Buttons To Block")]
    public Button shopButton;
    public Button hintButton;

    public GameObject doneButton;

    [Header("Hint")]
    public Animator arrows;
    /// <summary>
    /// Also used as the index into hintsLeftSprites, so that array needs a sprite for every count
    /// from zero up to the largest stored value.
    /// </summary>
    public int hints;
    public Image hintsLeft;
    public Sprite[] hintsLeftSprites;

    [Header("Level Setup")]
    public Image bg;

    public Text timeDisplay;
    public int timeAttackTimeLimit;

    /// <summary>
    /// Total number of objects to find. ChooseItems lowers it by the recipe's hidden-object task
    /// count before it picks random objects.
    /// </summary>
    public int itemsToFind;
    public int itemsDisplayed;
    public Transform itemsToFindHolder;
    public GameObject itemsToFindPrefab;

    public GameObject recipeItemParticle;

    public Transform hiddenObjectsHolder;

    public AdvancedLevelData[] levels;

    private int pickedIndex;
    private GameObject clone;
    /// <summary>
    /// chosenItems holds the sibling indices under hiddenObjectsHolder that are still to be found.
    /// indexPool holds the indices still free for random picking, so no index is picked twice.
    /// </summary>
    private List<int> chosenItems = new List<int>();
    private List<int> indexPool = new List<int>();

    float currentTime;

    private int levelIndex;

    /// <summary>
    /// Seconds since level load of recent misses; the spam check in Update reads them.
    /// </summary>
    private List<float> taps = new List<float>();

    [Header("Spam Protection PopUp")]
    public Transform missX;

    public GameObject popUpContinue;

    private void Awake()
    {
        // Starts paused: Update ignores input and gameTimer does not count until Resume clears the
        // flag.
        GlobalVariables.paused = true;

        //Popunjavanje liste indexPool sa indexima svih StickerItem objekata koji ucestvuju u igri
        foreach (Transform item in hiddenObjectsHolder)
        {
            // These indices run from 0 to childCount-1. LoadLevelData, chosenItems and the clone
            // names all use the same indices.
            indexPool.Add(item.GetSiblingIndex());
        }
    }

    void Start()
    {
        //load hints num
        if (PlayerPrefs.HasKey("Hints"))
        {
            hints = PlayerPrefs.GetInt("Hints");
        }
        //random nivo
        levelIndex = Random.Range(0, levels.Length);

        //hint i shop buttoni su: ukljuceni
        hintButton.interactable = true;
        shopButton.interactable = true;
        hintsLeft.sprite = hintsLeftSprites[hints];

        currentTime = 0;
        LoadLevelData(levelIndex);

        ChooseItems();

        StartGame("TimeAttack");

        hintShown = false;
    }

    public void Resume()
    {
        GlobalVariables.paused = false;
    }

    private void OnDestroy()
    {
        GlobalVariables.paused = false;
    }

    private bool hintShown;
    private RaycastHit2D hit;

    void Update()
    {
        if (!GlobalVariables.paused)
        {
            // && binds tighter than ||, so this is either a single touch that just ended or a left
            // mouse release. In both cases the raycast uses Input.mousePosition.
            if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetMouseButtonUp(0))
            {
                //Odrediti na kom objektu je doslo do klika/dodira
                hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                // A zero direction makes the raycast a point test at the pressed world position. A
                // null collider means nothing was there, which counts as a miss.
                if (hit.collider != null)
                {
                    Debug.Log("Hit: " + hit.collider.name);
                    // Only colliders named ItemImage count as hidden objects. Any other collider
                    // returns here, so it counts as neither a hit nor a miss and skips the spam
                    // check. The ItemsToFind strip instead blinks arrows by scroll position:
                    // bottom arrows above 0.8, top arrows below 0.2, otherwise both.
                    if (hit.collider.gameObject.name != "ItemImage")
                    {
                        if (hit.collider.gameObject.name == "ItemsToFind")
                        {
                            Debug.Log("Scroll vertical normalized: " + itemsToFindHolder.parent.parent.GetComponent<ScrollRect>().verticalNormalizedPosition);
                            if (itemsToFindHolder.parent.parent.GetComponent<ScrollRect>().verticalNormalizedPosition > 0.8f)
                            {
                                arrows.Play("BotBlinking", 0, 0);
                                Debug.Log("State 0");
                            }
                            else if (itemsToFindHolder.parent.parent.GetComponent<ScrollRect>().verticalNormalizedPosition < 0.2f)
                            {
                                arrows.Play("TopBlinking", 0, 0);
                                Debug.Log("State 2");
                            }
                            else
                            {
                                arrows.Play("BothBlinking", 0, 0);
                                Debug.Log("State 1");
                            }
                        }
                        return;
                    }
                    else
                    {
                        // The grandparent of ItemImage is the direct child of hiddenObjectsHolder,
                        // so its sibling index is the item index. An object that was already found
                        // is no longer in chosenItems, so tapping it again counts as a miss.
                        if (!CheckClickedItem(hit.collider.transform.parent.parent.GetSiblingIndex()))
                        {
                            MissAnimation(Camera.main.ScreenToWorldPoint(Input.mousePosition));
                            taps.Add(Time.timeSinceLevelLoad);
                        }
                    }
                }
                else
                {
                    MissAnimation(Camera.main.ScreenToWorldPoint(Input.mousePosition));
                    taps.Add(Time.timeSinceLevelLoad);
                }

                // For example, misses at 10.0, 10.5, 11.2, 12.0 and 12.4 seconds reach five before
                // any expire. The list is then cleared, the game pauses, MenuManager's coroutines
                // stop and the continue popup appears.
                if (taps.Count >= 5)
                {
                    taps.Clear();
                    GlobalVariables.paused = true;
                    GameObject.Find("Canvas").GetComponent<MenuManager>().StopAllCoroutines();
                    GameObject.Find("Canvas").GetComponent<MenuManager>().ShowPopUpMenu(popUpContinue);
                }
            }
        }

        // Drops miss times older than three seconds. This runs every frame, paused or not.
        for (int i = 0; i < taps.Count; i++)
        {
            if (taps[i] <= Time.timeSinceLevelLoad - 3)
            {
                taps.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Entry i of the level's items array configures child i of hiddenObjectsHolder, so the array
    /// needs at least childCount entries. The position goes on the child, while scale, rotation and
    /// sorting order go on its image two levels down.
    /// </summary>
    void LoadLevelData(int lvlIndex)
    {
        //Podesavanje pozadine nivoa
        bg.sprite = levels[lvlIndex].bgSprite;

        //Podesavanje scale-a, pozicije i sorting order-a svakog objekta, koji ucestvuju u ovom nivou
        for (int i = 0; i < hiddenObjectsHolder.childCount; i++)
        {
            hiddenObjectsHolder.GetChild(i).transform.localPosition = levels[lvlIndex].items[i].itemPosition;
            hiddenObjectsHolder.GetChild(i).GetChild(0).GetChild(0).localScale = levels[lvlIndex].items[i].scale;
            hiddenObjectsHolder.GetChild(i).GetChild(0).GetChild(0).localRotation = levels[lvlIndex].items[i].rotation;
            hiddenObjectsHolder.GetChild(i).GetChild(0).GetChild(0).GetComponent<Canvas>().sortingOrder = levels[lvlIndex].items[i].orderInLayer;
        }
    }

    void ChooseItems()
    {
        //resetuje chosenItems lisu
        chosenItems.Clear();

        //rasiri ItemsToFindHolder
        itemsToFindHolder.GetComponent<RectTransform>().sizeDelta = new Vector2(itemsToFindHolder.GetComponent<RectTransform>().sizeDelta.x + 50, itemsToFindHolder.GetComponent<RectTransform>().sizeDelta.y);
        
        //Ako postoji potaRecipe, proveravamo da li je u njemu item koji treba da se trazi u ovom nivou;
        //  ako postoji, taj item dodajemo u chosenItems listu, a ostale koliko ih ostalo
        if (GlobalVariables.selectedPotionRecipe != null)
        {
            // Every object whose sprite GlobalVariables.InRecipe matches to the recipe's
            // hidden-object tasks is forced into the list, removed from the pool and marked with
            // recipeItemParticle.
            for (int i = 0; i < hiddenObjectsHolder.childCount; i++)
            {
                if (GlobalVariables.InRecipe((int)MiniGamesEnum.HiddenObject, hiddenObjectsHolder.GetChild(i).GetChild(0).GetChild(0).GetComponent<Image>().sprite))
                {
                    chosenItems.Add(i);
                    indexPool.Remove(i);

                    InstantiateItemToFind(i, recipeItemParticle);
                }
            }
            // Subtracts the recipe's task count, not the number of matches found above. For
            // example, itemsToFind 8 with 3 tasks leaves 5 random picks, for 8 in total when all
            // three tasks matched an object.
            itemsToFind -= GlobalVariables.selectedPotionRecipe.ingredients[(int)MiniGamesEnum.HiddenObject].miniGameTasks.Count;
        }

        for (int i = 0; i < itemsToFind; i++)
        {
            // Picks from the remaining pool and removes the pick, so random picks never repeat
            // each other or a recipe item. The pool must still hold at least itemsToFind entries.
            pickedIndex = indexPool[Random.Range(0, indexPool.Count)];
            chosenItems.Add(pickedIndex);
            indexPool.Remove(pickedIndex);
            InstantiateItemToFind(pickedIndex);
        }
        //rasiri ItemsToFindHolder da bi se videli i poslednji elementi
        itemsToFindHolder.GetComponent<RectTransform>().sizeDelta = new Vector2(itemsToFindHolder.GetComponent<RectTransform>().sizeDelta.x + 50, itemsToFindHolder.GetComponent<RectTransform>().sizeDelta.y);

        // The coroutine is started by name. StopAllCoroutines in CheckClickedItem also ends it.
        StartCoroutine("FixCoroutineZaMrtviScroll");
    }

    /// <summary>
    /// Shows the end of the strip first and holds it for 1.5 seconds. It then scrolls back to the
    /// start over about one second, as norm drops from 1 by deltaTime each frame, which is about 60
    /// steps at 60 fps. The final assignment lands exactly on 0 after the last step overshoots.
    /// </summary>
    IEnumerator FixCoroutineZaMrtviScroll()
    {
        float norm = 1;
        itemsToFindHolder.parent.parent.parent.GetComponent<ScrollRect>().horizontalNormalizedPosition = norm;
        yield return new WaitForSeconds(1.5f);
        while (norm > 0)
        {
            itemsToFindHolder.parent.parent.parent.GetComponent<ScrollRect>().horizontalNormalizedPosition = norm;
            yield return new WaitForEndOfFrame();
            norm -= Time.deltaTime;
        }
        itemsToFindHolder.parent.parent.parent.GetComponent<ScrollRect>().horizontalNormalizedPosition = 0;
    }

    /// <summary>
    /// Widens the holder by 95 per entry; ChooseItems also adds 50 before and 50 after. For
    /// example, six entries add 570 + 100 = 670. Each clone is named after its index so
    /// CheckClickedItem can find it by name.
    /// </summary>
    void InstantiateItemToFind(int index, GameObject markItem = null)
    {
        //razsiri ItemsToFindHolder
        itemsToFindHolder.GetComponent<RectTransform>().sizeDelta = new Vector2(itemsToFindHolder.GetComponent<RectTransform>().sizeDelta.x + 95, itemsToFindHolder.GetComponent<RectTransform>().sizeDelta.y);

        clone = Instantiate(itemsToFindPrefab, Vector3.zero, Quaternion.identity);
        clone.name = index.ToString();
        clone.transform.SetParent(itemsToFindHolder);
        // The index was added to chosenItems before this call, so the random sibling position
        // ranges from 0 to Count-1 and shuffles the order of the displayed entries.
        clone.transform.SetSiblingIndex(Random.Range(0, chosenItems.Count));
        clone.transform.localScale = Vector3.one;
        clone.transform.localPosition = Vector3.zero;
        
        //Postavljanje hinta za trazeni StickerItem
        clone.transform.GetChild(0).GetComponent<Image>().sprite = hiddenObjectsHolder.GetChild(index).GetChild(0).GetChild(0).GetComponent<Image>().sprite;
        
        //Ako smo prosledili marker objekat, postavljamo ga na ovaj clone; Ovo se koristi, kada se recipe item nalazi medju chosenItems
        if (markItem != null)
        {
            GameObject markClone = Instantiate(markItem, clone.transform.Find("ItemMarkHolder"));
            markClone.transform.localPosition = Vector3.zero;
            markClone.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
        }
    }

    /// <summary>
    /// Start only uses TimeAttack. Silhouette turns each entry's image black and adds 0.3 alpha to
    /// its background.
    /// </summary>
    void StartGame(string gameMode)
    {
        switch (gameMode)
        {
            case "Silhouette":
                //Postavljanje slikice sa protivnicke strane na crnu boju kako bi stvorili izazov
                for (int i = 0; i < itemsToFindHolder.childCount; i++)
                {
                    Image img = itemsToFindHolder.GetChild(i).GetComponent<Image>();
                    img.color += new Color(0, 0, 0, 0.3f);
                    itemsToFindHolder.GetChild(i).GetChild(0).GetComponent<Image>().color = Color.black;
                }
                break;

            case "TimeAttack":
                timeDisplay.text = timeAttackTimeLimit.ToString();
                StartCoroutine(gameTimer(1, gameMode));
                break;

            default:
                Debug.Log("Game Mode: Normal");
                break;
        }
    }

    /// <summary>
    /// Adds timeStep to currentTime on each tick. While paused it yields one frame at a time
    /// without counting, so pausing freezes the clock. With a limit of 60 and a step of 1, the
    /// display shows 59 after the first counted second, and the round ends on the 60th.
    /// </summary>
    IEnumerator gameTimer(float timeStep, string gameMode)
    {
        yield return new WaitForSeconds(timeStep);
        
        while (true) // ide dok ne umre IEnumerator
        {
            if (GlobalVariables.paused)
            {
                yield return null;
            }
            else
            {
                currentTime += timeStep;

                if (gameMode == "TimeAttack")
                {
                    timeDisplay.text = (timeAttackTimeLimit - currentTime).ToString();

                    if (currentTime >= timeAttackTimeLimit)
                    {
                        Debug.Log("Time is up! Game Over!!!");
                        GlobalVariables.paused = true;

                        if (GlobalVariables.selectedPotionRecipe != null)
                        {
                            GlobalVariables.selectedPotionRecipe.ingredients[(int)MiniGamesEnum.HiddenObject].miniGamePlayed = true;
                        }
                        GlobalVariables.lastMiniGamePlayed = (int)MiniGamesEnum.HiddenObject;

                        Timer.Schedule(this, 2f, () => {
                            GameObject.Find("Canvas").GetComponent<MenuManager>().LoadAdequateScene("06_PotionMaking");
                        });
                        // Leaves the loop, which ends the coroutine; the scene change follows two
                        // seconds later.
                        break;
                    }
                }
                else
                {
                    timeDisplay.text = (currentTime).ToString();
                }

                yield return new WaitForSeconds(timeStep);
            }
        }
    }
    
    public bool CheckClickedItem(int itemIndex)
    {
        Debug.Log("Proveravamo item sa indeksom: " + itemIndex);

        if (chosenItems.Contains(itemIndex))
        {
            Debug.Log("Hit!!!");

            if (SoundManager.Instance != null)
            {
                SoundManager.Instance.Play_SoundFX(AudioName.Hit);
            }

            // Hint always marks chosenItems[0]. Finding that object allows Hint to be used again,
            // while finding any other object leaves hintShown set.
            if (hintShown && itemIndex == chosenItems[0])
            {
                hintShown = false;
            }

            chosenItems.Remove(itemIndex);

            //*******FX******
            hiddenObjectsHolder.GetChild(itemIndex).GetChild(0).GetComponent<Animator>().Play("Hit");
            // The second child of the clone named after this index is switched on as the found
            // mark.
            itemsToFindHolder.Find(itemIndex.ToString()).GetChild(1).gameObject.SetActive(true);
            //*******KRAJ*****

            if (GlobalVariables.selectedPotionRecipe != null)
            {
                GlobalVariables.CompleteTask((int)MiniGamesEnum.HiddenObject, hiddenObjectsHolder.GetChild(itemIndex).GetChild(0).GetChild(0).GetComponent<Image>().sprite);
            }

            //Ako je pogodak bio posletti od itema koji treba da se pogode zavrsava se mini igra
            if (chosenItems.Count == 0)
            {
                // Winning disables both buttons and stops gameTimer and the scroll coroutine. It
                // then pauses input, marks the ingredient as played and loads potion making
                // through Invoke two seconds later.
                hintButton.interactable = false;
                shopButton.interactable = false;

                Debug.Log("Game Over!!! Win!!!");
                StopAllCoroutines();
                GlobalVariables.paused = true;
                
                if (GlobalVariables.selectedPotionRecipe != null)
                {
                    GlobalVariables.selectedPotionRecipe.ingredients[(int)MiniGamesEnum.HiddenObject].miniGamePlayed = true;
                }
                GlobalVariables.lastMiniGamePlayed = (int)MiniGamesEnum.HiddenObject;
                
                Invoke("ShowWinScreen", 2f);
            }

            return true;
        }
        else
        {
            return false;
        }
    }

    void ShowWinScreen()
    {
        GameObject.Find("Canvas").GetComponent<MenuManager>().LoadAdequateScene("06_PotionMaking");
    }
    
    /// <summary>
    /// Does nothing while a hint is showing, when nothing is left to find, or when hints is 0. Each
    /// use costs one hint, which is saved to PlayerPrefs under "Hints" at once so Start restores it
    /// next round. At zero, the second child of the counter's parent is shown.
    /// </summary>
    public void Hint()
    { 
        if (hintShown || chosenItems.Count == 0)
        {
            return;
        }

        if (hints > 0)
        {
            hintShown = true;

            //Pokazuje se strelica iznad stickerItema kojem tkz 'trebamo' dati hint
            hiddenObjectsHolder.GetChild(chosenItems[0]).GetChild(0).GetComponent<Animator>().Play("Hint");
            hints--;
            hintsLeft.sprite = hintsLeftSprites[hints];
            if (hints == 0)
            {
                hintsLeft.transform.parent.GetChild(1).gameObject.SetActive(true);
            }
            else
            {
                hintsLeft.transform.parent.GetChild(1).gameObject.SetActive(false);
            }
            //cuvamo informaciju o trenutnom broju hinteva
            PlayerPrefs.SetInt("Hints", hints);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Switching the marker off before switching it on re-enables it at the new spot on every miss,
    /// even when it is already visible.
    /// </summary>
    void MissAnimation(Vector2 position)
    {
        //Animiramo X koji oznacava da je rucno pogresno kliknuto
        missX.gameObject.SetActive(false);
        missX.position = position;
        missX.gameObject.SetActive(true);
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.Play_SoundFX(AudioName.Miss);
        }
    }
}
