/*
 * Holds the four sprites of one cape: a thumbnail plus collar, sleeve and back pieces.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CapeData", menuName = "ScriptableObject Data/Cape Data Structure")]
public class CapeDataStructure : ScriptableObject
{
    public Sprite capeThumbnail;
    public Sprite capeCollar;
    public Sprite capeSleeve;
    public Sprite capeBack;
}
