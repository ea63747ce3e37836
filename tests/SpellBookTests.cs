/*
 * Drives the spell book's page flow in a hosted spell-selection scene. The book gets four
 * ingredient holders, each a Title child followed by two task images, page buttons wired to
 * BookNextPage and BookPreviousPage, and three recipes. The test turns pages by clicks and by
 * horizontal drags and checks each page through Shows. Finally it selects a recipe through the
 * menu and follows the scene transition.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SpellBookTests : EngineTest
{
    [Fact]
    public void PagesTurnByButtonAndSwipeAndChoosingLeadsToPotionMaking()
    {
        // With this saved collection, page 1 is expected to show unlocked and page 2 unlocked and
        // golden, as the Shows calls check.
        PlayerPrefs.SetString("Collection", "RecipeB#RecipeCG");
        SpellBook book = null;
        MenuManager menu = null;
        EngineHost.OpenScene("05_SpellSelection", () =>
        {
            book = Make<SpellBook>("Canvas/Book");
            GameObject go = book.gameObject;
            Make(go, "AnimationHolder", typeof(Animator));
            book.creatureImage = Make(go, "Creature", typeof(Image)).GetComponent<Image>();
            book.ingredientsHolders = new Transform[4];
            for (int i = 0; i < 4; i++)
            {
                book.ingredientsHolders[i] = Make(go, "Ingredient" + i + "/Title").transform.parent;
                for (int j = 1; j < 3; j++) Make(go, "Ingredient" + i + "/Task" + j, typeof(Image));
            }
            book.unlocked = Make(go, "Unlocked");
            book.unlockedGolden = Make(go, "Golden");
            book.buttonNextPage = Make("Canvas/Next", typeof(Button));
            book.buttonPreviousPage = Make("Canvas/Previous", typeof(Button));
            book.buttonNextPage.GetComponent<Button>().onClick.AddListener(book.BookNextPage);
            book.buttonPreviousPage.GetComponent<Button>().onClick.AddListener(book.BookPreviousPage);
            book.potionRecipes = new List<PotionRecipe> { Recipe("RecipeA", 2), Recipe("RecipeB", 2), Recipe("RecipeC", 2) };
            menu = Canvas();
            menu.gameObject.AddComponent<GraphicRaycaster>();
        });
        Animator animator = book.GetComponentInChildren<Animator>();
        EngineHost.Frame();
        EngineHost.Click(book.buttonNextPage); // ignored while the first page settles
        // Shows for page 0 also checks that Previous is hidden and Next is visible.
        EngineHost.Run(1);
        Shows(book, 0, false, false);

        // A long drag turns one page only, though the page is ready again before it ends.
        EngineHost.Drag(book.gameObject, new Vector2(300, 0), new Vector2(100, 0), 100);
        Shows(book, 1, true, false);
        EngineHost.Click(book.buttonNextPage);
        EngineHost.Run(1);
        Assert.True(Playing(animator, "BookNextPage"));
        Shows(book, 2, true, true);
        // A rightward drag turns back one page, here from page 2 to page 1.
        EngineHost.Drag(book.gameObject, new Vector2(100, 0), new Vector2(300, 0));
        EngineHost.Run(1);
        Shows(book, 1, true, false);
        EngineHost.Click(book.buttonPreviousPage);
        EngineHost.Run(1);
        Assert.True(Playing(animator, "BookPreviousPage"));
        Shows(book, 0, false, false);

        // Selecting stores the current page's recipe, plays BookClose and disables the menu's
        // GraphicRaycaster.
        menu.SelectPotionRecipe(book);
        Assert.Same(book.potionRecipes[0], GlobalVariables.selectedPotionRecipe);
        Assert.True(Playing(animator, "BookClose"));
        Assert.False(menu.GetComponent<GraphicRaycaster>().enabled);
        // The transition is expected after about one second: not yet at 0.98 s, but started one
        // frame later.
        EngineHost.Run(0.98f);
        Assert.False(Playing(TransitionOf(menu), "TransitionShow"));
        EngineHost.Frame();
        Assert.True(Playing(TransitionOf(menu), "TransitionShow"));
        Assert.Equal("06_PotionMaking", GlobalVariables.sceneToLoad);
    }

    /// <summary>
    /// Checks that the book renders the given page: the thumbnail, the task sprites, the unlocked
    /// and golden markers, and the button states. The tuple ties Previous to page &gt; 0 and Next
    /// to page &lt; 2, since 2 is the last index of the three recipes.
    /// </summary>
    static void Shows(SpellBook b, int page, bool unlocked, bool golden)
    {
        PotionRecipe r = b.potionRecipes[page];
        Assert.Same(r, b.CurrentRecipe);
        Assert.Same(r.thumbnail, b.creatureImage.sprite);
        // Flattens every ingredient's task items in order and compares them with the sprites of
        // each holder's children after the first, the Title.
        Assert.Equal(r.ingredients.SelectMany(x => x.miniGameTasks.Select(t => t.taskItem)),
            b.ingredientsHolders.SelectMany(h => h.Cast<Transform>().Skip(1).Select(t => t.GetComponent<Image>().sprite)));
        Assert.Equal((unlocked, golden, page > 0, page < 2),
            (b.unlocked.activeSelf, b.unlockedGolden.activeSelf, b.buttonPreviousPage.activeSelf, b.buttonNextPage.activeSelf));
    }
}
