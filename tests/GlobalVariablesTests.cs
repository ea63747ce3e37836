/*
 * Checks the recipe helpers of GlobalVariables, first with no recipe selected and then with a
 * recipe of two tasks per ingredient. It then checks that ResetGlobalVariables returns every
 * global the test changed to its start value. InRecipe looks for an item among the tasks of one
 * ingredient, and CompleteTask marks the open task holding that item as done. AllTasksCompleted
 * and AllGamesPlayed become true only once all four ingredients qualify.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GlobalVariablesTests : EngineTest
{
    [Fact]
    public void RecipeProgressAndResetFollowTheRules()
    {
        Sprite other = EngineHost.Sprite("Other");
        // With no recipe selected, all three helpers return false.
        Assert.False(GlobalVariables.InRecipe(0, other));
        Assert.False(GlobalVariables.AllGamesPlayed());
        Assert.False(GlobalVariables.AllTasksCompleted());

        // Every task done but the last, whose item a completed task of its ingredient shares.
        PotionRecipe recipe = Recipe("Recipe", 2);
        GlobalVariables.selectedPotionRecipe = recipe;
        recipe.ingredients.ForEach(ingredient => ingredient.miniGameTasks.ForEach(task => task.completed = true));
        List<MiniGameTask> tasks = recipe.ingredients[3].miniGameTasks;
        Sprite item = (Sprite)tasks[0].taskItem;
        tasks[1].taskItem = item;
        tasks[1].completed = false;
        Assert.True(GlobalVariables.InRecipe(3, item));
        Assert.False(GlobalVariables.InRecipe(3, other));
        // Ingredient 2 lacks the item, since Recipe names each task item by ingredient and task
        // index.
        Assert.False(GlobalVariables.InRecipe(2, item));
        Assert.False(GlobalVariables.AllTasksCompleted());
        // Marks the open task 1, even though the completed task 0 holds the same item.
        GlobalVariables.CompleteTask(3, item);
        Assert.True(tasks[1].completed);
        Assert.True(GlobalVariables.AllTasksCompleted());
        // AllGamesPlayed stays false until the fourth ingredient is set as played.
        for (int i = 0; i < 4; i++)
        {
            Assert.False(GlobalVariables.AllGamesPlayed());
            recipe.ingredients[i].miniGamePlayed = true;
        }
        Assert.True(GlobalVariables.AllGamesPlayed());

        GlobalVariables.paused = true;
        GlobalVariables.selectedCharacter = "Witch";
        GlobalVariables.characterDressUpData.hat = item;
        GlobalVariables.lastMiniGamePlayed = 3;
        GlobalVariables.lastCreatureUnlocked = "Recipe";
        GlobalVariables.previousScene = "05_SpellSelection";
        GlobalVariables.sceneToLoad = "06_PotionMaking";
        GlobalVariables.ResetGlobalVariables();
        Assert.False(GlobalVariables.paused);
        Assert.Null(GlobalVariables.selectedCharacter);
        Assert.Equal(default(DressUpData), GlobalVariables.characterDressUpData);
        Assert.Null(GlobalVariables.selectedPotionRecipe);
        // Reset gives -1 for no mini-game played, an empty last creature, and the home screen as
        // the scene to load.
        Assert.Equal(-1, GlobalVariables.lastMiniGamePlayed);
        Assert.Equal("", GlobalVariables.lastCreatureUnlocked);
        Assert.Null(GlobalVariables.previousScene);
        Assert.Equal("02_HomeScreen", GlobalVariables.sceneToLoad);
    }
}
