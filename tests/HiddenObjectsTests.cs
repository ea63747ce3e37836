/*
 * Drives the hidden-objects scene through the engine host and checks what the player sees and what
 * state is left behind. Scene builds a level of four items at (10 i, 0), with a strip for three
 * icons, and the tests then tap points and advance time. The first test finds every item, starting
 * with the recipe's item, and the second covers spending hints, the miss pop-up and the
 * time-attack limit. Both end in RoundEnds, which reads GlobalVariables and the menu transition.
 * GlobalVariables and PlayerPrefs are static state that the tests write before a scene opens and
 * read afterwards.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HiddenObjectsTests : EngineTest
{
    /// <summary>
    /// A tap point that hits no item, since the items sit on the x axis at 0, 10, 20 and 30; the
    /// first test asserts that a tap here places the miss cross.
    /// </summary>
    static readonly Vector2 Nothing = new Vector2(5, 5);

    [Fact]
    public void RoundFindsTheItemsAndAsksForPotionMaking()
    {
        PotionRecipe recipe = Recipe("Recipe");
        HiddenLevelManager game = Scene(recipe, 60);
        // Item 2 takes its data from the level: its position is 10 * 2 on x, and orderInLayer i +
        // 1 = 3 reaches the image's Canvas sortingOrder, checked below.
        Transform item = game.hiddenObjectsHolder.GetChild(2), image = item.GetChild(0).GetChild(0);
        Assert.Equal(new Vector3(20, 0, 0), item.localPosition);
        Assert.Equal(2 * Vector3.one, image.localScale);
        Assert.Equal(Quaternion.Euler(0, 0, 5), image.localRotation);
        Assert.Equal(3, image.GetComponent<UnityEngine.Canvas>().sortingOrder);
        Assert.Equal("Bg", game.bg.sprite.name);
        // Item 1 is the recipe's: to find, the only one marked.
        Transform icons = game.itemsToFindHolder;
        Assert.Equal(3, icons.childCount);
        Assert.Equal(1, icons.Find("1/ItemMarkHolder").childCount);
        // The sum over all icons proves that no icon other than "1" received a mark.
        Assert.Equal(1, icons.Cast<Transform>().Sum(icon => icon.Find("ItemMarkHolder").childCount));

        game.Resume();
        Tap(Nothing);
        Assert.True(game.missX.gameObject.activeSelf);
        Assert.Equal((Vector3)Nothing, game.missX.position);
        // OrderBy on n != "1" sorts false before true, so item 1 is tapped first and its task is
        // already complete by the first check inside the loop; ToList fixes the order before any
        // tap.
        foreach (string name in icons.Cast<Transform>().Select(icon => icon.name).OrderBy(n => n != "1").ToList())
        {
            Assert.False(GlobalVariables.paused);
            // Each icon's name is the index of its item, so tapping (10 i, 0) hits the matching
            // item.
            int i = int.Parse(name);
            Tap(new Vector2(10 * i, 0));
            Assert.True(Playing(game.hiddenObjectsHolder.GetChild(i).GetChild(0).GetComponent<Animator>(), "Hit"));
            // Child 1 of an icon is "Found", because the prefab's children are made in the order
            // Image, Found, ItemMarkHolder.
            Assert.True(icons.Find(name).GetChild(1).gameObject.activeSelf);
            Assert.True(recipe.ingredients[0].miniGameTasks[0].completed);
        }
        // The third find ends the round, which pauses the game; the loop checks for no pause only
        // before each tap.
        RoundEnds(recipe);
    }

    [Fact]
    public void MissesHintsAndTimeAttackFollowTheRules()
    {
        PotionRecipe recipe = Recipe("Recipe");
        // Set before Scene so that the hint counter shows sprite index 2 when the level starts.
        PlayerPrefs.SetInt("Hints", 2);
        HiddenLevelManager game = Scene(recipe, 8);
        Assert.Same(game.hintsLeftSprites[2], game.hintsLeft.sprite);
        // Two hint calls spend only one hint from PlayerPrefs, and the hint lands on item 1.
        game.Hint();
        game.Hint();
        Assert.True(Playing(game.hiddenObjectsHolder.GetChild(1).GetChild(0).GetComponent<Animator>(), "Hint"));
        Assert.Equal(1, PlayerPrefs.GetInt("Hints"));
        Assert.Same(game.hintsLeftSprites[1], game.hintsLeft.sprite);

        // Misses older than 3 s drop; five within 3 s open the pop-up.
        game.Resume();
        // Trace: misses 0 to 3 are followed by 3.1 s and age out, then misses 4 to 8 fall within 3
        // s; the pop-up is still closed before the ninth tap, so it opens on the fifth recent
        // miss.
        for (int i = 0; i < 9; i++)
        {
            Assert.False(game.popUpContinue.activeSelf);
            Tap(Nothing);
            EngineHost.Run(i == 3 ? 3.1f : 0);
        }
        Assert.True(game.popUpContinue.GetComponent<Menu>().IsOpen);
        Assert.True(GlobalVariables.paused);

        game.Resume();
        // Frames run until a mini-game index is recorded, which here comes only from the 8 s time
        // limit running out; the 500-frame cap ends the loop if that never happens.
        for (int i = 0; i < 500 && GlobalVariables.lastMiniGamePlayed < 0; i++)
        {
            EngineHost.Frame();
        }
        Assert.Equal("0", game.timeDisplay.text);
        RoundEnds(recipe);
    }

    static void Tap(Vector2 point)
    {
        // A release followed by one frame, so the scene handles the tap before the caller asserts.
        EngineHost.MouseUp(point);
        EngineHost.Frame();
    }

    static void RoundEnds(PotionRecipe recipe)
    {
        // A finished round leaves the game paused, records mini-game 0 and marks ingredient 0 as
        // played; the transition then starts between 1.9 s and 2.1 s.
        Assert.True(GlobalVariables.paused);
        Assert.Equal(0, GlobalVariables.lastMiniGamePlayed);
        Assert.True(recipe.ingredients[0].miniGamePlayed);
        Animator transition = TransitionOf(GameObject.Find("Canvas").GetComponent<MenuManager>());
        EngineHost.Run(1.9f);
        Assert.False(Playing(transition, "TransitionShow"));
        EngineHost.Run(0.2f);
        Assert.True(Playing(transition, "TransitionShow"));
        Assert.Equal("06_PotionMaking", GlobalVariables.sceneToLoad);
    }

    // Four items, item i at (10 i, 0); item 1 holds the recipe's hidden-object task. Three to find.
    static HiddenLevelManager Scene(PotionRecipe recipe, int timeLimit)
    {
        // The recipe is set before the scene opens, so it is in place when the built objects
        // start.
        GlobalVariables.selectedPotionRecipe = recipe;
        HiddenLevelManager game = null;
        EngineHost.OpenScene("03_HiddenObjects", () =>
        {
            game = Make<HiddenLevelManager>("Game");
            var level = ScriptableObject.CreateInstance<AdvancedLevelData>();
            level.bgSprite = EngineHost.Sprite("Bg");
            level.items = new HiddenItemData[4];
            GameObject holder = Make("Hidden");
            for (int i = 0; i < 4; i++)
            {
                // orderInLayer runs from 1 to 4, so no item gets order 0.
                level.items[i] = new HiddenItemData { itemPosition = new Vector3(10 * i, 0, 0), scale = 2 * Vector3.one, rotation = Quaternion.Euler(0, 0, 5), orderInLayer = i + 1 };
                Make(holder, i + "/Anim", typeof(Animator));
                // Item 1 carries the recipe task's sprite, and that is the only tie between an
                // item and the task.
                Make(holder, i + "/Anim/ItemImage", typeof(Image), typeof(UnityEngine.Canvas), typeof(BoxCollider2D))
                    .GetComponent<Image>().sprite = i == 1 ? (Sprite)recipe.ingredients[0].miniGameTasks[0].taskItem : EngineHost.Sprite("Item" + i);
            }
            game.levels = new[] { level };
            game.hiddenObjectsHolder = holder.transform;
            // Three of the four items go on the strip, which is why the icon count is 3.
            game.itemsToFind = 3;
            game.timeAttackTimeLimit = timeLimit;
            game.itemsToFindHolder = Make("Canvas/Strip/Scroll/View/Items", typeof(RectTransform)).transform;
            Make("Canvas/Strip", typeof(ScrollRect));
            Make("Canvas/Strip/Scroll", typeof(ScrollRect));
            game.itemsToFindPrefab = Prefab("Icon");
            Make(game.itemsToFindPrefab, "Image", typeof(Image));
            Make(game.itemsToFindPrefab, "Found").SetActive(false);
            Make(game.itemsToFindPrefab, "ItemMarkHolder");
            game.recipeItemParticle = Prefab("Mark");
            game.hintsLeft = Make<Image>("Canvas/Hints/Count");
            Make("Canvas/Hints/Empty");
            // The sprites are indexed by the number of hints left, from 0 to 2.
            game.hintsLeftSprites = new[] { EngineHost.Sprite("0"), EngineHost.Sprite("1"), EngineHost.Sprite("2") };
            game.missX = Make("Canvas/MissX").transform;
            game.missX.gameObject.SetActive(false);
            game.popUpContinue = Make("Canvas/PopUpContinue", typeof(RectTransform), typeof(Menu), typeof(Animator));
            game.popUpContinue.SetActive(false);
            game.bg = Make<Image>("Canvas/Bg");
            game.timeDisplay = Make<Text>("Canvas/Time");
            game.shopButton = Make<Button>("Canvas/Shop");
            game.hintButton = Make<Button>("Canvas/Hint");
            Canvas();
        });
        // One frame after opening lets the built objects start before the test inspects them.
        EngineHost.Frame();
        return game;
    }
}
