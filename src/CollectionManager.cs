/*
 * Builds the scrollable card collection. Start loads creature recipes, then unlocked monster
 * recipes, from Resources. It adds one card per recipe, plus a golden copy where that is unlocked,
 * and records each card's child index against the recipe's asset name. It then focuses the last
 * card of the most recently unlocked creature and initializes the snap scroller. Focus events from
 * the scroller show or hide the play button, and SelectCurrentCreature passes the focused card's
 * recipe name to MenuManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class CollectionManager : MonoBehaviour
{
    [Header("References")] 
    public Transform contentHolder;
    public GameObject scrollObjectPrefab;
    public GameObject cardPrefab;
    public Button backButton;
    public GameObject playButton;

    [Header("Sprites and colors")]
    public Sprite creatureBG;
    public Sprite goldenCardFrame;
    public Color goldenTextColor;

    private PotionRecipe[] creatureSOs;
    private GameObject scrollObject;
    private GameObject card;
    private GameObject creature;
    private bool playButtonAllowed;
    /// <summary>
    /// The key is the card's child index under contentHolder and the value is the recipe asset
    /// name; a golden card gets its own key with the same name.
    /// </summary>
    private Dictionary<int, string> creaturesMap = new Dictionary<int, string>();
    /// <summary>
    /// Child index of the first monster card; lower indices are creature cards.
    /// </summary>
    private int monstersStartIndex;

    void Awake()
    {
        backButton.onClick.AddListener( () => { GameObject.Find("Canvas").GetComponent<MenuManager>().LoadAdequateScene(GlobalVariables.previousScene); });
        // The previous scene decides the play button. From the home screen it is hidden and never
        // allowed. From spell selection it is shown. From potion making it is hidden but allowed,
        // so focus changes can show it. Any other scene leaves the button as it is in the scene,
        // with playButtonAllowed false.
        switch (GlobalVariables.previousScene)
        {
            case "02_HomeScreen":
                playButton.SetActive(false);
                playButtonAllowed = false;
                break;
            case "05_SpellSelection":
                playButton.SetActive(true);
                playButtonAllowed = true;
                break;
            case "06_PotionMaking":
                playButton.SetActive(false);
                playButtonAllowed = true;
                break;
        }

        GetComponentInChildren<ScrollRectSnapController>().characterInFocus.AddListener(this.OnCreatureFocusChanged);
    }

    IEnumerator Start()
    {
        // Every creature gets a card, locked or not; locked ones keep the prefab's default look.
        creatureSOs = Resources.LoadAll("PotionRecipes/Creatures", typeof(PotionRecipe)).Cast<PotionRecipe>().ToArray();
        foreach (var creatureSO in creatureSOs)
        {
            InstantiateCard(creatureSO, new Vector3(0.7f, 0.7f, 0.7f));
        }

        yield return new WaitForEndOfFrame();

        // These fields are cleared before UnloadUnusedAssets so that they no longer hold the
        // loaded recipes and prefabs between the two batches.
        creatureSOs = null;
        scrollObject = null;
        card = null;
        creature = null;
        Resources.UnloadUnusedAssets();
        yield return new WaitForEndOfFrame();

        creatureSOs = Resources.LoadAll("PotionRecipes/Monsters", typeof(PotionRecipe)).Cast<PotionRecipe>().ToArray();
        // This is read before any monster card is added, so it equals the number of creature
        // cards, golden copies included.
        monstersStartIndex = contentHolder.childCount;
        foreach (var creatureSO in creatureSOs)
        {
            // Unlike creatures, locked monsters get no card at all.
            if (creatureSO.Unlocked)
            {
                InstantiateCard(creatureSO, new Vector3(0.5f, 0.5f, 0.5f));
            }
        }

        yield return new WaitForEndOfFrame();

        creatureSOs = null;
        scrollObject = null;
        card = null;
        creature = null;
        Resources.UnloadUnusedAssets();
        yield return new WaitForEndOfFrame();

        if (!string.IsNullOrEmpty( GlobalVariables.lastCreatureUnlocked) )
        {
            List<int> keysList = new List<int>();
            // Collects every index whose recipe name matches the last unlocked creature; the last
            // key collected becomes the focused card.
            foreach (var creatureKeyPair in creaturesMap)
            {
                if (creatureKeyPair.Value == GlobalVariables.lastCreatureUnlocked)
                    keysList.Add(creatureKeyPair.Key);
            }
            
            contentHolder.GetComponentInParent<ScrollRectSnapController>().currentCharacter = keysList[keysList.Count - 1];
            Debug.Log("Setovali smo trenutnog karaktera na: " + keysList[keysList.Count - 1]);
        }
            

        yield return new WaitForEndOfFrame();

        // Initialize runs one frame after currentCharacter is set, once all cards exist.
        contentHolder.GetComponentInParent<ScrollRectSnapController>().Initialize();
    }

    private void InstantiateCard(PotionRecipe creatureSO, Vector3 scale)
    {
        // Each card sits in its own scroll object with a CardFlipHelper, so it flips as it moves
        // near x = 0.
        scrollObject = Instantiate(scrollObjectPrefab, contentHolder);
        scrollObject.AddComponent<CardFlipHelper>();
        card = Instantiate(cardPrefab, scrollObject.transform);
        card.transform.Find("AnimationHolder/CardFrontHolder/Name").GetComponent<Text>().text = creatureSO.creatureName;
        // childCount - 1 is the index of the scroll object just created; for example, the third
        // card gets key 2.
        creaturesMap.Add(contentHolder.childCount - 1, creatureSO.name);

        if (creatureSO.Unlocked)
        {
            card.transform.Find("AnimationHolder/CardFrontHolder/Description").GetComponent<Text>().text = creatureSO.creatureDescription;
            card.transform.Find("AnimationHolder/CardFrontHolder/PortraitBG").GetComponent<Image>().sprite = creatureBG;
            card.transform.Find("AnimationHolder/CardFrontHolder/PortraitBG").GetComponent<Image>().color = Color.white;
            card.transform.Find("AnimationHolder/CardFrontHolder/PortraitBG").GetChild(0).gameObject.SetActive(false);
            creature = Instantiate((GameObject)creatureSO.creaturePrefab, card.transform.Find("AnimationHolder/CardFrontHolder/PrefabHolder"));
            creature.transform.localScale = scale;
            // The regular card's creature is frozen with its Animator disabled, while the golden
            // copy below keeps its Animator enabled.
            creature.GetComponentInChildren<Animator>().enabled = false;

            if (creatureSO.UnlockedGolden)
            {
                scrollObject = Instantiate(scrollObjectPrefab, contentHolder);
                scrollObject.AddComponent<CardFlipHelper>();
                card = Instantiate(cardPrefab, scrollObject.transform);
                card.transform.Find("AnimationHolder/CardFrontHolder/CardFrame").GetComponent<Image>().sprite = goldenCardFrame;
                card.transform.Find("AnimationHolder/CardFrontHolder/Name").GetComponent<Text>().text = creatureSO.creatureName;
                card.transform.Find("AnimationHolder/CardFrontHolder/Name").GetComponent<Text>().color = goldenTextColor;
                card.transform.Find("AnimationHolder/CardFrontHolder/Description").GetComponent<Text>().color = goldenTextColor;
                card.transform.Find("AnimationHolder/CardFrontHolder/Description").GetComponent<Text>().text = creatureSO.creatureDescription;
                card.transform.Find("AnimationHolder/CardFrontHolder/PortraitBG").GetComponent<Image>().sprite = creatureBG;
                card.transform.Find("AnimationHolder/CardFrontHolder/PortraitBG").GetComponent<Image>().color = Color.white;
                card.transform.Find("AnimationHolder/CardFrontHolder/PortraitBG").GetChild(0).gameObject.SetActive(false);
                creature = Instantiate((GameObject)creatureSO.creaturePrefab, card.transform.Find("AnimationHolder/CardFrontHolder/PrefabHolder"));
                creature.transform.localScale = scale;
                creature.GetComponentInChildren<Animator>().enabled = true;
                creaturesMap.Add(contentHolder.childCount - 1, creatureSO.name);
            }
        }


    }

    public void SelectCurrentCreature()
    {
        // currentCharacter must be a key in creaturesMap, that is, the index of an existing card.
        GameObject.Find("Canvas").GetComponent<MenuManager>().SelectPotionRecipe(creaturesMap[GetComponentInChildren<ScrollRectSnapController>().currentCharacter]);
    }

    public void HidePlayButton()
    {
        playButton.SetActive(false);
    }

    private void OnCreatureFocusChanged(int index)
    {
        // Creature cards show the play button only if the previous scene allowed it; monster cards
        // always hide it.
        if (index < monstersStartIndex)
        {
            if (playButtonAllowed)
                playButton.SetActive(true);
        }
        else
            playButton.SetActive(false);
    }
}
