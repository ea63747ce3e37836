/*
 * Builds a gardening scene with n plants and a level manager that counts finished plants through a
 * shared GameEvent. Each plant has rake, shovel and watering-can tools that are dragged onto
 * collider targets, along with a seed bag, a flower and a hole button. The first test takes every
 * plant through raking, digging, picking a seed from the pop-up through the seeds DressUpEvent,
 * waiting for the flower and watering it. Along the way it checks the hint button and recipe
 * progress, and finally that the next button leads to potion making. The second test checks that
 * once the hint is read its button stays hidden. Scene must run before Use, UI and the seeds field
 * are used, since it builds the objects they rely on.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class GardeningTests : EngineTest
{
    /// <summary>
    /// Set by Scene; raising it hands a chosen seed to the plants listening for it.
    /// </summary>
    DressUpEvent seeds;

    [Fact]
    public void PlantsGrowFromRakingToWateringThenNextLeadsToPotionMaking()
    {
        PotionRecipe recipe = GlobalVariables.selectedPotionRecipe = Recipe("R", 2);
        Plant[] plants = Scene(4);
        GameObject popUp = UI("PopUps/PopUpSelectItem"), hint = UI("HintButtonHolder");
        var manager = GameObject.Find("GardeningLevelManager").GetComponent<GardeningLevelManager>();
        // Two task entries, as Recipe gave each ingredient two tasks.
        Assert.Equal(2, manager.contentHolder.childCount);
        Assert.False(hint.activeSelf);
        for (int i = 0; i < 4; i++)
        {
            GameObject[] items = plants[i].levelConfig[0].itemsInPhase;
            GameObject hole = items[2], flower = Find(plants[i], "FlowerHolder");
            if (i == 0)
            {
                // The rake's dust plays while it is in the leaves; the time inside adds up.
                var rake = items[0].GetComponent<ItemDrag>();
                var data = new PointerEventData(EventSystem.current) { position = Vector2.zero };
                rake.OnBeginDrag(data);
                rake.OnDrag(data);
                Assert.True(Dust(items[0]).isPlaying);
                EngineHost.Frames(2);
                // Moving the pointer to (3, 3) leaves the leaves target, which stops the dust; the
                // hole stays hidden because the time held inside is still below the period.
                data.position = Vector2.one * 3;
                rake.OnDrag(data);
                Assert.False(Dust(items[0]).isPlaying);
                rake.OnEndDrag(data);
                Assert.False(hole.activeSelf);
            }
            // Plant 0 needs fewer frames because its earlier time in the leaves already counts
            // toward the 0.1 s period.
            Use(items[0], i == 0 ? 3 : 5);
            Assert.True(Find(plants[i], "StarBurst2PS").GetComponent<ParticleSystem>().isPlaying);
            Assert.True(hole.activeSelf);
            // Clicking the hole before the shovel has been used does not open the pop-up.
            EngineHost.Click(hole);
            Assert.False(popUp.activeSelf);
            Use(items[1], 5);
            Assert.True(hint.activeSelf);
            EngineHost.Click(hole);
            Assert.True(popUp.GetComponent<Menu>().IsOpen && popUp.activeSelf);
            // Plant 0 gets the recipe's own seed, task 0 of ingredient 1; the other plants get
            // seeds that no task holds.
            Sprite seed = i == 0 ? (Sprite)recipe.ingredients[1].miniGameTasks[0].taskItem : EngineHost.Sprite("Seed" + i);
            seeds.Rise("Seeds", seed);
            EngineHost.Frame();
            Assert.False(popUp.activeSelf);
            // Once a seed is chosen the hint hides, except after the last plant, when it stays
            // hidden.
            Assert.Equal(i < 3, hint.activeSelf);
            Assert.Same(seed, Find(plants[i], "SeedBagHolder/AnimationHolder/Bag/SeedType").GetComponent<Image>().sprite);
            // The flower must appear after 5 s and not by 4.9 s; the can then becomes reachable
            // while items[3], the bag, is hidden.
            EngineHost.Run(4.9f);
            Assert.False(flower.activeSelf);
            EngineHost.Run(0.1f);
            Assert.True(flower.activeSelf && items[4].activeInHierarchy && !items[3].activeSelf);
            Use(items[4], 5);
            Assert.True(Playing(flower.GetComponentInChildren<Animator>(), "FlowerOut"));
            // lastMiniGamePlayed becomes 1 only once the fourth plant has been watered.
            Assert.Equal(i == 3, GlobalVariables.lastMiniGamePlayed == 1);
        }
        // Only the recipe's own seed completed a task, so task 0 of ingredient 1 is done and task
        // 1 is not.
        Assert.True(recipe.ingredients[1].miniGamePlayed);
        Assert.True(recipe.ingredients[1].miniGameTasks[0].completed);
        Assert.False(recipe.ingredients[1].miniGameTasks[1].completed);
        // The next button appears between 3.9 and 4 s after the last watering, by which time the
        // last plant's hole is hidden.
        EngineHost.Run(3.9f);
        Assert.False(manager.buttonNext.activeSelf);
        EngineHost.Run(0.1f);
        Assert.False(plants[3].levelConfig[0].itemsInPhase[2].activeSelf);
        EngineHost.Click(manager.buttonNext);
        Assert.Equal("06_PotionMaking", GlobalVariables.sceneToLoad);
        Assert.True(Playing(TransitionOf(GameObject.Find("Canvas").GetComponent<MenuManager>()), "TransitionShow"));
    }

    [Fact]
    public void HintButtonStaysHiddenOnceTheHintIsRead()
    {
        Plant[] plants = Scene(2);
        GameObject hint = UI("HintButtonHolder");
        Use(plants[0].levelConfig[0].itemsInPhase[0], 5);
        Use(plants[0].levelConfig[0].itemsInPhase[1], 5);
        // Reading the hint opens the scroll pop-up, and the next plant's digging must not bring
        // the button back.
        EngineHost.Click(UI("HintButtonHolder/Button"));
        Assert.True(UI("PopUps/PopUpScroll").GetComponent<Menu>().IsOpen);
        Assert.False(hint.activeSelf);
        Use(plants[1].levelConfig[0].itemsInPhase[0], 5);
        Use(plants[1].levelConfig[0].itemsInPhase[1], 5);
        Assert.False(hint.activeSelf);
    }

    // The scene: a level manager counting n plants, each with its rake, shovel and watering can.
    Plant[] Scene(int n)
    {
        // A new DressUpEvent for each scene; every plant's listener is pointed at it.
        seeds = ScriptableObject.CreateInstance<DressUpEvent>();
        var plants = new Plant[n];
        // Each plant gets plantDone, and the manager's listener on that event calls
        // ActionDoneInPhase.
        var plantDone = ScriptableObject.CreateInstance<GameEvent>();
        EngineHost.OpenScene("08_Gardening", () =>
        {
            // Held as PopUpSelectItem.Awake leaves it: inactive.
            Make("Canvas/PopUps/PopUpSelectItem", typeof(RectTransform), typeof(Animator), typeof(Menu)).SetActive(false);
            Make("Canvas/PopUps/PopUpScroll", typeof(RectTransform), typeof(Animator), typeof(Menu));
            Canvas();
            var manager = Make<GardeningLevelManager>("GardeningLevelManager");
            manager.buttonNext = Make("Canvas/ButtonNext", typeof(Button));
            manager.hintButtonHolder = Make("Canvas/HintButtonHolder");
            Make(manager.hintButtonHolder, "Button", typeof(Button)).GetComponent<Button>().onClick.AddListener(manager.HintButtonClick);
            manager.contentHolder = Make("Canvas/Tasks", typeof(RectTransform)).transform;
            var listener = manager.gameObject.AddComponent<GameEventListener>();
            Inspector(listener, "gameEvent", plantDone);
            listener.AddListener(manager.ActionDoneInPhase);
            // A single phase whose items are the n plant objects.
            manager.levelConfig = new[] { new Phase { itemsInPhase = new GameObject[n] } };
            for (int i = 0; i < n; i++)
            {
                GameObject p = Make("Plant" + i, typeof(Plant), typeof(DressUpEventListener));
                p.transform.position = new Vector3(10 * i, 0, 0);
                Inspector(p.GetComponent<DressUpEventListener>(), "dressUpEvent", seeds);
                Plant plant = plants[i] = p.GetComponent<Plant>();
                plant.plantDone = plantDone;
                manager.levelConfig[0].itemsInPhase[i] = p;
                Make(p, "StarBurst2PS", typeof(ParticleSystem));
                Make(p, "FlowerHolder/AnimationHolder/Flower", typeof(Image), typeof(Animator));
                // The bag is SeedBagHolder, three parents up from SeedType.
                GameObject bag = Make(p, "SeedBagHolder/AnimationHolder/Bag/SeedType", typeof(Image)).transform.parent.parent.parent.gameObject;
                GameObject hole = Target(plant, "HoleHolder"), flower = Target(plant, "FlowerHolder");
                hole.AddComponent<Button>().onClick.AddListener(plant.ActionDoneInPhase);
                GameObject can = Tool(p, "WateringCanHolder/Can", flower);
                // The hole, bag, flower and can holder all start hidden.
                foreach (GameObject g in new[] { hole, bag, flower, can.transform.parent.gameObject })
                {
                    g.SetActive(false);
                }
                // Item order for each plant is rake, shovel, hole, bag, can; the tests index
                // itemsInPhase by these positions.
                plant.levelConfig = new[] { new Phase { itemsInPhase = new[] { Tool(p, "Rake", Target(plant, "LeavesHolder")), Tool(p, "Shovel", hole), hole, bag, can } } };
            }
        });
        EngineHost.Frame();
        return plants;
    }

    static GameObject Target(Plant plant, string name)
    {
        // A 0.1 s period, with ActionDoneInPhase called on completion, makes each target one step
        // of its plant.
        GameObject target = Make(plant.gameObject, name, typeof(TargetCondition_FinishAfterPeriodOfTime), typeof(BoxCollider2D));
        var condition = target.GetComponent<TargetCondition_FinishAfterPeriodOfTime>();
        condition.periodOfTime = 0.1f;
        condition.event_TargetDone.AddListener(plant.ActionDoneInPhase);
        return target;
    }

    static GameObject Tool(GameObject plant, string path, GameObject target)
    {
        GameObject tool = Make(plant, path, typeof(ItemDrag));
        // Tools start 5 units below their parent, off their target, so Use has to drag them there.
        tool.transform.localPosition = new Vector3(0, -5, 0);
        Make(tool, "EffectsHolder/Dust", typeof(ParticleSystem));
        tool.GetComponent<ItemDrag>().targets.Add(target.GetComponent<BoxCollider2D>());
        return tool;
    }

    // Holds the tool on its target (at its plant) for the given number of frames.
    static void Use(GameObject tool, int frames)
    {
        // A tool's parent is the plant or a holder made at its origin, so this is the plant's
        // position, where every target lies.
        Vector2 at = tool.transform.parent.position;
        EngineHost.Drag(tool, at, at, frames);
    }

    static ParticleSystem Dust(GameObject tool)
    {
        return tool.GetComponentInChildren<ParticleSystem>();
    }

    static GameObject UI(string path)
    {
        // Paths are relative to the Canvas.
        return Find(GameObject.Find("Canvas").transform, path);
    }

    static GameObject Find(Component parent, string path)
    {
        return parent.transform.Find(path).gameObject;
    }
}
