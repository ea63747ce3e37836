/*
 * Checks the memory mini-game on a 2x2 board whose cards flash for two seconds. Scene builds the
 * board with a single spare sprite, so the four cards make the recipe task's pair and a Frog pair.
 * The first test matches pairs and follows task completion to the end of the board, and the second
 * lets the timer run out. Ingredient 3 belongs to this game, so its end records index 3.
 */
using System.Linq;
using MiniGameMemoryGame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MemoryGameTests : EngineTest
{
    // A 2x2 board with a two-second flash; returns the manager.
    static MemoryGameManager Scene(PotionRecipe recipe, int timer)
    {
        GlobalVariables.selectedPotionRecipe = recipe;
        // Cards need an Animator and a CardFront/Item image, since ItemOf and the mark checks read
        // that path.
        GameObject card = Prefab("Card", typeof(Animator));
        Make(card, "CardFront/Item", typeof(Image));
        MemoryGameManager manager = null;
        EngineHost.OpenScene("MemoryGame", () =>
        {
            Canvas();
            var board = Make("Canvas/Board", typeof(RectTransform), typeof(MemoryGameBoard)).GetComponent<MemoryGameBoard>();
            board.GetComponent<RectTransform>().sizeDelta = new Vector2(1000, 1000);
            board.boardSize = new Vector2Int(2, 2);
            // The cards reveal on start and hide after these 2 s.
            board.flashDuration = 2;
            board.cardPrefab = card;
            // One spare sprite plus the recipe's task item fills four cards as two pairs.
            board.optionalCardSprites = new[] { EngineHost.Sprite("Frog") };
            manager = Make<MemoryGameManager>("Manager");
            manager.timer = timer;
            manager.board = board;
            manager.timerText = Make<Text>("Canvas/Timer");
            manager.recipeItemMarkPrefab = Prefab("Mark");
        });
        return manager;
    }

    static Sprite ItemOf(MemoryGameCard card)
    {
        return card.transform.Find("CardFront/Item").GetComponent<Image>().sprite;
    }

    static void Pick(MemoryGameCard first, MemoryGameCard second)
    {
        EngineHost.Click(first.gameObject);
        EngineHost.Click(second.gameObject);
        // The 1.3 s let the chosen pair resolve before the caller asserts.
        EngineHost.Run(1.3f);
    }

    [Fact]
    public void MatchingPairsVanishAndCompleteTasksUntilTheBoardIsCleared()
    {
        PotionRecipe recipe = Recipe("Potion");
        MemoryGameManager manager = Scene(recipe, 10);
        EngineHost.Frame();
        MemoryGameCard[] cards = manager.board.GetComponentsInChildren<MemoryGameCard>();
        Sprite task = (Sprite)recipe.ingredients[3].miniGameTasks[0].taskItem;
        MemoryGameCard[] recipeCards = cards.Where(c => ItemOf(c) == task).ToArray();
        MemoryGameCard[] others = cards.Where(c => ItemOf(c).name == "Frog").ToArray();
        Assert.Equal(2, recipeCards.Length);
        Assert.Equal(2, others.Length);
        // Only the recipe's cards carry a mark instance under their item image.
        Assert.All(recipeCards, c => Assert.NotNull(c.transform.Find("CardFront/Item/Mark(Clone)")));
        Assert.All(others, c => Assert.Null(c.transform.Find("CardFront/Item/Mark(Clone)")));
        Assert.All(cards, c => Assert.True(Playing(c.GetComponent<Animator>(), "RevealCard")));

        EngineHost.Run(2);
        Assert.All(cards, c => Assert.True(Playing(c.GetComponent<Animator>(), "HideCard")));

        // A mismatch turns both cards back over, removes none and completes no task.
        Pick(recipeCards[0], others[0]);
        Assert.True(Playing(recipeCards[0].GetComponent<Animator>(), "HideCard"));
        Assert.True(Playing(others[0].GetComponent<Animator>(), "HideCard"));
        Assert.All(cards, c => Assert.True(c.gameObject.activeSelf));
        Assert.False(recipe.ingredients[3].miniGameTasks[0].completed);

        // A matched recipe pair deactivates both cards and completes the task, but the game goes
        // on while other cards remain, so the index stays -1.
        Pick(recipeCards[1], recipeCards[0]);
        Assert.False(recipeCards[0].gameObject.activeSelf || recipeCards[1].gameObject.activeSelf);
        Assert.True(recipe.ingredients[3].miniGameTasks[0].completed);
        Assert.Equal(-1, GlobalVariables.lastMiniGamePlayed);

        // Clearing the last pair ends the game: the ingredient is marked played, index 3 is
        // recorded and the potion scene is queued.
        Pick(others[0], others[1]);
        Assert.True(recipe.ingredients[3].miniGamePlayed);
        Assert.Equal(3, GlobalVariables.lastMiniGamePlayed);
        Assert.Equal("06_PotionMaking", GlobalVariables.sceneToLoad);
    }

    [Fact]
    public void TimeCountedFromTheEndOfTheFlashRunningOutEndsTheGame()
    {
        PotionRecipe recipe = Recipe("Potion");
        MemoryGameManager manager = Scene(recipe, 2);
        // Flash 2 s, then 0.5 s and two 1 s ticks.
        EngineHost.Run(4.46f);
        // 4.46 s comes just before the second tick at 4.5 s, so "1" still shows and the game runs
        // on; the next 0.1 s crosses that tick and ends it.
        Assert.Equal("1", manager.timerText.text);
        Assert.Equal(-1, GlobalVariables.lastMiniGamePlayed);
        EngineHost.Run(0.1f);
        Assert.True(recipe.ingredients[3].miniGamePlayed);
        Assert.Equal(3, GlobalVariables.lastMiniGamePlayed);
        Assert.Equal("06_PotionMaking", GlobalVariables.sceneToLoad);
    }
}
