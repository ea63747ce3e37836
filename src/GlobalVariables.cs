using UnityEngine;

/// <summary>
/// Game state shared between scenes. The initial values are the launch state that
/// ResetGlobalVariables restores.
/// </summary>
public static class GlobalVariables
{
    public static bool paused;
    public static string selectedCharacter;
    // A field, not a property, so callers can set its members in place.
    public static DressUpData characterDressUpData;
    public static PotionRecipe selectedPotionRecipe;
    // -1 while no mini-game has been played.
    public static int lastMiniGamePlayed = -1;
    // "" while no creature has been unlocked.
    public static string lastCreatureUnlocked = "";
    public static string previousScene;
    // The LoadingScene opened by Splash leads to the home screen.
    public static string sceneToLoad = "02_HomeScreen";

    // The purchase side of ItemState's video lock. Nothing sets these (readonly), so the lock
    // stays in force.
    public static readonly bool unlockAll = false;
    public static readonly bool fullGameOwned = false;

    /// <summary>
    /// Whether a task of the given ingredient of the selected recipe has this item; false with no
    /// recipe selected.
    /// </summary>
    public static bool InRecipe(int ingredient, Sprite item)
    {
        return selectedPotionRecipe != null
            && selectedPotionRecipe.ingredients[ingredient].miniGameTasks.Exists(task => task.taskItem == item);
    }

    /// <summary>
    /// Marks the first task of the given ingredient that has this item and is not completed yet
    /// (callers check that a recipe is selected).
    /// </summary>
    public static void CompleteTask(int ingredient, Sprite item)
    {
        MiniGameTask found = selectedPotionRecipe.ingredients[ingredient].miniGameTasks.Find(task => task.taskItem == item && !task.completed);
        if (found != null)
        {
            found.completed = true;
        }
    }

    /// <summary>
    /// Every ingredient's mini-game played; false with no recipe selected.
    /// </summary>
    public static bool AllGamesPlayed()
    {
        return selectedPotionRecipe != null && selectedPotionRecipe.ingredients.TrueForAll(ingredient => ingredient.miniGamePlayed);
    }

    /// <summary>
    /// Every task of every ingredient completed; false with no recipe selected.
    /// </summary>
    public static bool AllTasksCompleted()
    {
        return selectedPotionRecipe != null
            && selectedPotionRecipe.ingredients.TrueForAll(ingredient => ingredient.miniGameTasks.TrueForAll(task => task.completed));
    }

    /// <summary>
    /// Back to the launch state, for a new game from the home screen.
    /// </summary>
    public static void ResetGlobalVariables()
    {
        paused = false;
        selectedCharacter = null;
        characterDressUpData = new DressUpData();
        selectedPotionRecipe = null;
        lastMiniGamePlayed = -1;
        lastCreatureUnlocked = "";
        previousScene = null;
        sceneToLoad = "02_HomeScreen";
    }
}
