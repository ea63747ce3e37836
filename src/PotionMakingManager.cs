/*
 * Runs the potion-making scene that mini-games return to. An empty lastCreatureUnlocked selects
 * the normal mode: it disables buttons for mini-games already played, spawns the selected
 * character, takes over the base class's events and starts Initialize. Once every game is played,
 * Initialize spawns the collected items, switches the menu to them and makes them the only phase.
 * Each item dropped on the target plays a pour animation, after which the next item is shown and
 * the target is reset. At level end, CLevelDone shows a creature for a fully completed recipe or a
 * random monster otherwise, saves it and shows the finish pop-up. A non-empty lastCreatureUnlocked
 * instead rebuilds that result screen directly.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Events;

public class PotionMakingManager : LevelManagerBase {
    [Header("Character and transformation")]
    public Animator gameplayAnimator;
    public Transform characterHolder;
    public Transform creaturesHolder;
    public Transform monstersHolder;
    [Header("Collected items")]
    public Transform miniGamesButtonsHolder;
    public Transform collectedItemsHolder;
    public GameObject collectedItemPrefab;
    public Collider2D itemsTarget;
    public Transform topLimit;
    public Sprite[] potionSprites;
    /// <summary>
    /// Spawned once for the gardening ingredient in place of its task items.
    /// </summary>
    public Object herbsSprite;

    /// <summary>
    /// Set only on the normal path. CLevelDone uses it for the wand animation.
    /// </summary>
    GameObject character;

    void Awake() {
        // SaveCreatureForCollection sets this name, so a non-empty value means a result was
        // already produced.
        if (string.IsNullOrEmpty(GlobalVariables.lastCreatureUnlocked)) {
            Debug.Log("Magic Potion: Standardno");
            if (GlobalVariables.selectedPotionRecipe != null && GlobalVariables.lastMiniGamePlayed >= 0) {
                // Button i belongs to ingredient i, so the holder must not have more children than
                // the recipe has ingredients.
                for (int i = 0; i < miniGamesButtonsHolder.childCount; i++) {
                    if (GlobalVariables.selectedPotionRecipe.ingredients[i].miniGamePlayed) {
                        miniGamesButtonsHolder.GetChild(i).GetComponent<Button>().enabled = false;
                        // do not stop animating if last game played (switching to collected items)
                        if (GlobalVariables.lastMiniGamePlayed != i) {
                            miniGamesButtonsHolder.GetChild(i).GetComponentInChildren<Animator>().Play("MiniGameButton_Played");
                        }
                    }
                }
            }
            // The prefab is loaded from Resources at "Characters/" plus the selected character's
            // name and parented under characterHolder.
            character = (GameObject)Instantiate(Resources.Load("Characters/" + GlobalVariables.selectedCharacter), characterHolder);
            character.transform.localPosition = Vector3.zero;
            character.transform.localScale = Vector3.one;
            character.GetComponentInChildren<Animator>().Play("CharacterIdle");
    
            OnActionDone.RemoveAllListeners();
            OnActionDone.AddListener(PhaseOneActions);
                                
            OnLevelDone.RemoveAllListeners();
            OnLevelDone.AddListener(LevelDone);

            // Runs as a coroutine so each collected item is spawned on its own frame.
            StartCoroutine(Initialize());
        }
        else {
            Debug.Log("Magic Potion: Back from my collection");
            BackFromMyCollection();
        }
    }

    IEnumerator Initialize() {
        if (GlobalVariables.selectedPotionRecipe != null) {
            if (GlobalVariables.AllGamesPlayed()) {
                for (int i = 0; i < GlobalVariables.selectedPotionRecipe.ingredients.Count; i++) {
                    // Gardening tasks are skipped here. The single herbsSprite item below stands
                    // for that ingredient whatever its tasks' completed flags are.
                    if (i != (int)MiniGamesEnum.Gardening) {
                        for (int j = 0; j < GlobalVariables.selectedPotionRecipe.ingredients[i].miniGameTasks.Count; j++) {
                            if (GlobalVariables.selectedPotionRecipe.ingredients[i].miniGameTasks[j].completed) {
                                InstantiateCollectedItem(GlobalVariables.selectedPotionRecipe.ingredients[i].miniGameTasks[j].taskItem,
                                                                (MiniGamesEnum)i);
                                yield return null;
                            }
                        }
                    }
                }
                // masti za zelišća je 100%, pa ih instanciraj ručno
                InstantiateCollectedItem(herbsSprite, MiniGamesEnum.Gardening);
                yield return null;
            }
        }
        // After 0.7 s, the button of the last game played (0 or more) gets its highlight
        // animation.
        if (GlobalVariables.lastMiniGamePlayed >= 0) {
            yield return new WaitForSeconds(0.7f);
            miniGamesButtonsHolder.GetChild(GlobalVariables.lastMiniGamePlayed).GetComponentInChildren<Animator>().Play("MiniGameButton_LastPlayed");
        }
        
        if (GlobalVariables.AllGamesPlayed()) {
            yield return new WaitForSeconds(0.7f);
            // The only phase is built from every child of collectedItemsHolder in order. For
            // example, two completed tasks plus herbs give a phase of three items.
            miniGamesButtonsHolder.GetComponentInParent<Animator>().Play("SwitchToCollectedItems");
            Phase firstPhase = new Phase();
            firstPhase.itemsInPhase = new GameObject[collectedItemsHolder.childCount];
            for (int i = 0; i < collectedItemsHolder.childCount; i++) {
                firstPhase.itemsInPhase[i] = collectedItemsHolder.GetChild(i).gameObject;
            }
            levelConfig = new Phase[1];
            levelConfig[0] = firstPhase;
        }
    }

    /// <summary>
    /// Creates one draggable item aimed at itemsTarget and limited by topLimit. The item
    /// deactivates itself when done and is tagged with its mini-game type.
    /// </summary>
    void InstantiateCollectedItem(Object itemImage, MiniGamesEnum type) {
        GameObject go = Instantiate(collectedItemPrefab, collectedItemsHolder);
        go.GetComponent<Image>().sprite = (Sprite)itemImage;
        go.GetComponent<Image>().preserveAspect = true;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        ItemDrag itemDrag = go.GetComponent<ItemDrag>();
        itemDrag.targets.Add(itemsTarget);
        itemDrag.topLimitTransform = topLimit;
        itemDrag.OnItemDone.AddListener(
            () => {
                itemDrag.gameObject.SetActive(false);
            }
        );
        Debug.Log("Instanciran item tipa: " + type);
        go.GetComponent<ItemType>().type = type;
        // Only the first item spawned stays active. Later ones start hidden until PhaseOneActions
        // shows one after each pour.
        if (go.transform.parent.childCount > 1) {
            go.SetActive(false);
        }
    }

    public void PhaseOneActions(int compleatedAction) {
        Debug.Log("PhaseOneActions " + compleatedAction);
        Debug.Log("Action not handeled: " + compleatedAction);
        float animLength = 0;
        // The animation is chosen by the static ItemType.currentItemType, not by the action index.
        // animLength, in seconds, delays the next item.
        switch (ItemType.currentItemType) {
            case MiniGamesEnum.HiddenObject:
                itemsTarget.transform.Find("PotionBottle").GetComponentInChildren<Animator>().Play("PotionBottlePour");
                animLength = 4;
                break;
            case MiniGamesEnum.Gardening:
                itemsTarget.transform.Find("HerbSack").GetComponentInChildren<Animator>().Play("HerbSackPour");
                animLength = 4;
                break;
            case MiniGamesEnum.Unblock:
            // Unblock and MemoryGame share the 2.6-second drop animation. Unknown types leave
            // animLength at 0.
            case MiniGamesEnum.MemoryGame:
                itemsTarget.transform.Find("DropItem").GetComponentInChildren<Animator>().Play("DropItem");
                animLength = 2.6f;
                break;
            default:
                Debug.Log("Item type not handeled: " + ItemType.currentItemType);
                break;
        }
        // call itemTarget TargetReset after animation is finished,
        // also take next item in collcted items and activate it
        if (collectedItemsHolder.childCount > 0) {
            Timer.Schedule(this, animLength, () => {
                collectedItemsHolder.GetChild(0).gameObject.SetActive(true);
                itemsTarget.GetComponent<TargetConditionBase>().TargetReset();
            });
        }
    }

    public void LevelDone() {
        Debug.Log("PotionMaking is done");

        // StopCoroutine by name before starting means a repeated LevelDone restarts the sequence
        // instead of running two copies.
        StopCoroutine("CLevelDone");
        StartCoroutine("CLevelDone");
    }

    IEnumerator CLevelDone() {        
        SingletonMonoBehaviour<AndroidInterface>.Instance.GameFinish();
        GameObject.Find("Canvas/MenuButtonsHolder").gameObject.SetActive(false);
        miniGamesButtonsHolder.GetComponentInParent<Animator>().Play("HideBothMenus");

        PopUpGameFinished popUpGameFinished = GameObject.Find("Canvas/PopUps/PopUpGameFinished").GetComponent<PopUpGameFinished>();
        // Timeline: 4 s, then the wand animation and the transformation, then 3 s more before the
        // pop-up.
        yield return new WaitForSeconds(4);
        character.GetComponentInChildren<Animator>().Play("CharacterShakeWand");
        if (GlobalVariables.AllTasksCompleted()) {
            popUpGameFinished.Initialize("Congratulations!");
            if (GlobalVariables.selectedPotionRecipe != null) {
                // show creature for potion
                GameObject creature = Instantiate((GameObject)GlobalVariables.selectedPotionRecipe.creaturePrefab, creaturesHolder);
                creature.transform.localPosition = Vector3.zero;
                creature.transform.localScale = Vector3.one;
                // The prefab name replaces Unity's "(Clone)" suffix because this name is saved and
                // later used for lookups in BackFromMyCollection.
                creature.name = GlobalVariables.selectedPotionRecipe.creaturePrefab.name;
                gameplayAnimator.Play("Transformation_Creature");
                SaveCreatureForCollection(creature.name);
            }
        } else {
            popUpGameFinished.Initialize("Oops!");
            // Integer Random.Range excludes its maximum, so this loads one of Monster_0 to
            // Monster_3.
            PotionRecipe randomMonster = Resources.Load("PotionRecipes/Monsters/Monster_" + Random.Range(0, 4)) as PotionRecipe;
            GameObject monster = Instantiate((GameObject)randomMonster.creaturePrefab, monstersHolder);
            monster.transform.localPosition = Vector3.zero;
            monster.transform.localScale = Vector3.one;
            monster.name = randomMonster.creaturePrefab.name;
            gameplayAnimator.Play("Transformation_Monster");
            SaveCreatureForCollection(monster.name);
            // show random monster
        }
        yield return new WaitForSeconds(3);
        GameObject.Find("Canvas").GetComponent<MenuManager>().ShowPopUpMenu(popUpGameFinished.gameObject);
    }

    /// <summary>
    /// Rebuilds the final state without animation: menus hidden, animator disabled and objects
    /// toggled by hand. The pop-up and sound follow after 0.5 s.
    /// </summary>
    void BackFromMyCollection() {
        GameObject.Find("Canvas/MenuButtonsHolder").gameObject.SetActive(false);
        miniGamesButtonsHolder.parent.gameObject.SetActive(false);
        PopUpGameFinished popUpGameFinished = GameObject.Find("Canvas/PopUps/PopUpGameFinished").GetComponent<PopUpGameFinished>();

        // A saved name containing "Creature" takes the creature branch, which still needs
        // selectedPotionRecipe to be set.
        if (GlobalVariables.lastCreatureUnlocked.Contains("Creature")) {
            Timer.Schedule(this, 0.5f, () => {
                popUpGameFinished.Initialize("Congratulations!");
                GameObject.Find("Canvas").GetComponent<MenuManager>().ShowPopUpMenu(popUpGameFinished.gameObject);
                if (SoundManager.Instance != null) {
                    SoundManager.Instance.Play_SoundFX(AudioName.WinScreen);
                }
            });

            GameObject creature = Instantiate((GameObject)GlobalVariables.selectedPotionRecipe.creaturePrefab, creaturesHolder);
            creature.transform.localPosition = Vector3.zero;
            creature.transform.localScale = Vector3.one;
            creature.name = GlobalVariables.selectedPotionRecipe.creaturePrefab.name;
            // With the animator off, the end of the transformation is set by hand: character and
            // cauldron hidden, creatures shown.
            gameplayAnimator.enabled = false;
            gameplayAnimator.transform.Find("CharacterHolder").gameObject.SetActive(false);
            gameplayAnimator.transform.Find("Creatures").gameObject.SetActive(true);
            gameplayAnimator.transform.Find("Cauldron").gameObject.SetActive(false);
        }
        else {
            string monsterName = GlobalVariables.lastCreatureUnlocked;
            // A trailing 'G' is removed before the name is used as a resource path, so "NameG"
            // loads "Name". The monster's prefab name must match its recipe asset's name.
            if (monsterName[monsterName.Length - 1] == 'G') {
                monsterName = monsterName.Remove(monsterName.Length - 1);
            }
            Timer.Schedule(this, 0.5f, () => {
                popUpGameFinished.Initialize("Oops!");
                GameObject.Find("Canvas").GetComponent<MenuManager>().ShowPopUpMenu(popUpGameFinished.gameObject);
                if (SoundManager.Instance != null) {
                    SoundManager.Instance.Play_SoundFX(AudioName.LoseScreen);
                }
            });
            
            PotionRecipe monster = Resources.Load("PotionRecipes/Monsters/" + monsterName) as PotionRecipe;
            GameObject go = Instantiate((GameObject)monster.creaturePrefab, monstersHolder);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.name = monster.creaturePrefab.name;
            gameplayAnimator.enabled = false;
            gameplayAnimator.transform.Find("CharacterHolder").gameObject.SetActive(false);
            gameplayAnimator.transform.Find("Monsters").gameObject.SetActive(true);
            gameplayAnimator.transform.Find("Cauldron").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Replaces the pouring bottle's sprite. The index must be within potionSprites.
    /// </summary>
    public void SetPotionSprite(int index) {
        itemsTarget.transform.Find("PotionBottle/AnimationHolder/PotionBottle").GetComponent<Image>().sprite = potionSprites[index];
    }

    /// <summary>
    /// The collection is stored in PlayerPrefs under "Collection" as names separated by '#'. A name
    /// saved again gets a "G" suffix. From "A#B", saving B gives "A#BG", saving B again keeps
    /// "A#BG", and saving C gives "A#B#C".
    /// </summary>
    void SaveCreatureForCollection(string creatureName) {
        GlobalVariables.lastCreatureUnlocked = creatureName;
        string collectionSave = PlayerPrefs.GetString("Collection", "");
        if (string.IsNullOrEmpty(collectionSave)) {
            PlayerPrefs.SetString("Collection", creatureName);
            PlayerPrefs.Save();
        }
        else {
            bool found = false;
            string[] creatures = collectionSave.Split('#');
            // The string is rebuilt from the split parts, with '#' only between entries.
            collectionSave = "";
            for (int i = 0; i < creatures.Length; i++) {
                if (i > 0) {
                    collectionSave += "#";
                }
                // Only this creature's own entry, plain or already golden, is marked.
                if (creatures[i] == creatureName || creatures[i] == creatureName + "G") {
                    creatures[i] = creatureName + "G";
                    found = true;
                }
                collectionSave += creatures[i];
            }
            if (!found) {
                // creature not found in saved collection, add it
                collectionSave += "#" + creatureName;

            }
            PlayerPrefs.SetString("Collection", collectionSave);
            PlayerPrefs.Save();
        }
        Debug.Log("LastCreatureUnlocked: " + GlobalVariables.lastCreatureUnlocked);

    }
}
