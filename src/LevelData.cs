/*
 * Asset type holding a background sprite, per-item positions and sorting orders.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "DataAsset", menuName = "ScriptableObject/LevelData")]
public class LevelData : ScriptableObject
{
    public Sprite bgSprite;
    public Vector3[] itemPositions;
    public int[] orderInLayer;
}
