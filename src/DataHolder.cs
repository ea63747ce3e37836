/*
 * A list of Unity assets, each paired with the lock state its button starts in; PopUpSelectItem
 * builds one button per entry.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "DataHolder", menuName = "ScriptableObject Data/Data Holder")]
public class DataHolder : ScriptableObject
{
    public List<Item> items;
}

[System.Serializable]
public class Item
{
    public UnityEngine.Object item;
    public ItemState.StateOfItemEnum lockedType;
}
