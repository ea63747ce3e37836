/*
 * Describes a creature recipe: its name, description, thumbnail, prefab and MiniGameTasks
 * ingredients. It also reports from saved player data whether the creature has been collected,
 * either normally or as golden. Both properties read the "Collection" PlayerPrefs string again on
 * every get, split it on '#' and compare each record with this asset's name.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "PotionRecipe", menuName = "ScriptableObject Data/Potion Recipe")]
public class PotionRecipe : ScriptableObject
{
    public string creatureName;
    public string creatureDescription;
    public Sprite thumbnail;

    public Object creaturePrefab;

    public bool Unlocked
    {
        get
        {
            // For the save "Wolf#DragonG", asset Dragon is Unlocked and UnlockedGolden, while
            // asset Wolf is only Unlocked.
            collectionSaveString = PlayerPrefs.GetString("Collection", "");
            if (!string.IsNullOrEmpty(collectionSaveString))
            {
                collectionStrings = collectionSaveString.Split('#');
            }

            // With nothing saved the split is skipped, and the property returns false.
            if (!string.IsNullOrEmpty(collectionSaveString))
            {
                for (int i = 0; i < collectionStrings.Length; i++)
                {
                    // A record is the recipe's name, with a trailing 'G' once golden.
                    if (collectionStrings[i] == name || collectionStrings[i] == name + "G")
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }

    public bool UnlockedGolden
    {
        get
        {
            collectionSaveString = PlayerPrefs.GetString("Collection", "");
            if (!string.IsNullOrEmpty(collectionSaveString))
            {
                collectionStrings = collectionSaveString.Split('#');
            }

            if (!string.IsNullOrEmpty(collectionSaveString))
            {
                for (int i = 0; i < collectionStrings.Length; i++)
                {
                    // Golden means the record is the recipe's name followed by 'G'.
                    if (collectionStrings[i] == name + "G")
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Unity does not serialize these private fields, so they only hold the working values that
    /// each get overwrites.
    /// </summary>
    string collectionSaveString;
    string[] collectionStrings;

    public List<MiniGameTasks> ingredients = new List<MiniGameTasks>();
}
