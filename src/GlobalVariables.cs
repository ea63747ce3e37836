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
    /// Whether a task of the given ingredient of the selected recipe has this item.
    /// </summary>
    public static bool InRecipe(int ingredient, Sprite item)
    {
        return FindTask(ingredient, item, false) != null;
    }

    /// <summary>
    /// Marks the first task of the given ingredient that has this item and is not completed yet.
    /// </summary>
    public static void CompleteTask(int ingredient, Sprite item)
    {
        MiniGameTask task = FindTask(ingredient, item, true);
        if (task != null)
        {
            task.completed = true;
        }
    }

    /// <summary>
    /// Every ingredient's mini-game played; false with no recipe selected.
    /// </summary>
    public static bool AllGamesPlayed()
    {
        if (selectedPotionRecipe == null)
        {
            return false;
        }
        foreach (MiniGameTasks ingredient in selectedPotionRecipe.ingredients)
        {
            if (ingredient == null || !ingredient.miniGamePlayed)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Every task of every ingredient completed; false with no recipe selected.
    /// </summary>
    public static bool AllTasksCompleted()
    {
        if (selectedPotionRecipe == null)
        {
            return false;
        }
        foreach (MiniGameTasks ingredient in selectedPotionRecipe.ingredients)
        {
            if (ingredient == null)
            {
                return false;
            }
            foreach (MiniGameTask task in ingredient.miniGameTasks)
            {
                if (!task.completed)
                {
                    return false;
                }
            }
        }
        return true;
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

    private static MiniGameTask FindTask(int ingredient, Sprite item, bool onlyNotCompleted)
    {
        if (selectedPotionRecipe == null || item == null
            || ingredient < 0 || ingredient >= selectedPotionRecipe.ingredients.Count
            || selectedPotionRecipe.ingredients[ingredient] == null)
        {
            return null;
        }
        foreach (MiniGameTask task in selectedPotionRecipe.ingredients[ingredient].miniGameTasks)
        {
            // UnityEngine.Object equality: the same sprite asset.
            if (task.taskItem == item && !(onlyNotCompleted && task.completed))
            {
                return task;
            }
        }
        return null;
    }
}
