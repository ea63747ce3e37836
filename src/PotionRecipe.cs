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
            // Progress is read fresh from PlayerPrefs on every get, and records are separated by
            // '#'.
            collectionSaveString = PlayerPrefs.GetString("Collection", "");
            if (!string.IsNullOrEmpty(collectionSaveString))
            {
                collectionStrings = collectionSaveString.Split('#');
            }

            if (!string.IsNullOrEmpty(collectionSaveString))
            {
                for (int i = 0; i < collectionStrings.Length; i++)
                {
                    // Substring match, so a recipe whose name is contained in another saved name
                    // also counts as unlocked.
                    if (collectionStrings[i].Contains(name))
                    {
                        return true;
                    }
                }
            }
            // An empty or missing "Collection" value always gives false.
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
                    // Golden means a matching record whose last character is 'G'; an empty record
                    // between two '#' characters would throw here.
                    if (collectionStrings[i].Contains(name) && collectionStrings[i][collectionStrings[i].Length - 1] == 'G')
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Cache fields that are overwritten on every property read.
    /// </summary>
    string collectionSaveString;
    string[] collectionStrings;

    public List<MiniGameTasks> ingredients = new List<MiniGameTasks>();
}
