using UnityEngine;

/// <summary>
/// Layout of one hidden-objects level: items[i] places the i-th child of the hidden objects
/// holder.
/// </summary>
[CreateAssetMenu(fileName = "AdvancedDataAsset", menuName = "ScriptableObject/AdvancedLevelData")]
public class AdvancedLevelData : ScriptableObject
{
    public Sprite bgSprite;
    public HiddenItemData[] items;
}

[System.Serializable]
public class HiddenItemData
{
    public Vector3 itemPosition;
    public Vector3 scale = Vector3.one;
    public Quaternion rotation = Quaternion.identity;
    public int orderInLayer;
}
