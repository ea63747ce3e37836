/*
 * A set of mini-game task items with a played flag. PotionRecipe uses these sets as its
 * ingredients.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "MiniGameTasks", menuName = "ScriptableObject Data/Mini Game Tasks")]
public class MiniGameTasks : ScriptableObject
{
    public bool miniGamePlayed;
    public List<MiniGameTask> miniGameTasks;
}

[System.Serializable]
public class MiniGameTask
{
    /// <summary>
    /// Still serialized because it is public; it is only hidden from the inspector.
    /// </summary>
    [HideInInspector]
    public bool completed;

    public Object taskItem;
}
