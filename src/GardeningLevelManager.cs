/*
 * Controls the gardening mini-game on top of LevelManagerBase. Awake replaces the inherited event
 * listeners, and Start fills a strip with one 80x80 image per gardening task of the selected
 * recipe. LevelDone marks the gardening ingredient as played and shows a Next button four seconds
 * later. ShowHintButton shows the hint button only until HintButtonClick has opened the
 * instructions once, and HideHintButton hides it from its fourth call on.
 */
using UnityEngine;
using UnityEngine.UI;

public class GardeningLevelManager : LevelManagerBase {

    public GameObject recipeItemMarkPrefab;
    public Transform contentHolder;

    [Header("Hint button")]
    public float hintButtonShowTimer;
    public GameObject hintButtonHolder;

    public GameObject buttonNext;

    private bool hintShown;
    private int seedCounter;

    void Awake()
    {
        // Clearing first leaves exactly one listener on each event, whatever was subscribed
        // before.
        OnActionDone.RemoveAllListeners();
        OnActionDone.AddListener(PhaseOneActions);

        OnLevelDone.RemoveAllListeners();
        OnLevelDone.AddListener(LevelDone);

        buttonNext.SetActive(false);
    }

    void Start()
    {
        if (GlobalVariables.selectedPotionRecipe != null)
        {
            for (int i = 0; i < GlobalVariables.selectedPotionRecipe.ingredients[(int)MiniGamesEnum.Gardening].miniGameTasks.Count; i++)
            {
                // Widens the content by 90 per task to fit one 80-wide image plus 10 extra. For
                // example, three tasks add 270 to the width.
                contentHolder.GetComponent<RectTransform>().sizeDelta = new Vector2(contentHolder.GetComponent<RectTransform>().sizeDelta.x + 90, contentHolder.GetComponent<RectTransform>().sizeDelta.y);
                GameObject g = new GameObject("ItemToPlant_" + i.ToString());
                g.AddComponent<RectTransform>();
                g.AddComponent<CanvasRenderer>();
                g.AddComponent<Image>();
                g.transform.SetParent(contentHolder);
                g.transform.localPosition = Vector3.zero;
                g.transform.localScale = Vector3.one;
                g.GetComponent<RectTransform>().sizeDelta = new Vector2(80, 80);
                // taskItem is cast to Sprite, so the recipe's gardening task items must be
                // sprites.
                g.GetComponent<Image>().sprite = (Sprite)GlobalVariables.selectedPotionRecipe.ingredients[(int)MiniGamesEnum.Gardening].miniGameTasks[i].taskItem;
            }
        }

        //Sakrivamo dugme hint na pocetku
        hintButtonHolder.SetActive(false);
    }

    /// <summary>
    /// Both messages are logged for every action index; no action gets its own handling here.
    /// </summary>
    public void PhaseOneActions(int compleatedAction)
    {
        Debug.Log("PhaseOneActions " + compleatedAction);
        Debug.Log("Action not handeled: " + compleatedAction);
    }

    public void LevelDone()
    {
        if (GlobalVariables.selectedPotionRecipe != null)
        {
            GlobalVariables.selectedPotionRecipe.ingredients[(int)MiniGamesEnum.Gardening].miniGamePlayed = true;
        }
        GlobalVariables.lastMiniGamePlayed = (int)MiniGamesEnum.Gardening;
        Debug.Log("Gardening is done");
        // The click handler is attached when the level ends. The button only becomes visible four
        // seconds later through Timer.Schedule.
        buttonNext.GetComponent<Button>().onClick.AddListener( () =>
            {
                if (SoundManager.Instance != null)
                {
                    SoundManager.Instance.Play_SoundFX(AudioName.ButtonClick);
                }
                GameObject.Find("Canvas").GetComponent<MenuManager>().LoadAdequateScene("06_PotionMaking");
            }
        );
        Timer.Schedule(this, 4f, () => buttonNext.SetActive(true));
    }

    // Prikaz uputstva za igrice
    public void HintButtonClick()
    {
        GameObject.Find("Canvas").GetComponent<MenuManager>().ShowPopUpMenu(GameObject.Find("Canvas/PopUps/PopUpScroll"));
        hintShown = true;
        hintButtonHolder.SetActive(false);
    }

    //******Prikazivanje dugmeta Hint u zavisnosti od stanja******

    public void ShowHintButton()
    {
        if (!hintShown)
        {//Cim je pokazan uputstvo sve vreme dugme za uputstvo vise nece biti pokazivano
            hintButtonHolder.SetActive(true);
        }
    }
    public void HideHintButton()
    {
        // Counts calls, not distinct seeds. Calls one to three leave the button as it is, and the
        // fourth and every later call hide it.
        seedCounter++;
        if (seedCounter >= 4)
        {
            hintButtonHolder.SetActive(false);
        }
    }
}
