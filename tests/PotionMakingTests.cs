/*
 * Checks the potion-making scene, where the items from the mini-games are dragged into the
 * cauldron. Open sets the global state and recipe, marks every ingredient as played, registers the
 * monster recipes and the Witch character as resources, builds the scene and runs 1.6 s. The first
 * test pours every item with all tasks done and gets the creature; the second leaves one task
 * open, gets a monster, and follows the collection string in PlayerPrefs. The fields persist
 * across Open calls, so a second Open in the same test reuses the recipe.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PotionMakingTests : EngineTest
{
    PotionMakingManager pm;
    Transform cauldron;
    GameObject popUp;
    PotionRecipe recipe;

    // The scene as it holds the cauldron, the mini-games' buttons and the result pop-up.
    void Open(bool allDone)
    {
        // The ?? keeps the recipe from the first Open, so the second call replays the same potion.
        GlobalVariables.selectedPotionRecipe = recipe = recipe ?? Recipe("CreatureA");
        GlobalVariables.selectedCharacter = "Witch";
        // Mini-game 1 is the last one played, so its button plays the LastPlayed animation.
        GlobalVariables.lastMiniGamePlayed = 1;
        GlobalVariables.lastCreatureUnlocked = "";
        for (int i = 0; i < 4; i++)
        {
            recipe.ingredients[i].miniGamePlayed = true;
            // With allDone false only ingredient 0's task stays open, and the strip then holds
            // three items instead of four.
            recipe.ingredients[i].miniGameTasks[0].completed = allDone || i != 0;
            // Monster_0 to Monster_3 are registered for the monster outcome, whose name the second
            // test checks only for its prefix.
            EngineHost.Resource("PotionRecipes/Monsters/Monster_" + i, Recipe("Monster_" + i));
        }
        GameObject witch = Prefab("Witch");
        Make(witch, "Body", typeof(Animator));
        EngineHost.Resource("Characters/Witch", witch);
        EngineHost.OpenScene("06_PotionMaking", () =>
        {
            Make("AndroidInterface", typeof(AndroidInterface));
            Make("Canvas/MenuButtonsHolder");
            Make("Canvas/MiniGames", typeof(Animator));
            popUp = Make("Canvas/PopUps/PopUpGameFinished", typeof(RectTransform), typeof(PopUpGameFinished), typeof(Menu), typeof(Animator));
            Make(popUp, "AnimationHolder/Body/HeaderHolder/TextHeader", typeof(Text));
            popUp.GetComponent<PopUpGameFinished>().contentHolder = Make(popUp, "Content").transform;
            cauldron = Make("Cauldron", typeof(BoxCollider2D), typeof(TargetConditionBase)).transform;
            // The cauldron sits at y 5 and the top limit at 5.2, so a drop at y 9 is held in the
            // cauldron.
            cauldron.position = new Vector3(0, 5, 0);
            foreach (string s in new[] { "PotionBottle", "HerbSack", "DropItem" })
            {
                Make(cauldron.gameObject, s, typeof(Animator));
            }
            pm = Make<PotionMakingManager>("Manager");
            for (int i = 0; i < 4; i++)
            {
                Make(popUp, "Content/" + i + "/0", typeof(Image));
                Make("Canvas/MiniGames/Buttons/B" + i, typeof(Button), typeof(Animator));
            }
            pm.miniGamesButtonsHolder = Make("Canvas/MiniGames/Buttons").transform;
            pm.collectedItemsHolder = Make("Canvas/Items").transform;
            pm.collectedItemPrefab = Prefab("Item", typeof(Image), typeof(ItemDrag), typeof(ItemType));
            pm.itemsTarget = cauldron.GetComponent<Collider2D>();
            pm.topLimit = Make("Top").transform;
            pm.topLimit.position = new Vector3(0, 5.2f, 0);
            pm.herbsSprite = EngineHost.Sprite("Herbs");
            pm.gameplayAnimator = Make<Animator>("Gameplay");
            pm.characterHolder = Make("Gameplay/CharacterHolder").transform;
            pm.creaturesHolder = Make("Gameplay/Creatures").transform;
            pm.monstersHolder = Make("Gameplay/Monsters").transform;
            // The cauldron's done event is what moves the manager from one pour to the next.
            cauldron.GetComponent<TargetConditionBase>().event_TargetDone.AddListener(pm.ActionDoneInPhase);
            Canvas();
        });
        EngineHost.Run(1.6f);
    }

    // Drags each shown item into the cauldron and waits for its pour; the result pop-up opens 7 s after the last.
    void DropAll()
    {
        // Child 0 is dragged each time because a poured item leaves the holder; n only counts the
        // starting items.
        for (int n = pm.collectedItemsHolder.childCount; n > 0; n--)
        {
            EngineHost.Drag(pm.collectedItemsHolder.GetChild(0).gameObject, Vector2.zero, new Vector2(0, 9), 5);
            EngineHost.Run(4);
        }
        // 4 s per item plus these 3 s gives the 7 s after the last drop.
        EngineHost.Run(3);
    }

    string Header()
    {
        return popUp.transform.Find("AnimationHolder/Body/HeaderHolder/TextHeader").GetComponent<Text>().text;
    }

    [Fact]
    public void EachItemPouredInTurnMakesTheCreatureAndOpensTheResult()
    {
        Open(true);
        Transform items = pm.collectedItemsHolder, buttons = pm.miniGamesButtonsHolder;
        for (int i = 0; i < 4; i++)
        {
            Assert.False(buttons.GetChild(i).GetComponent<Button>().enabled);
            Assert.True(Playing(buttons.GetChild(i).GetComponent<Animator>(), i == 1 ? "MiniGameButton_LastPlayed" : "MiniGameButton_Played"));
        }
        // With all tasks done the order is the task items of ingredients 0, 2 and 3, then the
        // herbs sprite.
        Object[] sprites = { recipe.ingredients[0].miniGameTasks[0].taskItem, recipe.ingredients[2].miniGameTasks[0].taskItem, recipe.ingredients[3].miniGameTasks[0].taskItem, pm.herbsSprite };
        string[] pours = { "PotionBottle/PotionBottlePour", "DropItem/DropItem", "DropItem/DropItem", "HerbSack/HerbSackPour" };
        // These are the delays before the next item shows, 4 s after the bottle and 2.6 s after a
        // dropped item; each is checked 0.1 s early.
        float[] waits = { 4, 2.6f, 2.6f };
        Assert.Equal(4, items.childCount);
        for (int k = 0; k < 4; k++)
        {
            GameObject item = items.GetChild(0).gameObject;
            // Only the first item is active, and the next stays hidden until the current pour
            // ends.
            Assert.True(item.activeSelf && (items.childCount == 1 || !items.GetChild(1).gameObject.activeSelf));
            Assert.Equal(sprites[k], item.GetComponent<Image>().sprite);
            // Dropped short of the cauldron, it goes back; the top limit holds it in the cauldron.
            EngineHost.Drag(item, Vector2.zero, new Vector2(3, 9), 5);
            Assert.Equal(items, item.transform.parent);
            Assert.Equal(Vector3.zero, item.transform.localPosition);
            EngineHost.Drag(item, Vector2.zero, new Vector2(0, 9), 5);
            Assert.False(item.activeSelf);
            Assert.Equal(3 - k, items.childCount);
            string[] pour = pours[k].Split('/');
            Assert.True(Playing(cauldron.Find(pour[0]).GetComponent<Animator>(), pour[1]));
            if (k < 3)
            {
                EngineHost.Run(waits[k] - 0.1f);
                Assert.False(items.GetChild(0).gameObject.activeSelf);
                EngineHost.Run(0.1f);
            }
        }
        Assert.Contains("GameFinish", EngineHost.ActivityCalls);
        Animator character = pm.characterHolder.GetComponentInChildren<Animator>();
        // After the last pour the character turns from idle to shaking its wand between 3.9 s and
        // 4 s, and the creature named after the recipe is saved.
        EngineHost.Run(3.9f);
        Assert.True(Playing(character, "CharacterIdle"));
        EngineHost.Run(0.1f);
        Assert.True(Playing(character, "CharacterShakeWand"));
        Assert.Equal("CreatureA", pm.creaturesHolder.GetChild(0).name);
        Assert.Equal("CreatureA", PlayerPrefs.GetString("Collection"));
        Assert.False(popUp.GetComponent<Menu>().IsOpen);
        EngineHost.Run(3);
        Assert.True(popUp.GetComponent<Menu>().IsOpen);
        Assert.Equal("Congratulations!", Header());
    }

    [Fact]
    public void ATaskLeftMakesAMonsterAndASecondCreatureIsSavedGolden()
    {
        // The collection is a '#'-separated list of names in PlayerPrefs.
        PlayerPrefs.SetString("Collection", "CreatureAB#CreatureA");
        Open(false);
        Assert.Equal(3, pm.collectedItemsHolder.childCount);
        DropAll();
        string monster = pm.monstersHolder.GetChild(0).name;
        Assert.StartsWith("Monster_", monster);
        Assert.Equal(0, pm.creaturesHolder.childCount);
        Assert.True(Playing(pm.gameplayAnimator, "Transformation_Monster"));
        Assert.Equal("Oops!", Header());
        Assert.True(popUp.GetComponent<Menu>().IsOpen);
        Assert.Equal("CreatureAB#CreatureA#" + monster, PlayerPrefs.GetString("Collection"));

        Open(true);
        DropAll();
        // A second CreatureA replaces its entry in place with CreatureAG instead of being
        // appended: "CreatureAB#CreatureA#m" becomes "CreatureAB#CreatureAG#m".
        Assert.Equal("CreatureAB#CreatureAG#" + monster, PlayerPrefs.GetString("Collection"));
    }
}
